/*
 * Swaps the SpriteRenderer's sprite between Idle, Hover and Active as the pointer enters, presses,
 * releases and leaves. It sets the label white on hover or release and black on press. Each
 * handler also forwards to ThisButton, which Start fetches from the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ButtonScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
{
    public Sprite Idle;
    public Sprite Hover;
    public Sprite Active;
    
    public Button ThisButton;
    public TextMeshProUGUI teMeshPro;
    
    public Image Icon;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        ThisButton.OnPointerEnter(eventData);

        gameObject.GetComponent<SpriteRenderer>().sprite = Hover;
        ThisButton.GetComponent<ButtonScript>().teMeshPro.color = new Color(1.0f ,1.0f ,1.0f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = Active;
        // Press, release and exit all forward to the Button as a pointer exit, so its own
        // highlight is cleared while these sprites show the state.
        ThisButton.OnPointerExit(eventData);
        ThisButton.GetComponent<ButtonScript>().teMeshPro.color = new Color(0f, 0f, 0f);


    }


    public void OnPointerUp(PointerEventData eventData)
    {
        ThisButton.OnPointerExit(eventData);
        gameObject.GetComponent<SpriteRenderer>().sprite = Hover;
        ThisButton.GetComponent<ButtonScript>().teMeshPro.color = new Color(1.0f, 1.0f, 1.0f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ThisButton.OnPointerExit(eventData);
        gameObject.GetComponent<SpriteRenderer>().sprite = Idle;
    }


    void Start()
    {
        ThisButton = GetComponent<Button>();
        ThisButton.onClick.AddListener(() =>
        {
        });
    }

    void Update()
    {
    }
}
