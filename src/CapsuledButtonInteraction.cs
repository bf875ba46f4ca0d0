/*
 * Animates one navigation capsule button between a resting look and a highlighted look over 0.3
 * seconds. The highlighted look is a white background with near-black text and icon. Pointer
 * handlers forward each event to the Unity Button, pick the highlight sprite by whether this
 * button is the controller's active one, and set cid; Update then blends the colours every frame
 * according to cid. The controler field must be assigned before any pointer event or click, since
 * every handler reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CapsuledButtonInteraction : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    
public Color StandardColor = new Color(1, 1, 1, 0.75f);
Color Black = new Color(0f, 0.02f, 0.03f, 1f);
Color White = new Color(255.0f/ 255.0f, 255.0f/ 255.0f, 255.0f/ 255.0f, 1f);

public enum ColorID
{
    None,
    Original,
    Black

};
/// <summary>
/// Selects the Update blend: Original fades back to the resting colours, Black fades to the
/// highlight, and None leaves the colours untouched.
/// </summary>
public ColorID cid = ColorID.Original;

float lerpTime = 0.3f;
/// <summary>
/// Seconds since the current fade started; handlers reset it to 0 to restart a fade, and Update
/// clamps it at lerpTime.
/// </summary>
float currentLerpTime;

public CapsuledNavigationControl controler;

public Button ThisButton;
public TextMeshProUGUI teMeshPro = null;
public Image Img;
public Image Icon;
private Color OriginalColor;
private Color OriginalColorText;





public void OnPointerEnter(PointerEventData eventData)
{
    ThisButton.OnPointerEnter(eventData);

    // The active button keeps its running or finished fade, so hovering it again does not restart
    // it; every other button restarts the fade toward the highlight.
    if (controler.ActiveButton != null)
    {
        if (ThisButton == controler.ActiveButton)
        {
            ThisButton.GetComponent<Button>().spriteState = new SpriteState() { highlightedSprite = controler.ActiveHighlight };
            Img = gameObject.GetComponent<Image>();
            cid = ColorID.Black;
        }
        else
        {
            currentLerpTime = 0f;
            ThisButton.GetComponent<Button>().spriteState = new SpriteState() { highlightedSprite = controler.NormalHighlight };
            Img = gameObject.GetComponent<Image>();
            cid = ColorID.Black;
        }
    }
    else
    {
        currentLerpTime = 0f;
        ThisButton.GetComponent<Button>().spriteState = new SpriteState() { highlightedSprite = controler.NormalHighlight };
        Img = gameObject.GetComponent<Image>();
        cid = ColorID.Black;
    }


}

public void OnPointerDown(PointerEventData eventData)
{
    // Forwards a pointer exit rather than a press, so the Button leaves its hover state when
    // pressed.
    ThisButton.OnPointerExit(eventData);



}

public void OnPointerUp(PointerEventData eventData)
{
    ThisButton.OnPointerExit(eventData);


    // Only the active button gets its active highlight sprite reapplied; cid stays as the enter
    // handler set it.
    if (controler.ActiveButton != null)
    {
        if (ThisButton == controler.ActiveButton)
        {
            ThisButton.GetComponent<Button>().spriteState = new SpriteState() { highlightedSprite = controler.ActiveHighlight };
            Img = gameObject.GetComponent<Image>();
        }
    }

}




    public void OnPointerExit(PointerEventData eventData)
{
    ThisButton.OnPointerExit(eventData);

    // The active button stays highlighted on exit; any other button, or any button while none is
    // active, fades back to its resting colours.
    if (controler.ActiveButton != null)
    {
        if(ThisButton == controler.ActiveButton)
        {
            ThisButton.GetComponent<Button>().spriteState = new SpriteState() { highlightedSprite = controler.ActiveHighlight };
            Img = gameObject.GetComponent<Image>();
            cid = ColorID.Black;
        }
        else
        {
            currentLerpTime = 0f;
            cid = ColorID.Original;
        }
    }
    else
    {
        currentLerpTime = 0f;
        cid = ColorID.Original;
    }



}



    void Start()
    {

        // Replaces any inspector assignment; a click goes to the controller, which makes this
        // button the active one and restyles the whole list.
        ThisButton = GetComponent<Button>();
        ThisButton.onClick.AddListener(() =>{  controler.SetActiveButton(ThisButton);  });

        Img = gameObject.GetComponent<Image>();
        // Resting colours are captured once here, so later colour changes made elsewhere are not
        // taken as the new resting state.
        OriginalColor = Img.color;

        if(teMeshPro != null)
        {
            // Without a text component, OriginalColorText stays the default transparent black, and
            // Update still blends the Icon with it.
            OriginalColorText = teMeshPro.color;
        }

      

    }


    // Update is called once per frame
    void Update()
    {
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime =  lerpTime;
            

        }

        float t = currentLerpTime / lerpTime;
        // Smootherstep easing 6t^5 - 15t^4 + 10t^3: 0.25 becomes about 0.10, 0.5 stays 0.5 and 1
        // stays 1, so each fade starts and ends slowly.
        t = t * t * t * (t * (6f * t - 15f) + 10f);

       

        // Colours are written every frame, even after the fade has finished, so direct colour
        // writes from other code last only until this runs.
        if (cid == ColorID.Original)
        {
            Img.color = Colorx.Slerp(White, OriginalColor, t);

            Color Ltext = Colorx.Slerp(Black,OriginalColorText, t);
            if (teMeshPro != null)
            {
                teMeshPro.color = Ltext;
            }
            if(Icon != null)
            {
                Icon.color = Ltext;
            }
        }
        else if (cid == ColorID.Black)
        {
            Img.color = Colorx.Slerp(OriginalColor, White, t);

         


            Color Ltext = Colorx.Slerp(OriginalColorText, Black, t);
            if (teMeshPro != null)
            {
                teMeshPro.color = Ltext;
            }
            if (Icon!=null)
            {
                Icon.color = Ltext;
            }
        }
       

    }
}
