/*
 * Builds scrollable debug panels at runtime under the pop-up anchor and stacks them so that only
 * the newest is active, while previous and next buttons step through the rest. The core overload
 * creates the panel hierarchy, a close button, the navigation buttons and a caption, then returns
 * the grid content object. The dictionary and list overloads call it and add one text row per
 * entry under that content. All panels share a static list that fixes their order, and one cached
 * text object is the template for every row. When SettingsService turns debug displays off,
 * nothing is built and null is returned.
 */
using System;
using System.Collections.Generic;
using TMPro;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
// Static utility class for enabling easier debug of runtime data in a visual format.
public static class DeveloperDebugViews {

    /// <summary>
    /// Template text created on first use and reused by every later panel; it has no parent panel,
    /// and each row and caption is an Instantiate copy of it.
    /// </summary>
    private static TextMeshProUGUI textObject;

    /// <summary>
    /// Every open panel in creation order; the close and navigation buttons find neighbours by
    /// index in this list, and a panel leaves it only through its close button.
    /// </summary>
    private static List<GameObject> existingDebugDisplays = new List<GameObject>();
    /// <summary>
    /// Returns the Content object that rows should be parented to and sets debugTMProTextObj to the
    /// shared template; when displays are off, both are null. gridLayoutColumnCount sets the fixed
    /// column count, and fullScreen chooses between stretching over the anchor and a 200-unit
    /// inset.
    /// </summary>
    public static GameObject ShowDebugDisplay(out TextMeshProUGUI debugTMProTextObj, object context, UnityAction OnCloseAction = null, int gridLayoutColumnCount = 4, bool fullScreen = true)
    {
        if (SettingsService.Instance.ShowDebugDisplays) {        
            // Earlier panels are hidden but stay in the list, so the new panel is the only active
            // one and the others remain reachable by navigation.
            if (existingDebugDisplays.Count > 0) foreach(var existingDbgDisplay in existingDebugDisplays) existingDbgDisplay.SetActive(false);
                       
            GameObject display = new GameObject("LoadDBGDisplay", typeof(RectTransform), typeof(Image));
            // Passing false keeps local layout values, so the anchors and offsets set next apply
            // relative to the pop-up anchor.
            display.transform.SetParent(GUIManager.Instance.PopUpMgr.PopUpAnchor.transform, false);
            // Anchors at 0 and 1 on both axes stretch the panel over its parent, and the offsets
            // then set its margin.
            display.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            display.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            if (fullScreen) {
			    display.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
			    display.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
            }
            else {
			    // In inset mode, offsetMin (200,200) and offsetMax (-200,-200) leave a 200-unit
			    // border on every side.
			    display.GetComponent<RectTransform>().offsetMin = new Vector2(200,200);
			    display.GetComponent<RectTransform>().offsetMax = new Vector2(-200,-200);
            }            
            // Almost opaque black covers the UI behind the panel, and the Image also takes the
            // clicks that land on it.
            display.GetComponent<Image>().color = new Color(0, 0, 0, 0.99f);

            // The panel is added before its caption is built, so IndexOf(display) in the caption
            // reports its position, which is the last index.
            existingDebugDisplays.Add(display);   

            GameObject scrollArea = new GameObject("ScrollArea", typeof(RectTransform), typeof(ScrollRect));
            scrollArea.transform.SetParent(display.transform, false);
            scrollArea.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            scrollArea.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            scrollArea.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            scrollArea.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            // Clamped movement with no elasticity or inertia keeps scrolling inside the content,
            // and only vertical scrolling is allowed.
            scrollArea.GetComponent<ScrollRect>().elasticity = 0.0f;
            scrollArea.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
            scrollArea.GetComponent<ScrollRect>().inertia = false;
            scrollArea.GetComponent<ScrollRect>().scrollSensitivity = 50;
            
            scrollArea.GetComponent<ScrollRect>().horizontal = false;

            // RectMask2D clips rows to the viewport, so rows scrolled out of view are not drawn.
            GameObject viewPort = new GameObject("ViewPort", typeof(RectTransform), typeof(RectMask2D));
            viewPort.transform.SetParent(scrollArea.transform, false);
            viewPort.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            viewPort.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            viewPort.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            viewPort.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            scrollArea.GetComponent<ScrollRect>().viewport = viewPort.GetComponent<RectTransform>();

            GameObject content = new GameObject("Content", typeof(RectTransform), typeof(ContentSizeFitter), typeof(GridLayoutGroup), typeof(Image));
            content.transform.SetParent(viewPort.transform, false);            
            // Anchors on the top edge and a top pivot make the content grow downward as the
            // ContentSizeFitter sets its height to the grid's preferred size.
            content.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            content.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            content.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            content.GetComponent<RectTransform>().offsetMax = Vector2.zero;     
            content.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
            content.GetComponent<Image>().color = new Color(0, 0, 0, 0); // Fully transparent            
            // The grid fills each column top to bottom before starting the next; with four fixed
            // columns, 10 rows give 3 per column as 3, 3, 3 and 1.
            content.GetComponent<GridLayoutGroup>().startAxis = GridLayoutGroup.Axis.Vertical;      
            content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(800, 50);
            content.GetComponent<GridLayoutGroup>().spacing = new Vector2(10, 10);
            content.GetComponent<GridLayoutGroup>().padding = new RectOffset(50, 50, 50, 50);
            content.GetComponent<GridLayoutGroup>().constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            content.GetComponent<GridLayoutGroup>().constraintCount = gridLayoutColumnCount; 
            // A single column is aligned to the upper left, while several columns are centred as a
            // block.
            content.GetComponent<GridLayoutGroup>().childAlignment = gridLayoutColumnCount > 1 ? TextAnchor.UpperCenter : TextAnchor.UpperLeft;
            content.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            scrollArea.GetComponent<ScrollRect>().content = content.GetComponent<RectTransform>();
            
            
            // Unity's null check is also true for a destroyed object, so the template is rebuilt
            // if it was destroyed.
            if (textObject == null) {
                // Every row and caption copied from this template takes its font size of 40 and
                // its disabled raycast target.
                TextMeshProUGUI reference = new GameObject("DBGText", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(LayoutElement)).GetComponent<TextMeshProUGUI>();
                reference.fontSize = 40;
                reference.raycastTarget = false;
                debugTMProTextObj = textObject = reference;
            }
            else {
                debugTMProTextObj = textObject;
            } 
            
            // The close button is pinned to the panel's top-right corner by its pivot and anchors;
            // the previous and next buttons sit 150 units below it, 100 units apart.
            Button closeButton = new GameObject("CloseButton", typeof(RectTransform), typeof(Button), typeof(Image)).GetComponent<Button>();
            closeButton.transform.SetParent(display.transform, false);
            closeButton.GetComponent<Image>().color = Color.red;
            closeButton.GetComponent<Button>().targetGraphic = closeButton.GetComponent<Image>();
            closeButton.GetComponent<RectTransform>().pivot = new Vector2(1,1);
            closeButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
            closeButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            closeButton.onClick.AddListener(() => {
                // If other panels remain, the one before this panel is shown, or the one after it
                // if this is the first, so a panel stays visible after closing.
                if (existingDebugDisplays.Count > 1) {
                    if (existingDebugDisplays.IndexOf(display) > 0) {
                        existingDebugDisplays[existingDebugDisplays.IndexOf(display) - 1].SetActive(true);
                    }
                    else {
                        existingDebugDisplays[existingDebugDisplays.IndexOf(display) + 1].SetActive(true);
                    }
                }
                // Removing the panel shifts later panels down one index, so the indices used by
                // the other buttons still match their panels.
                existingDebugDisplays.Remove(display);
                
                // The callback runs before Destroy, while the panel still exists.
                if (OnCloseAction != null) OnCloseAction();
                UnityEngine.Object.Destroy(display);
            });
            
            
            Button prevButton = new GameObject("PreviousButton", typeof(RectTransform), typeof(Button), typeof(Image)).GetComponent<Button>();
            prevButton.transform.SetParent(display.transform, false);
            prevButton.GetComponent<Image>().color = Color.yellow;
            prevButton.GetComponent<Button>().targetGraphic = prevButton.GetComponent<Image>();
            prevButton.GetComponent<RectTransform>().pivot = new Vector2(1,1);
            prevButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
            prevButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            prevButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-100, -150, 0);
            prevButton.onClick.AddListener(() => {
                // Steps back one panel by showing the previous entry and hiding this one; on the
                // first panel nothing happens.
                if (existingDebugDisplays.Count > 1 && existingDebugDisplays.IndexOf(display) > 0) {
                    existingDebugDisplays[existingDebugDisplays.IndexOf(display) - 1].SetActive(true);
                    existingDebugDisplays[existingDebugDisplays.IndexOf(display)].SetActive(false);
                }                
                
            });
            
            
            Button nextButton = new GameObject("NextButton", typeof(RectTransform), typeof(Button), typeof(Image)).GetComponent<Button>();
            nextButton.transform.SetParent(display.transform, false);
            nextButton.GetComponent<Image>().color = Color.green;
            nextButton.GetComponent<Button>().targetGraphic = nextButton.GetComponent<Image>();
            nextButton.GetComponent<RectTransform>().pivot = new Vector2(1,1);
            nextButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
            nextButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            nextButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -150, 0);
            nextButton.onClick.AddListener(() => {
                // Mirror of the previous button that steps forward one panel; on the last panel
                // nothing happens.
                if (existingDebugDisplays.Count > 1 && existingDebugDisplays.IndexOf(display) < existingDebugDisplays.Count - 1) {
                    existingDebugDisplays[existingDebugDisplays.IndexOf(display) + 1].SetActive(true);
                    existingDebugDisplays[existingDebugDisplays.IndexOf(display)].SetActive(false);
                }
            });
            
            // The caption is parented straight to the panel, outside the scrolling content, so it
            // stays fixed in the bottom-right corner.
            var debugContextText = UnityEngine.Object.Instantiate(debugTMProTextObj.gameObject, display.transform);
            debugContextText.AddComponent<LayoutElement>();
            debugContextText.name = "ContextText";
            debugContextText.GetComponent<RectTransform>().pivot = new Vector2(1,0);
            debugContextText.GetComponent<RectTransform>().anchorMin = new Vector2(1,0);
            debugContextText.GetComponent<RectTransform>().anchorMax = new Vector2(1,0);
            
            debugContextText.GetComponent<TextMeshProUGUI>().alignment = TextAlignmentOptions.BottomRight;
            debugContextText.GetComponent<TextMeshProUGUI>().enableWordWrapping = false;
            // With two panels already in the list, the caption reads "(Display 2) Source: "
            // followed by context.ToString(), so context must not be null.
            debugContextText.GetComponent<TextMeshProUGUI>().text = "<color=white>(Display " + existingDebugDisplays.IndexOf(display) + ")</color> Source: " + context.ToString();
            debugContextText.GetComponent<TextMeshProUGUI>().color = Color.gray;

            // Callers get the grid content rather than the panel, and the GridLayoutGroup lays out
            // any children they add.
            return content;
        }
        
        debugTMProTextObj = null;
        return null;
    }
    
    /// <summary>
    /// Adds one row per key, green when its value is true and red when false, in the dictionary's
    /// enumeration order; it defaults to one column.
    /// </summary>
    public static GameObject ShowDebugDisplay(Dictionary<string, bool> dataDictionary, object context, UnityAction OnCloseAction = null, int gridLayoutColumnCount = 1, bool fullScreen = true)
    {
        var _content = ShowDebugDisplay(out TextMeshProUGUI text, context, OnCloseAction, gridLayoutColumnCount, fullScreen);

        // Unity's implicit bool conversion is false for the null returned when debug displays are
        // off.
        if (_content) {

            if (dataDictionary.Count > 0 ) {
                foreach (var kvp in dataDictionary) {
                    // Instantiate on the component clones the whole template object under the
                    // content and returns the clone's TextMeshProUGUI.
                    var _displayText = UnityEngine.Object.Instantiate(text, _content.transform).GetComponent<TextMeshProUGUI>();
                    _displayText.text = kvp.Key;
                    _displayText.color = kvp.Value ? Color.green : Color.red;
                }
            }
            else {
                // An empty dictionary still opens a panel, with a single notice row.
                var displayText = UnityEngine.Object.Instantiate(text, _content.transform).GetComponent<TextMeshProUGUI>();
                displayText.text = "Passed dictionary seems to be empty...";
            }
            
            return _content;
        }


        return null;
    }   
    
    /// <summary>
    /// Same flow as the dictionary overload, but each string gets one uncoloured row with word
    /// wrapping off, so long strings stay on one line and can run past the 800-unit cell.
    /// </summary>
    public static GameObject ShowDebugDisplay(List<string> stringsToDisplay, object context, UnityAction OnCloseAction = null, int gridLayoutColumnCount = 1, bool fullScreen = true)
    {
        var _content = ShowDebugDisplay(out TextMeshProUGUI _text, context, OnCloseAction, gridLayoutColumnCount, fullScreen);

        if (_content) {

            if (stringsToDisplay.Count > 0 ) {
                foreach (var str in stringsToDisplay) {
                    var _displayText = UnityEngine.Object.Instantiate(_text, _content.transform).GetComponent<TextMeshProUGUI>();
                    _displayText.enableWordWrapping = false;
                    _displayText.text = str;
                }
            }
            else {
                // An empty list gets a single notice row, and this row keeps the template's word
                // wrapping.
                var _displayText = UnityEngine.Object.Instantiate(_text, _content.transform).GetComponent<TextMeshProUGUI>();
                _displayText.text = "Passed list seems to be empty...";
            }
            
            
            return _content;
        }


        return null;
    }   
}
