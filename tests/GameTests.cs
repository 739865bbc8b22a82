/*
 * Plays the parking game end to end under xUnit. The constructor resets the shared statics and
 * points saved data at a new temporary folder. Start then loads the car selection menu, and Play
 * hands text commands (clicks, waits, hits, bay stays, messages) to Program.Run in order.
 * Assertions read back UI text, which objects are active, PlayerPrefs, the static managers and the
 * files in the data folder, and Printed captures what ad calls and URL opens write to the console.
 * Every test calls Start before Play, so PlayerPrefs or statics set before Start act as the saved
 * state the game loads.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The game's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh in a new data folder and plays the player's scenes with its
/// commands, then reads what the game's own code did.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Runs before every test, so no test inherits another's levels, stars, settings, ad fill flags
    /// or saved files.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        // A fresh empty folder per test means the stars, level and achievement files start absent
        // unless a test writes them first.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Twenty zeroed slots match the twenty levels that the menu loads.
        LevelManager.perLevelStarsList = new int[20];
        UIManager.isVolumeOn = LevelManager.isSteeringControls = true;
        // With both flags false, both ad networks fill, so the default ad paths are taken.
        MobileAds.noFill = Advertisement.noFill = false;
    }

    static void Start()
    {
        Engine.Start("Car Selection");
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Commands run strictly in order, and waits advance game time between them, so the
            // order inside one call matters.
            Program.Run(line);
        }
    }

    static string Printed(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // Console output is redirected so that ad and URL calls, which only log, can be asserted
        // on.
        Console.SetOut(printed);
        try
        {
            play();
        }
        finally
        {
            // Restoring in finally keeps a throwing action from leaving later output captured.
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    static string Text(string name)
    {
        return Program.Find(name).GetComponent<Text>().text;
    }

    static bool Shown(string name)
    {
        // This is true if any object with that name is active, so a hidden duplicate does not make
        // it false.
        return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
    }

    static string Data(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }

    [Fact]
    public void OpeningTheMenuLoadsProgressDataAndStartsAds()
    {
        PlayerPrefs.SetInt("currentLevel", 3);
        Start();
        Assert.Equal(3, LevelManager.currentLevel);
        // No saved cash means the game stores its starting amount of 499, which the buying and
        // reward tests build on.
        Assert.Equal(499, PlayerPrefs.GetInt("cashParking"));
        Assert.Equal(20, UIManager.levelData.Length);
        Assert.Equal(new[] { "Sedan", "Jeep" }, UIManager.carAchievementData.Select(c => c.carName));
        Assert.True(AdManager.instance);
        // The ad manager exists as soon as the menu opens, and a direct interstitial call goes to
        // AdMob when it fills.
        Assert.Contains("AdMob interstitial shown", Printed(AdManager.instance.showAdmobInterstialAd));
    }

    [Fact]
    public void BrowsingShowsOneCarAndItsLockState()
    {
        Start();
        Play("click next");
        Assert.False(Shown("Sedan"));
        // Jeep is the second car, priced at 400, and its lock flag 1 keeps the play button hidden.
        Assert.Equal("400", Text("price"));
        Assert.False(Shown("play"));
        Assert.Equal(1, PlayerPrefs.GetInt("Jeep"));
        Play("click previous");
        Assert.True(Shown("play"));
        Assert.False(Shown("lockPanel"));
        // A car shown in a scene without a UIManager.
        Play("click play");
        GameObject levels = Program.Find("Levels");
        levels.SetActive(false);
        levels.AddComponent<CarLocking>().carName = "Sedan";
        // The Sedan's lock state is checked on activation here, with no menu manager present, and
        // must log no error.
        Assert.DoesNotContain("Error", Printed(() => levels.SetActive(true)));
    }

    [Fact]
    public void BuyingPaysAndUnlocksTheCar()
    {
        Start();
        Play("click next", "click buy");
        // Paying 400 out of 499 leaves 99, both in the saved value and in the cash label.
        Assert.Equal(99, PlayerPrefs.GetInt("cashParking"));
        Assert.Equal("99", Text("cash"));
        // A lock flag of 0 marks the car as bought, which shows the play button.
        Assert.Equal(0, PlayerPrefs.GetInt("Jeep"));
        Assert.True(Shown("play"));
    }

    [Fact]
    public void BuyingWithTooLittleCashLeavesTheCarLocked()
    {
        PlayerPrefs.SetInt("cashParking", 300);
        Start();
        Play("click next", "click buy");
        // Cash of 300 is below the price of 400, so nothing is taken and the flag stays 1.
        Assert.Equal(300, LevelManager.cash);
        Assert.Equal(1, PlayerPrefs.GetInt("Jeep"));
        Assert.True(Shown("lockPanel"));
    }

    [Fact]
    public void SavedLockStateWinsOverTheInspector()
    {
        // Saving 0 before Start makes the Jeep open at once, unlike the browsing test where it
        // loads as 1.
        PlayerPrefs.SetInt("Jeep", 0);
        Start();
        Play("click next");
        Assert.True(Shown("play"));
    }

    [Fact]
    public void ColourReachesTheCarInTheLevel()
    {
        Start();
        Play("click blue");
        Assert.Equal(new Color(0, 0, 1), Program.Find("Sedan").GetComponent<CarColorChanger>().mainBody[0].color);
        Play("click red", "click play");
        // The colour chosen last in the menu, red here, is the one the level's car body gets.
        Assert.Equal(new Color(1, 0, 0), Program.Find("Sedan").GetComponent<CarColorChanger>().mainBody[0].color);
    }

    [Fact]
    public void SettingsReachTheLevel()
    {
        Start();
        // Both settings start true from the constructor, so each click turns one off: sound pauses
        // and steering gives way to touch controls.
        Play("click volume", "click controls", "click play");
        Assert.True(AudioListener.pause);
        Assert.Equal(RCC_Settings.MobileController.TouchScreen, RCC_Settings.mobileController);
    }

    [Fact]
    public void RewardedVideoPaysCash()
    {
        Start();
        // A rewarded video adds 100, so 499 becomes 599.
        Assert.Contains("AdMob rewarded video shown", Printed(() => Play("click watchVideo")));
        Assert.Equal("599", Text("cash"));
        Assert.Equal(599, PlayerPrefs.GetInt("cashParking"));
    }

    [Fact]
    public void AdsFallBackToTheOtherNetwork()
    {
        // With neither network filling, no money is paid and the no-video panel appears instead.
        MobileAds.noFill = Advertisement.noFill = true;
        Start();
        Play("click watchVideo");
        Assert.True(Shown("noVideoPanel"));
        Assert.Equal(499, LevelManager.cash);

        Advertisement.noFill = false;
        Start();
        // With only AdMob failing, the Unity Ads rewarded video pays the same 100.
        Assert.Contains("Unity Ads rewardedVideo shown", Printed(() => Play("click watchVideo")));
        Assert.Equal(599, LevelManager.cash);

        MobileAds.noFill = false;
        Advertisement.noFill = true;
        Start();
        // With only Unity Ads failing, the pause interstitial moves to AdMob.
        Assert.Contains("AdMob interstitial shown", Printed(() => Play("click play", "click pause")));
    }

    [Fact]
    public void InterstitialsPreferTheirNetwork()
    {
        Start();
        // Pausing a level shows Unity Ads first when it fills.
        Assert.Contains("Unity Ads video shown", Printed(() => Play("click play", "click pause")));
        Assert.Contains("AdMob interstitial shown", Printed(AdManager.instance.showAdmobInterstialAd));
        // A second direct AdMob call in a row logs a Unity Ads video instead.
        Assert.Contains("Unity Ads video shown", Printed(AdManager.instance.showAdmobInterstialAd));
    }

    [Fact]
    public void PlayingSpawnsTheSelectedCarInTheLevel()
    {
        Start();
        // Set to 2 beforehand so the assertion below shows that starting a level resets the count
        // to 0.
        GameManager.collisionCount = 2;
        Play("click next", "click buy", "click play");
        // Index 1 is the Jeep, the second car in the list.
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Assert.Equal(Program.Find("spawnPoint").transform.position, Program.Find("Jeep").transform.position);
        Assert.Equal("Levels", Program.Find("Level-0").transform.parent.gameObject.name);
        // The label shows the level index plus one, so index 0 reads 1.
        Assert.Equal("1", Text("level"));
        Assert.Equal(0, GameManager.collisionCount);
    }

    [Fact]
    public void TimerCountsUpAndRollsMinutes()
    {
        Start();
        // Sixty-one seconds of play roll the timer over to one minute in both timer labels.
        Play("click play", "wait 61");
        Assert.StartsWith("0h:1m:", Text("timerText"));
        Assert.StartsWith("time  01:", Text("timer"));
    }

    [Fact]
    public void ThirdHitFailsTheLevel()
    {
        Start();
        // Each wait of 3 seconds lets the next hurdle hit count as a new crash.
        Play("click play", "hit Sedan hurdle", "wait 3", "hit Sedan hurdle", "wait 3");
        Assert.Equal("2", Text("hits"));
        Assert.False(Shown("GameOverPanel"));
        Play("hit Sedan hurdle");
        // The third counted hit ends the level.
        Assert.True(Shown("GameOverPanel"));
    }

    [Fact]
    public void HitsCountOncePerCrashAndOnlyOnHurdles()
    {
        Start();
        // A hurdle hit one second after another adds nothing, and the border never counts. Only
        // the first and the last hurdle hits count, so the total is 2.
        Play("click play", "hit Sedan hurdle", "wait 1", "hit Sedan hurdle", "wait 2", "hit Sedan border", "hit Sedan hurdle");
        Assert.Equal("2", Text("hits"));
    }

    [Fact]
    public void ParkingFirstStageHandsOnToTheSecond()
    {
        PlayerPrefs.SetInt("currentLevel", 1);
        Start();
        // Level index 1 has two bays. Four seconds in the first bay opens the popup and hides the
        // stage, and the second bay must then be filled.
        Play("click play", "stay bay Sedan 4");
        Assert.True(Shown("popupPanel"));
        Assert.False(Shown("stage"));
        Play("stay bay2 Sedan 1");
        Assert.False(Shown("LevelCompeltionPanel"));
        Play("stay bay2 Sedan 3");
        // One second in bay2 is not enough, but three more without leaving make four, and that
        // completes the level.
        Assert.True(Shown("LevelCompeltionPanel"));
    }

    [Fact]
    public void ParkingResetsWhenLeftOrBlockedAndCompletesOnce()
    {
        Start();
        Play("click play", "stay bay Sedan 2", "exit bay Sedan");
        Image fill = Program.Find("slider").transform.GetChild(1).GetComponent<Image>();
        // Leaving the bay throws away the two seconds already built up, so the fill image, child 1
        // of the slider, is empty again.
        Assert.Equal(0, fill.fillAmount);
        Play("stay border Sedan 0.1", "stay bay Sedan 2");
        Assert.Equal(0, fill.fillAmount);
        // Contact with the border blocks filling and turns the bay this red until the car leaves
        // the border.
        Assert.Equal(new Color32(236, 16, 16, 125), Program.Find("bay").GetComponent<Renderer>().material.color);
        Play("exit border Sedan", "stay bay Sedan 8");
        // Eight seconds in the bay pay the reward only once, 499 plus 100.
        Assert.Equal(599, LevelManager.cash);
    }

    [Fact]
    public void CompletingRatesAndSaves()
    {
        Start();
        Play("click play", "stay bay Sedan 4");
        Assert.Equal("0:0:3", Text("bestTime"));
        Assert.Equal("Rating c++", Text("rating"));
        // The stars file starts with 3 stars for level 0 and 0 for level 1.
        Assert.StartsWith("3,0,", File.ReadAllText(Data("CarParkingPref.txt")));
        Assert.True(File.Exists(Data("LevelDiscprtionData.txt")));
        Assert.True(File.Exists(Data("CarAchievementData.txt")));
        // Completing level index 0 saves index 1 as the current level and keeps the 100 reward.
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
        Assert.Equal(599, PlayerPrefs.GetInt("cashParking"));
        Assert.True(Shown("nextLevel"));
        // A level that is not the last offers the next level, not the rate panel.
        Assert.False(Shown("rateUsPanel"));
    }

    [Fact]
    public void RatingFollowsTheTargetTimes()
    {
        Start();
        Play("click play", "stay bay Sedan 4", "click restart", "stay bay Sedan 4");
        Assert.Equal("Rating c++", Text("rating"));
        // A second fast completion leaves the Sedan's achievement count at 1.
        Assert.Equal(1, UIManager.carAchievementData[0].achievements);
        Play("click restart", "wait 50", "stay bay Sedan 4");
        Assert.Equal("Rating c+", Text("rating"));
        Assert.False(Shown("star3"));
        // A 50-second delay drops the rating to c+ with only two stars and leaves the level task
        // unmet.
        Assert.False(UIManager.levelData[0].isTaskAchieved);
        Play("click restart", "wait 75", "stay bay Sedan 4");
        Assert.Equal("Rating c", Text("rating"));
        Play("click restart", "wait 90", "stay bay Sedan 4");
        // After 90 seconds there is no rating text and the first star stays hidden.
        Assert.Equal("", Text("rating"));
        Assert.False(Shown("star1"));
        Assert.StartsWith("1,", File.ReadAllText(Data("CarParkingPref.txt")));
    }

    [Fact]
    public void ProgressOnlyRisesAndCashIsKept()
    {
        PlayerPrefs.SetInt("currentLevel", 19);
        Start();
        Play("click play", "stay bay Sedan 4");
        // Index 19 is the last of twenty levels, so completing it offers the rate panel, not a
        // next level.
        Assert.True(Shown("rateUsPanel"));
        Assert.False(Shown("nextLevel"));
        // A replay of an earlier level.
        LevelManager.currentLevel = 3;
        Play("click restart", "stay bay Sedan 4");
        // Replaying index 3 does not lower the saved progress of 20.
        Assert.Equal(20, PlayerPrefs.GetInt("currentLevel"));
        // The game restarts: only what was saved is left.
        LevelManager.cash = 0;
        Start();
        // Two rewards on top of 499 make 699, which comes back from saved data alone.
        Assert.Equal(699, LevelManager.cash);
        Assert.Equal(20, LevelManager.currentLevel);
    }

    [Fact]
    public void StarsFileKeepsEntriesItCannotRead()
    {
        LevelManager.perLevelStarsList[2] = 5;
        File.WriteAllText(Data("CarParkingPref.txt"), "3,2,,1");
        Start();
        // The empty third entry is skipped, so slot 2 keeps its preset 5 while the other entries
        // load as written.
        Assert.Equal(new[] { 3, 2, 5, 1 }, LevelManager.perLevelStarsList.Take(4));
    }

    [Fact]
    public void MenuReadsBackSavedLevelDataAndAchievements()
    {
        Start();
        Play("click play", "stay bay Sedan 4", "click mainMenu");
        Assert.Equal("0:0:3", UIManager.levelData[0].bestTime);
        // Returning to the menu reloads the best time and achievement count that the completion
        // saved.
        Assert.Equal(1, UIManager.carAchievementData[0].achievements);
    }

    [Fact]
    public void StarsAnimateAfterTheirDelay()
    {
        Start();
        Play("click play", "stay bay Sedan 3.4", "wait 1");
        Assert.True(Program.Find("star1").GetComponent<DOTweenAnimation>().played);
        DOTweenAnimation third = Program.Find("star3").GetComponent<DOTweenAnimation>();
        // Each star animates after its own delay, so one second after completion the third star
        // has not started yet.
        Assert.False(third.played);
        Play("wait 0.5");
        Assert.True(third.played);
    }

    [Fact]
    public void LevelButtonsPauseRestartAndMoveOn()
    {
        PlayerPrefs.SetInt("currentLevel", 4);
        Start();
        Assert.Contains("Unity Ads video shown", Printed(() => Play("click play", "click pause")));
        // Pausing stops game time and shows an interstitial.
        Assert.Equal(0, Time.timeScale);
        Play("click resume");
        Assert.Equal(1, Time.timeScale);
        GameObject manager = Program.Find("GameManager");
        Play("click pause", "click restart");
        Assert.Equal(1, Time.timeScale);
        // Restarting reloads the level, so a new GameManager replaces the old one, and time runs
        // again.
        Assert.NotSame(manager, Program.Find("GameManager"));
        Assert.Equal("5", Text("level"));
        Play("stay bay Sedan 4");
        Assert.Contains("OpenURL https://", Printed(() => Play("click rateUs")));
        Play("click nextLevel");
        // Next level moves the index from 4 to 5, shown as 6.
        Assert.Equal("6", Text("level"));
        Play("stay bay Sedan 4", "click mainMenu");
        Assert.True(Shown("UIManager"));
        Play("click play", "click pause", "click mainMenu");
        // Leaving from the pause menu also sets time running again.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CarSpawnerSpawnsTheSelectedCar()
    {
        Start();
        Play("click play");
        PlayerPrefs.SetInt("selectedCar", 1);
        CarSpwaner spawner = Program.Find("Levels").AddComponent<CarSpwaner>();
        spawner.carsList = Program.Find("GameManager").GetComponent<GameManager>().carsList;
        spawner.spwanPosition = Program.Find("spawnPoint").transform;
        // A zero-length wait lets the newly added spawner start and place the Jeep.
        Play("wait 0");
        Assert.Equal(spawner.spwanPosition.position, Program.Find("Jeep").transform.position);
    }

    [Fact]
    public void DoorSequenceSeatsTheDriver()
    {
        Start();
        Play("click play", "send driver enableAnimator", "send driver CarOpen");
        Assert.True(Program.Find("driver").GetComponent<Animator>().enabled);
        // The open message turns the door to 70 degrees around Y, and the close message turns it
        // back to 0.
        Assert.Equal(new Vector3(0, 70, 0), Program.Find("door").transform.localEulerAngles);
        Play("send driver CarClose");
        Assert.Equal(new Vector3(0, 0, 0), Program.Find("door").transform.localEulerAngles);
        RCC_CarControllerV3 car = Program.Find("Sedan").GetComponent<RCC_CarControllerV3>();
        // Control is turned off first so the assertion shows that the final message gives control
        // back.
        car.canControl = false;
        Play("send driver DeActivate");
        Assert.True(car.canControl);
        Assert.True(Shown("seatedDriver"));
        Assert.False(Shown("driver"));
    }

    [Fact]
    public void SeatedDriverIsPinnedToItsTargets()
    {
        Start();
        Play("click play", "send driver DeActivate");
        Animator animator = Program.Find("seatedDriver").GetComponent<Animator>();
        var targets = new[] { (AvatarIKGoal.LeftFoot, "leftFootTarget"), (AvatarIKGoal.RightFoot, "rightFootTarget"), (AvatarIKGoal.LeftHand, "leftHandTarget"), (AvatarIKGoal.RightHand, "rightHandTarget") };
        foreach ((AvatarIKGoal goal, string target) in targets)
        {
            Assert.Equal(Program.Find(target).transform.position, animator.GetIKPosition(goal));
            // Each foot and hand goal is pinned at its target's position with full weight.
            Assert.Equal(1, animator.GetIKPositionWeight(goal));
        }
    }

    [Fact]
    public void BestTimeFileIsWrittenOnceAndReadBack()
    {
        Start();
        Play("click play");
        DataSerlization data = Program.Find("GameManager").GetComponent<DataSerlization>();
        data.saveGameData(new BestTime { second = 12 });
        data.saveGameData(new BestTime { second = 20 });
        // The second save leaves the first value, 12, in the file.
        Assert.Contains("\"second\":12", File.ReadAllText(Data("GameData.txt")));
        // This call is only checked to run without throwing.
        data.loadGameData();
    }
}
