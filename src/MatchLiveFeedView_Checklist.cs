/*
 * Builds a UI checklist from ACheckList components. Each added check gets a cloned element under
 * _anchor, and the checklist on that clone is initialised and subscribed to. When a check reports
 * completion, its element is found by name, its toggle is set and its icon hidden.
 * CheckListDoneEvent then fires if every element reports finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchLiveFeedView_Checklist : MonoBehaviour
{
    [SerializeField]
    private Transform _anchor;
    

    [SerializeField]
    private List<ACheckList> _checkList = new List<ACheckList>();
    
    [SerializeField]
    private List<MatchLiveFeedView_CheckListElement> _elements = new List<MatchLiveFeedView_CheckListElement>();

    public EventHandler CheckListDoneEvent;
    
    public MatchLiveFeedView_CheckListElement AddElement(ACheckList checkElement)
    {
        if (checkElement == null)
        {
            Debug.LogWarning("CheckElemente is null. Something goes wrong");
            return null;
        }

        MatchLiveFeedView_CheckListElement createElement = CreateCheckListElement(checkElement);
        // Init and the completion subscription go to the ACheckList on the new clone, not to the
        // passed-in source object.
        UpdateElementFromCheckList(createElement.GetComponent<ACheckList>());
        return createElement;
    }

    private MatchLiveFeedView_CheckListElement CreateCheckListElement(ACheckList checkElement)
    {
        // The passed component's GameObject acts as the template, so it must also carry a
        // MatchLiveFeedView_CheckListElement.
        MatchLiveFeedView_CheckListElement createElement = Instantiate(checkElement.GetComponent<MatchLiveFeedView_CheckListElement>(), _anchor);
        createElement.Init(checkElement.GetName());
        _elements.Add(createElement);
        return createElement;
    }

    private void UpdateElementFromCheckList(ACheckList checkElement)
    {
        checkElement.Init();
        checkElement.CheckListCompletedEvent += CheckListElementCompleted;
    }

    private void CheckListElementCompleted(object sender, CheckListArgs e)
    {
        // The match is by name, so checks that share a name resolve to the first such element in
        // _elements.
        var element = _elements.Find(x => x.GetName() == ((ACheckList) sender).GetName());
        element.SetToggle(e.IsFinished);
        element.HideIcon();
        CheckAllCompleted();
    }

    /// <summary>
    /// Returns at the first unfinished element. Once all elements are finished, each later
    /// completion event raises CheckListDoneEvent again.
    /// </summary>
    private void CheckAllCompleted()
    {
        foreach (var element in _elements)
        {
            if (!element.IsFinished())
            {
                return;
            }
        }
        OnOnCheckListDone();
    }

    protected virtual void OnOnCheckListDone()
    {
        if (CheckListDoneEvent != null)
        {
            CheckListDoneEvent(this,EventArgs.Empty);
        }
    }
}
