/*
 * One checklist row, made of a label, a read-only toggle that marks the step as done, a button,
 * and an icon that can be moved onto another anchor.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MatchLiveFeedView_CheckListElement : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI _text;
    [SerializeField] private Toggle _toggle;
    [SerializeField] private Button _button;
    [SerializeField] private Image icon;
    private string _name;

    public string GetName()
    {
       return _name;
    }

    public bool IsFinished()
    {
       return _toggle.isOn;
    }

    public void HideIcon()
    {
        icon.gameObject.SetActive(false);
    }

    public void MoveIconToAnchor(Transform anchor)
    {
        icon.transform.SetParent(anchor);
        // Places the icon at 80% of the anchor's half-size from its origin, so a 200 by 100 anchor
        // puts it at (80, 40).
        icon.GetComponent<RectTransform>().localPosition = new Vector2(
            (anchor.GetComponent<RectTransform>().sizeDelta.x/2) * .8f,
            (anchor.GetComponent<RectTransform>().sizeDelta.y/2) * .8f);
    }

    public void Init(string name)
    {
        _toggle.isOn = false;
        // The user cannot change the toggle: only SetToggle changes it, and IsFinished reads it.
        _toggle.interactable = false;
        icon.gameObject.SetActive(true);
        _text.text = name;        
        _name = name;
    }

    public void SetToggle(bool arg)
    {
        _toggle.isOn = arg;
    }

    public Button GetButton()
    {
       return _button;
    }
    
}
