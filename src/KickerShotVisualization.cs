using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KickerShotVisualization : MonoBehaviour
{
    public bool IsShooting;                                 // To check if currently the arrow is shooting, it is a spcific animation
    public Image ShotDirection;                             // The arrow    
    public Vector3 Position;                                // The position in the space
    public Vector3 TargetPosition;                          // The position where the player is aiming
    public float ArrowLength;                               // The length of the arrow
    public Vector3 WorldPosition;                           // the position in the world
    public Vector3 WorldTargetPosition;                     // the position where the player is aiming but in the world
    [SerializeField] GameObject TestTargetObject;           // A test to know the target position

    /// <summary>
    /// Set a persisten or not-persistent arrow present in the current match screen
    /// shows the direction and length of the kick, can show last shot
    /// </summary>
    /// <param name="TargetPoint"></param>
    /// <param name="permanent"></param>
    public void ShowLastShot(Vector3 TargetPoint, bool permanent = false) {

        // The marker is spawned under the same parent as this object so its localPosition shares a
        // space with transform.localPosition, giving the arrow length in that parent's units.
        GameObject Target = Instantiate(TestTargetObject, transform.parent);        
        Target.transform.position = TargetPoint;

        Vector3 WorlPoint = GUIManager.Instance.RefLib.MainCamera.WorldToScreenPoint(transform.position);
        WorldPosition = WorlPoint;
        Vector3 WorldTargetPoint = GUIManager.Instance.RefLib.MainCamera.WorldToScreenPoint(TargetPoint);
        TargetPosition = TargetPoint;
        WorldTargetPosition = WorldTargetPoint;
        // Length is measured in local space while the rotation below uses world positions, so both
        // objects must sit under the same parent for the two to agree.
        float distance = Vector3.Distance(transform.localPosition, Target.transform.localPosition);
        ArrowLength = distance;
        ShotDirection.gameObject.SetActive(true);

        // Set the arrow direction
        Vector3 angulo = TargetPoint - ShotDirection.gameObject.transform.position;
        angulo.Normalize();
        // Atan2 gives the angle from the +X axis; subtracting 90 turns it so the image's up axis
        // points at the target, e.g. a target straight above gives 90 - 90 = 0.
        float angle = Mathf.Atan2(angulo.y, angulo.x) * Mathf.Rad2Deg;
        ShotDirection.gameObject.transform.rotation = Quaternion.Euler(0, 0, angle - 90);

        // A non-permanent shot grows from zero height and fades out; a permanent one is set to
        // full length at once and stays visible.
        if (!permanent) {
            startShot(new Vector2(ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta.x, distance), 0.5f);
        }
        else {
            ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta.x, distance);
            Color shotColor = ShotDirection.color;
            shotColor.a = 1f;
            ShotDirection.color = shotColor;
        }
        // The marker only exists to measure distance and is removed within the same call.
        Destroy(Target);
    }

    /// <summary>
    /// Lerp the arrow 
    /// transition to show arrow size
    /// </summary>
    /// <param name="arrow"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator lerpShot(Vector2 arrow, float time) {
        // IsShooting stays true for the whole grow animation and is cleared just before the arrow
        // is hidden.
        IsShooting = true;
        float elapsedTime = 0;
        Vector2 startSize = ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta;

        // The last step lerps with a fraction just under 1, so the arrow may not reach the exact
        // target height before it is deactivated.
        while (elapsedTime < time) {
            ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta =
                Vector2.Lerp(startSize, arrow, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        IsShooting = false;
        ShotDirection.gameObject.SetActive(false);
    }

    /// <summary>
    /// Drives alpha from 1 to 0 or from 0 to 1 over about one second, and also forces the arrow's
    /// colour to black.
    /// </summary>
    private IEnumerator fadeImage(bool fadeAway) {
        // fade from opaque to transparent
        if (fadeAway) {
            // loop over 1 second backwards
            
            for (float i = 1; i >= 0; i -= Time.deltaTime) {
                ShotDirection.color = new Color(0f, 0f, 0f, i);
                yield return null;
            }
        }
        // fade from transparent to opaque
        else {
            // loop over 1 second
            for (float i = 0; i <= 1; i += Time.deltaTime) {
                ShotDirection.color = new Color(0f, 0f, 0f, i);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Initializes the animation
    /// </summary>
    /// <param name="arrow"></param>
    /// <param name="time"></param>
    void startShot(Vector2 arrow, float time) {
        // No shot animation plays while the chances panel is open; the arrow is left active as
        // ShowLastShot set it.
        if (!SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.ChancesPanel.activeInHierarchy) {
            // Height is reset to zero so each shot grows from its base instead of from the
            // previous arrow's size.
            ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta = 
                new Vector2(ShotDirection.gameObject.GetComponent<RectTransform>().sizeDelta.x, 0);
            StartCoroutine(lerpShot(arrow, time));
            // Grow and fade run in parallel: the grow takes the given time (0.5s from
            // ShowLastShot) while the fade takes about 1s.
            StartCoroutine(fadeImage(true));
        }
        return;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Position = transform.position;
    }
}
