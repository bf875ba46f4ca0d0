/*
 * A clickable club entry in the league list. Init shows the club's logo, its name and its top
 * default strength, and forwards clicks to the callback it is given. Dyeing tints the button's
 * Image, if there is one, and sets whether the button can be pressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TournamentTeamElement : MonoBehaviour
{
    [SerializeField] private Button _button;
    [SerializeField] private Image _clubLogo;
    [SerializeField] private TextMeshProUGUI _clubNameText;
    [SerializeField] private TextMeshProUGUI _strengthText;
    private Club _curClub;
    private decimal _gage;

    public Club CurClub => _curClub;
    public decimal Gage => _gage;

    public void Init(Club club, System.Action buttonPressed)
    {
        _button.onClick.AddListener(() =>
         {
             // A null callback makes the click do nothing.
             buttonPressed?.Invoke();
         });
        _clubLogo.sprite = club.TeamLogo;
        _curClub = club;
        _clubNameText.text = club.Name;
        _strengthText.text = Utils.ClubHelper.GetTopStrengthOfClub(club, CoreSystem.StrengthTypes.DefaultStrength).ToString();
    }

    public void Dyeing(Color color,bool interactable)
    {
        Image img = _button.GetComponent<Image>();
        if (img != null) 
            img.color = color;
        _button.interactable = interactable;
    }

    public void DeactivateButtons()
    {
        // Only the button's interactivity changes; its tint stays.
        _button.interactable = false;
    }
}
