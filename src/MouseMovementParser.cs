/*
 * Every frame, maps the mouse's offset from the screen centre to a small scale vector on a
 * material's "_Scale" property. On destroy it resets the vector to zero so the material does not
 * keep the last offset.
 */
using UnityEngine;

public class MouseMovementParser : MonoBehaviour
{

    [SerializeField] private Material imgMat;
    [SerializeField] private Vector2 maxValues;
    private Vector2 Scale;
    private Vector2 lerpedScale;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        TranslateMousePositionToParallax();
    }

    private void TranslateMousePositionToParallax()
    {
        Vector2 mp = Input.mousePosition;
        Scale.x = mp.x - (Screen.width / 2f);
        Scale.y = mp.y - (Screen.height / 2f);
        // Both branches work out to maxValues.x × offset / Screen.width. At 1920 wide with the
        // mouse at the right edge, the offset is 960 and t is 0.5, so the result is half of
        // maxValues.x.
        lerpedScale.x = Scale.x >= 0 ? Mathf.Lerp(0, maxValues.x, Scale.x / Screen.width) : Mathf.Lerp(0, maxValues.x * -1f, (Scale.x * -1f) / Screen.width);
        lerpedScale.y = Scale.y >= 0 ? Mathf.Lerp(0, maxValues.y, Scale.y / Screen.height) : Mathf.Lerp(0, maxValues.y * -1f, (Scale.y * -1f) / Screen.height);
        // Divides by half the screen size. With maxValues.x of 100 at 1920 wide, that edge value
        // of 50 becomes about 0.052.
        Scale.x = lerpedScale.x / (Screen.width / 2f);
        Scale.y = lerpedScale.y / (Screen.height / 2f);
        imgMat.SetVector("_Scale", new Vector4(Scale.x, Scale.y, 0, 0));
    }

    private void OnDestroy()
    {
        imgMat.SetVector("_Scale", Vector4.zero);
    }
}
