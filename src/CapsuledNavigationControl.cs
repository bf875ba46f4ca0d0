/*
 * Holds the list of capsule buttons and the sprites they use, and makes one button active by
 * resetting every button and then restyling the chosen one. UpgradeButtons must run before pointer
 * events arrive, so that each button's controler points here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CapsuledNavigationControl : MonoBehaviour
{
    [Header("Designs")]
    public Sprite NormalSprite;
    public Sprite ActiveSprite;
    public Sprite NormalHighlight;
    public Sprite ActiveHighlight;

    [Header("Active Button")]
    public Button ActiveButton;

    [Header("Button List")]
    public List<Button> Navigation;


    public void  SetActiveButton(Button button)
    {
        // Each button must carry a CapsuledButtonInteraction. If the given button is not in
        // Navigation, every button is reset and ActiveButton keeps its old value. The white and
        // black text colours set here last only until each button's Update writes its blended
        // colours.
        foreach(Button b in Navigation)
        {
            b.image.sprite = NormalSprite;
            b.GetComponent<CapsuledButtonInteraction>().cid = CapsuledButtonInteraction.ColorID.Original;

            TMPro.TextMeshProUGUI comp = b.GetComponent<CapsuledButtonInteraction>().teMeshPro;
            if (comp != null)
            {
                comp.color = new Color(1f, 1f,1f, 1f);
            }
            if(b.GetComponent<CapsuledButtonInteraction>().Icon != null)
            {
                b.GetComponent<CapsuledButtonInteraction>().Icon.color = new Color(1f, 1f, 1f, 1f);
            }

            if (b==button)
            {
                ActiveButton = button;
                b.image.sprite = ActiveSprite;
                b.GetComponent<CapsuledButtonInteraction>().cid = CapsuledButtonInteraction.ColorID.Black;

                if (b.GetComponent<CapsuledButtonInteraction>().teMeshPro != null)
                {
                    b.GetComponent<CapsuledButtonInteraction>().teMeshPro.color = new Color(0f, 0f, 0f, 1f);
                }
                if (b.GetComponent<CapsuledButtonInteraction>().Icon != null)
                {
                    b.GetComponent<CapsuledButtonInteraction>().Icon.color = new Color(0f, 0f, 0f, 1f);
                }
            }
        }

    }


    public void UpgradeButtons()
    {
        for(int i=0;i< Navigation.Count;i++)
        {
            Navigation[i].GetComponent<CapsuledButtonInteraction>().controler = this;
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
