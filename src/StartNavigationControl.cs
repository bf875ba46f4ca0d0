/*
 * Holds the sprite set and button list for a start-menu navigation bar and tracks which button is
 * active. SetActiveButton restyles every listed button. UpgradeButtons points each button's
 * StartButtonInteraction back at this controller so their hover and click handlers can read
 * ActiveButton and the highlight sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class StartNavigationControl : MonoBehaviour
{

    [Header("Designs")]
    public Sprite NormalSprite; //sprite
    public Sprite ActiveSprite; //sprite
    public Sprite NormalHighlight; //sprite
    public Sprite ActiveHighlight; //sprite

    [Header("Active Button")]
    public Button ActiveButton; //button


    [Header("Button List")]
    public List<Button> Navigation;

    public void SetActiveButton(Button button)
    {
        // Every button is first reset to NormalSprite with white text and icon, then the matching
        // one switches to ActiveSprite; a button not in Navigation leaves all of them reset and
        // ActiveButton unchanged.
        foreach (Button B in Navigation)


        {
            B.image.sprite = NormalSprite;//cahnge selector
            // Each listed button is expected to carry a StartButtonInteraction component.
            TextMeshProUGUI itemText = B.GetComponent<StartButtonInteraction>().teMeshPro;

            if (itemText != null)
            {
                itemText.color = new Color(1f, 1f, 1f);

            }

            if (B.GetComponent<StartButtonInteraction>().Icon != null)
            {
                B.GetComponent<StartButtonInteraction>().Icon.color = new Color(1f, 1f, 1f);
            }

            if (B == button)
            {
                ActiveButton = button;
                B.image.sprite = ActiveSprite;

                if (B.GetComponent<StartButtonInteraction>().teMeshPro != null)
                {
                    B.GetComponent<StartButtonInteraction>().teMeshPro.color = new Color(1f, 1f, 1f);

                }
                if (B.GetComponent<StartButtonInteraction>().Icon != null)
                {
                    B.GetComponent<StartButtonInteraction>().Icon.color = new Color(1f, 1f, 1f);

                }
            }



        }

    }

    public void UpgradeButtons()
    {

        for (int i = 0; i < Navigation.Count; i++)
        {

            Navigation[i].GetComponent<StartButtonInteraction>().controller = this;

        }

    }
    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }
}
