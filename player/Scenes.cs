using DG.Tweening;
using DoozyUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and prefabs as the scene files would hold them: names, tags, components, inspector
/// values and references; no art. The player and the tests load the same ones.
/// </summary>
public static class Scenes
{
    static readonly string[] carNames = { "Sedan", "Jeep" };
    static readonly int[] carPrices = { 0, 400 };
    // Each menu car shares its body material with its level prefab, so its colour goes along.
    static readonly Material[] bodies = { new Material(), new Material() };
    static readonly RCC_CarControllerV3[] cars = new RCC_CarControllerV3[2];

    public static void Register()
    {
        if (cars[0] != null)
        {
            return;
        }
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = Car(i);
        }
        for (int n = 0; n < 20; n++)
        {
            Engine.AddPrefab("Levels/Level-" + n, Level(n));
        }
        Engine.AddScene("Car Selection", CarSelection);
        Engine.AddScene("HQ parking_fn", Parking);
    }

    static void CarSelection()
    {
        Make("LevelManager").AddComponent<LevelManager>();
        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        AdManager ads = Make("AdManager").AddComponent<AdManager>();
        ads.uIManager = ui;
        Transform canvas = ui.transform;
        ui.cashText = Label("cash", canvas);
        ui.lockPanel = Make("lockPanel", canvas, false);
        ui.priceText = Label("price", ui.lockPanel.transform);
        Button("buy", ui.lockPanel.transform, ui.buyBtnHandler);
        ui.playBtn = Button("play", canvas, ui.playBtnHandler);
        ui.noVideoPanel = Make("noVideoPanel", canvas, false);
        Label("noVideo", ui.noVideoPanel.transform, "No video available, try again later");
        Button("previous", canvas, ui.previousBtnHandler);
        Button("next", canvas, ui.nextBtnHandler);
        Button("volume", canvas, ui.volumeBtnHandler);
        Button("controls", canvas, ui.controlsBtnHandler);
        Button("watchVideo", canvas, ads.ShowRewardedVideo);
        for (int i = 0; i < carNames.Length; i++)
        {
            CarLocking car = Make(carNames[i], null, i == 0).AddComponent<CarLocking>();
            car.carName = carNames[i];
            car.price = carPrices[i];
            car.isLocked = i;
            car.gameObject.AddComponent<CarColorChanger>().mainBody = new[] { bodies[i] };
            ui.carsList.Add(car);
        }
        CarColorChangeController colors = Make("colors", canvas).AddComponent<CarColorChangeController>();
        ColorButton(colors, "red", new Color(1, 0, 0));
        ColorButton(colors, "blue", new Color(0, 0, 1));
        ColorButton(colors, "yellow", new Color(1, 1, 0));
    }

    static void ColorButton(CarColorChangeController colors, string name, Color color)
    {
        Image image = Make(name, colors.transform).AddComponent<Image>();
        image.color = color;
        image.gameObject.AddComponent<Button>().onClick.AddListener(() => colors.colorBtnHandler(image));
    }

    static void Parking()
    {
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.dataSerlization = gm.gameObject.AddComponent<DataSerlization>();
        // Target times of each level: three stars within 40 s, two within 1 min, one within 1 min 30 s.
        for (int n = 0; n < 20; n++)
        {
            gm.dataSerlization.GameBestTime.Add(new BestTime { second = 40 });
            gm.dataSerlization.SeconBestTime.Add(new BestTime { mints = 1 });
            gm.dataSerlization.thirdBestTime.Add(new BestTime { mints = 1, second = 30 });
        }
        gm.carsList.AddRange(cars);
        gm.Levels = Make("Levels");
        Transform hud = Make("HUD").transform;
        gm.CurrentLevel = Label("level", hud);
        gm.collisionCountText = Label("hits", hud, "0");
        gm.timerText = Label("timerText", hud);
        gm.timer = Label("timer", hud);
        gm.levelCompletionSlider = Make("levelCompletionSlider", hud).AddComponent<Slider>();
        GameObject slider = Make("slider", hud);
        slider.tag = "slider";
        Make("bar", slider.transform, false).AddComponent<Image>();
        Make("fill", slider.transform, false).AddComponent<Image>();

        GameObject pause = Make("pausePanel", hud, false);
        Button("pause", hud, gm.pauseBtnHandler, () => pause.SetActive(true));
        Button("resume", pause.transform, gm.resumeBtnHanlder, () => pause.SetActive(false));
        Button("restart", pause.transform, gm.restartLevel);
        Button("mainMenu", pause.transform, gm.mainmenuBtnHanlder);

        Transform completion = Element("LevelCompeltion").transform;
        gm.bestTimeLevelCompletion = Label("bestTime", completion);
        gm.RatingText = Label("rating", completion);
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Make("star" + (i + 1), completion, false);
            star.AddComponent<animateStars>().value = 0.5f * (i + 1);
            star.AddComponent<DOTweenAnimation>();
            gm.starsList.Add(star);
        }
        gm.nextLevelBtn = Button("nextLevel", completion, gm.nextLevel);
        Button("restart", completion, gm.restartLevel);
        Button("mainMenu", completion, gm.mainmenuBtnHanlder);
        gm.rateusPopUp = Make("rateUsPanel", completion, false);
        Button("rateUs", gm.rateusPopUp.transform, gm.rateUs);

        Transform gameOver = Element("GameOver").transform;
        Button("restart", gameOver, gm.restartLevel);
        Button("mainMenu", gameOver, gm.mainmenuBtnHanlder);
        Label("stageTwo", Element("popup").transform, "Well parked! Now the next bay");
    }

    static RCC_CarControllerV3 Car(int i)
    {
        GameObject car = Make(carNames[i]);
        car.tag = "Player";
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<CarParkController>().carName = carNames[i];
        car.AddComponent<Collider>();
        car.AddComponent<CarColorChanger>().mainBody = new[] { bodies[i] };
        Transform door = Make("door", car.transform).transform;

        GameObject seated = Make("seatedDriver", car.transform, false);
        seated.AddComponent<Animator>();
        CharacterIK ik = seated.AddComponent<CharacterIK>();
        ik.leftFootObj = Target("leftFootTarget", car, new Vector3(-0.2f, 0.1f, 0.6f));
        ik.rightFootobj = Target("rightFootTarget", car, new Vector3(0.2f, 0.1f, 0.6f));
        ik.lefthandPos = Target("leftHandTarget", car, new Vector3(-0.2f, 0.8f, 0.3f));
        ik.rightHandPos = Target("rightHandTarget", car, new Vector3(0.2f, 0.8f, 0.3f));

        GameObject driver = Make("driver", car.transform);
        driver.AddComponent<Animator>().enabled = false;
        DoorOpenControllerAnimation doorAnimation = driver.AddComponent<DoorOpenControllerAnimation>();
        doorAnimation.Door = door;
        doorAnimation.settingGirl = seated;
        doorAnimation.doorOpenEndValue = new Vector3(0, 70, 0);
        doorAnimation.doorCloseEndValue = new Vector3(0, 0, 0);
        return controller;
    }

    static Transform Target(string name, GameObject car, Vector3 position)
    {
        Transform target = Make(name, car.transform).transform;
        target.position = position;
        return target;
    }

    // Level 2 (Level-1) has two stages: its first bay hands on to the second.
    static GameObject Level(int n)
    {
        GameObject level = Make("Level-" + n);
        Make("spawnPoint", level.transform).transform.position = new Vector3(0, 0, -10 - n);
        GameObject first = Stage(level, "", n == 1 ? "firsLevelCompleted" : "LevelCompleted");
        if (n == 1)
        {
            NextLevelActivator activator = level.AddComponent<NextLevelActivator>();
            activator.FirstLevel = first;
            activator.SecondLevel = Stage(level, "2", "LevelCompleted");
            activator.SecondLevel.SetActive(false);
        }
        return level;
    }

    static GameObject Stage(GameObject level, string suffix, string completion)
    {
        GameObject stage = Make("stage" + suffix, level.transform);
        GameObject bay = Make("bay" + suffix, stage.transform);
        bay.AddComponent<Collider>();
        bay.AddComponent<Renderer>();
        ParkCollision park = bay.AddComponent<ParkCollision>();
        park.LevelCompletion = completion;
        park.parkingPlace = Make("marker" + suffix, stage.transform);
        GameObject border = Make("border" + suffix, stage.transform);
        border.AddComponent<Collider>();
        border.AddComponent<CollisionCheck>().parking = bay;
        GameObject hurdle = Make("hurdle" + suffix, stage.transform);
        hurdle.tag = "hurrdle";
        hurdle.AddComponent<Collider>();
        return stage;
    }

    static GameObject Element(string elementName)
    {
        GameObject panel = Make(elementName + "Panel", null, false);
        UIElement element = panel.AddComponent<UIElement>();
        element.elementName = elementName;
        element.elementCategory = "CarParking";
        return panel;
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, Transform parent, params UnityAction[] onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        foreach (UnityAction call in onClick)
        {
            button.onClick.AddListener(call);
        }
        return button.gameObject;
    }
}
