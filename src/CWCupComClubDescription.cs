/*
 * Shows one club's name and logo and makes the attached Button open the club view popup for that
 * club; old listeners are removed first, so calling Init again leaves just one click handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CWCupComClubDescription : MonoBehaviour
{

    [SerializeField] TextMeshProUGUI _clubNameText;
    [SerializeField] Image _clubImage;

    public  void Init(Club club)
    {
        _clubNameText.text = club.Name;
        _clubImage.sprite = club.TeamLogo;
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(
          delegate
          {
              var clubView = GUIManager.Instance.PopUpMgr.SpawnPopUp
              (GUIManager.Instance.PopUpMgr.ClubViewPopUp).GetComponent<ClubDataPopUp>();
              clubView.InitializeClub(club);
          }
         );
    }
}
