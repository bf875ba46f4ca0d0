/*
 * Forwards pointer events from one navigation button to its Unity Button and swaps the button's
 * highlighted sprite depending on whether the shared StartNavigationControl holds this button as
 * ActiveButton. Clicks go to the controller's SetActiveButton, which restyles every button in its
 * list. The controller must therefore be set, for example by UpgradeButtons, before any pointer
 * event or click arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class StartButtonInteraction : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{

    public StartNavigationControl controller;
    public Button ThisButton;
    public TextMeshProUGUI teMeshPro;
    public Image Icon; 
    public Color StandardColor = new Color(1f, 1f, 1f, 1f);


    public void OnPointerEnter(PointerEventData eventData)
    {

        ThisButton.OnPointerEnter(eventData);

        // The active button hovers with ActiveHighlight and the others with NormalHighlight; text
        // and icon are set to white in both branches.
        if (controller.ActiveButton != null && ThisButton == controller.ActiveButton)
        {
            // A fresh SpriteState replaces the whole struct, so only highlightedSprite is set and
            // the pressed, selected and disabled sprites end up empty.
            SpriteState tempState = new SpriteState();
            tempState.highlightedSprite = controller.ActiveHighlight;

            if (this.GetComponent<StartButtonInteraction>().teMeshPro != null)
            {

                this.GetComponent<StartButtonInteraction>().teMeshPro.color = new Color(1f, 1f, 1f);

            }

            this.GetComponent<Button>().spriteState = tempState;
        }
        else
        {
            SpriteState tempState = new SpriteState();
            tempState.highlightedSprite = controller.NormalHighlight;

            if (this.GetComponent<StartButtonInteraction>().teMeshPro != null)
            {

                this.GetComponent<StartButtonInteraction>().teMeshPro.color = new Color(1f, 1f, 1f);

            }

            if (this.GetComponent<StartButtonInteraction>().Icon != null)
            {
                this.GetComponent<StartButtonInteraction>().Icon.color = new Color(1f, 1f, 1f);

            }

            this.GetComponent<Button>().spriteState = tempState;  
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {


        // Forwarding an exit rather than a down drops the Button's hover state as soon as it is
        // pressed.
        ThisButton.OnPointerExit(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {


        ThisButton.OnPointerExit(eventData);

        // Only the active button gets its sprite state rebuilt on release; other buttons keep
        // whatever OnPointerEnter set.
        if (controller.ActiveButton != null)
        {

            if (ThisButton == controller.ActiveButton)
            {
                SpriteState tempState = new SpriteState();
                tempState.highlightedSprite = controller.ActiveHighlight;

                if (this.GetComponent<StartButtonInteraction>().teMeshPro != null)
                {

                    this.GetComponent<StartButtonInteraction>().teMeshPro.color = new Color(1f, 1f, 1f);

                }

                this.GetComponent<Button>().spriteState = tempState;

            }


        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {

        ThisButton.OnPointerExit(eventData);
        if (controller.ActiveButton != null)
        {

            if (ThisButton == controller.ActiveButton)
            {
                SpriteState tempState = new SpriteState();
                tempState.highlightedSprite = controller.ActiveHighlight;


                if (this.GetComponent<StartButtonInteraction>().teMeshPro != null)
                {

                    this.GetComponent<StartButtonInteraction>().teMeshPro.color = new Color(1f, 1f, 1f);

                }
                if (this.GetComponent<StartButtonInteraction>().Icon != null)
                {
                    this.GetComponent<StartButtonInteraction>().Icon.color = new Color(1f, 1f, 1f);

                }
                this.GetComponent<Button>().spriteState = tempState;

            }


        }
    }




    // Start is called before the first frame update
    void Start()
    {
        // The Button found on this object replaces any value assigned in the inspector before the
        // click listener is attached.
        ThisButton = this.GetComponent<Button>();

        // A click makes this button the controller's active one; one listener is added per Start
        // call.
        ThisButton.onClick.AddListener(() => {
            controller.SetActiveButton(ThisButton);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }




}
