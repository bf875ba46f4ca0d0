/*
 * Moves UI selection through an ordered list of fields when the tab check in KeyBoardChecks fires.
 * Start attaches an IndexingByOnSelect to each field. When that field is selected, it stores the
 * index of the field after it in nextIndex, and Update then selects the field at nextIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabNavigation : MonoBehaviour
{

    public List<Selectable> TabbableFields;
    [SerializeField]
    [Header("Index of next TabbableFields item to be selected by TAB press")]
    int nextIndex;

    public bool findFirstSelectable;

    // add EventTriggerListener to set current field based on user input
    [Serializable]
    protected class IndexingByOnSelect : MonoBehaviour, ISelectHandler
    {
        public TabNavigation Parent;
        public int NextIndex;

        public void OnSelect(BaseEventData eventData)
        {
            Parent.nextIndex = this.NextIndex;

        }
    }

    void Start()
    {
        for (int i = 0; i < TabbableFields.Count; i++)
        {
            IndexingByOnSelect indexer = TabbableFields[i].gameObject.AddComponent<IndexingByOnSelect>();
            indexer.Parent = this;
            // Indices wrap: with three fields the stored next indices are 1, 2 and 0.
            indexer.NextIndex = ((i < TabbableFields.Count - 1) ? i + 1 : 0);
        }
    }

    void Update()
    {


        if (KeyBoardChecks.TabToSelectable())
        {
            if (EventSystem.current != null)
            {
                GameObject nextObject = EventSystem.current.currentSelectedGameObject;
                // With nothing selected, findFirstSelectable only lets the jump go ahead; the
                // field chosen is still TabbableFields[nextIndex], not the first one.
                if (nextObject == null && findFirstSelectable)
                {
                    Selectable first = TabbableFields.Count > 0 ? TabbableFields[0] : null;
                    if (first != null)
                        nextObject = first.gameObject;
                }
                if (nextObject != null)
                {
                    // Any selected object with a Selectable passes this check, whether or not it
                    // is in TabbableFields.
                    Selectable next = (Selectable)nextObject.GetComponent("Selectable");
                    if (next != null)
                    {
                        TabbableFields[nextIndex].Select();
                    }
                }
            }
        }

    }
}
