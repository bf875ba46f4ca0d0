/*
 * Each frame, hides this object while AdjacentBlock is active in the hierarchy and shows it while
 * that object is not; with no AdjacentBlock assigned it does nothing.
 */
using UnityEngine;

public class GuardWallControl : MonoBehaviour
{
    [SerializeField]
    private GameObject AdjacentBlock = null;

    public void Update()
    {
        if (AdjacentBlock != null)
        {
            ControlGuardWallVisibility();
        }
    }

    public bool ShouldGuardWallBeHidden()
    {
        // activeInHierarchy is also false when any parent is inactive.
        if (AdjacentBlock.activeInHierarchy == false) { return false; }
        
        return true;
    }

    private void ControlGuardWallVisibility()
    {
        if (ShouldGuardWallBeHidden() && gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
        else if (!ShouldGuardWallBeHidden() && !gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }
}
