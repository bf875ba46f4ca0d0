/*
 * Switches the manager office scene between four office variants and closes it. SelectOffice shows
 * the variant whose index equals the ManagerOfficeID value, zooms its box in and re-collects the
 * animators and sprite renderers that are now active. Each frame, CheckAnimators decides whether
 * any animator is away from its idle state, and number-key switching or Escape work only when none
 * is. Right-click closing goes through ResetBeforeClosing, which ManagerOfficeNavigation also
 * calls before it hides the scene.
 */
using System.Linq;
using UnityEngine;

public class ManagerOfficeSelector : MonoBehaviour
{
    /// <summary>
    /// Offices and ZoomBoxes are index-aligned with the ManagerOfficeID values, so element 2 of
    /// each belongs to Solid.
    /// </summary>
    [SerializeField] private GameObject[] Offices;
    [SerializeField] private GameObject[] ZoomBoxes;
    [SerializeField] private bool doAnimatorsPlay = false;
    [SerializeField] private Animator[] ActiveSceneAnimators;
    [SerializeField] private bool[] AnimatorsPlaying;
    [SerializeField] private SpriteRenderer[] SpriteRenderers;
    public void SelectOffice(ManagerOfficeID officeID)
    {
        for (int i = 0; i < Offices.Length; i++)
        {
            if (i == (int) officeID)
            {
                Offices[i].SetActive(true);
                ZoomIn(ZoomBoxes[i]);
            }
            else
            {
                Offices[i].SetActive(false);
            }
        }

        // GetComponentsInChildren skips inactive objects by default, so after the switch only the
        // shown office's animators and renderers are collected; Start refills the animator arrays
        // but not SpriteRenderers.
        ActiveSceneAnimators = GetComponentsInChildren<Animator>();
        SpriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        AnimatorsPlaying = new bool[ActiveSceneAnimators.Length];
        for (int i = 0; i < ActiveSceneAnimators.Length; i++)
        {
            AnimatorsPlaying[i] = false;
        }
    }

    public SpriteRenderer[] GetSpriteRenderers()
    {
        return SpriteRenderers;
    }
    public GameObject GetActiveOffice()
    {
        GameObject tmpOffice = null;
        // If several offices are active the last one wins; with none active this returns null.
        foreach (var VARIABLE in Offices)
        {
            if(VARIABLE.activeInHierarchy)
                tmpOffice = VARIABLE;
        }

        return tmpOffice;
    }
    
    

    private float zoomStart = -10f;
    
    private void ZoomIn(GameObject zoomBox)
    {
        // Only z is reset, to -10; the coroutine then eases x, y and z toward (0, 0, -20) with a
        // duration argument of 1.
        zoomBox.transform.localPosition = new Vector3(zoomBox.transform.localPosition.x, zoomBox.transform.localPosition.y, zoomStart);
        StartCoroutine(GUIUtilities.LerpMoveLocal(zoomBox.transform, new Vector3(0f, 0f, -20f), 1f, GUIUtilities.LerpStyle.easeOut));
    }

    private void OnEnable()
    {
    }

    private void Start()
    {
        ActiveSceneAnimators = GetComponentsInChildren<Animator>();
        AnimatorsPlaying = new bool[ActiveSceneAnimators.Length];
        for (int i = 0; i < ActiveSceneAnimators.Length; i++)
        {
            AnimatorsPlaying[i] = false;
        }
    }
    
    private void CheckAnimators()
    {
        for (int i = 0; i < ActiveSceneAnimators.Length; i++)
        {
            // An animator counts as playing whenever its base layer is in any state not named
            // "Idle State".
            AnimatorsPlaying[i] = !ActiveSceneAnimators[i].GetCurrentAnimatorStateInfo(0).IsName("Idle State");
        }
        
        doAnimatorsPlay = AnimatorsPlaying.Any(x => x);
    }

    // Update is called once per frame
    void Update()
    {
        CheckAnimators();
        
        if (!doAnimatorsPlay)
        {
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                Debug.Log("PRESSED 1");
                SelectOffice(ManagerOfficeID.Home);
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                Debug.Log("PRESSED 2");
                SelectOffice(ManagerOfficeID.Minimal);
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                Debug.Log("PRESSED 3");
                SelectOffice(ManagerOfficeID.Solid);
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                Debug.Log("PRESSED 3");
                SelectOffice(ManagerOfficeID.Rich);
            }
            
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                this.gameObject.SetActive(false);
            }
        }

        // Right-click is not gated by doAnimatorsPlay, so it closes the office even while an
        // animation runs.
        if (Input.GetKeyUp(KeyCode.Mouse1) && this.gameObject.activeInHierarchy)
        {   
            ResetBeforeClosing(GetActiveOffice().GetComponent<ManagerOfficeNavigation>());
            this.gameObject.SetActive(false);
        }
    }

    public void ResetBeforeClosing(ManagerOfficeNavigation activeOffiveNavigationScript)
    {
        // Tooltips are destroyed first, then each button's ManagerBureauItemAnimation is reset,
        // which every entry of Buttons must have.
        activeOffiveNavigationScript.DestroyToolTip();
        // reset all animations before beginning the Deactivation process
        foreach (GameObject bureauItem in activeOffiveNavigationScript.Buttons)
        {
            bureauItem.GetComponent<ManagerBureauItemAnimation>().ResetAnims();
        }
    }

    /// <summary>
    /// The values double as indices into Offices and ZoomBoxes.
    /// </summary>
    public enum ManagerOfficeID
    {
        Home = 0,
        Minimal = 1,
        Solid = 2,
        Rich = 3
    }
}
