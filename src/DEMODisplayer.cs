using UnityEngine;

/// <summary>
/// Reacts to the demo key codes from DevKeyBoardChecks; only code 1 has an effect, a log message.
/// </summary>
public class DEMODisplayer : MonoBehaviour
{
    private StadiumSceneManager mgr;
    private StadiumManager debugStadiumManager;

    // Use this for initialization
    void Start()
    {
        mgr = transform.GetComponent<StadiumSceneManager>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (DevKeyBoardChecks.DemoSceneKeys())
        {
            case 1:
                Debug.Log("DEMOING SCENE");
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                break;
        }
    }






}
