/*
 * Shows a club logo with an optional ranking badge. The overload with a ranking turns the badge on
 * and writes the number; the one without turns the badge off.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClubLogoWithRanking : MonoBehaviour
{
    [SerializeField] private Image logo;
    [SerializeField] private GameObject rankingParent;
    [SerializeField] private TMP_Text rankingText;
    public void Set(Sprite logo, int ranking)
    {
        this.logo.sprite = logo;
        rankingParent.SetActive(true);
        this.rankingText.text = ranking.ToString() ?? "";
    }
    public void Set(Sprite logo)
    {
        this.logo.sprite = logo;
        rankingParent.SetActive(false);
    }
}
