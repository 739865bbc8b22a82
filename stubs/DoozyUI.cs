// Stand-in for DoozyUI, a UI package: elements found by name and category, and shown.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public string elementCategory;

        // Shows every element with that name and category, hidden or not.
        public static void ShowUIElement(string elementName, string elementCategory)
        {
            foreach (GameObject g in Engine.Objects)
            {
                UIElement e = g.GetComponent<UIElement>();
                if (e != null && e.elementName == elementName && e.elementCategory == elementCategory)
                {
                    g.SetActive(true);
                }
            }
        }
    }

    public static class UIManager
    {
        public static void ShowUiElement(string elementName, string elementCategory)
        {
            UIElement.ShowUIElement(elementName, elementCategory);
        }
    }
}
