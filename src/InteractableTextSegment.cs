using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Attach to any TMP_Text component to make interactable links, associate text segment with an action.
/// </summary>
[RequireComponent(typeof(TMP_Text))]
public class InteractableTextSegment : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private TMP_Text m_textMeshPro = null;
    public UnityAction Action = null;
    /// <summary>
    /// The text component must be assigned in the inspector. Only clicks that land on a link run
    /// the action; any link fires the same action.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // A null camera suits a Screen Space Overlay canvas.
        if (TMP_TextUtilities.FindIntersectingLink(m_textMeshPro, Input.mousePosition, null) != -1)
        {
            if (Action != null)
            {
                Action();
            }
        }
    }
}
