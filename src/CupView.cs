/*
 * Base component for cup views that holds the window template and two column parents; its
 * InitiateCup does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class CupView : MonoBehaviour
{

    #region Editor fields
    [SerializeField]
    protected GameObject CupWindowTemplate;
    [SerializeField]
    protected GameObject LeftColumn;
    [SerializeField]
    protected GameObject RightColumn;
    #endregion

    public virtual void InitiateCup(CompetitionBase Cup, int Round)
    {

    }
}
