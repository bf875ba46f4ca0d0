/*
 * Registers this career view with the CareerGUIProcessor owner on Awake. On OnDestroy it clears
 * that reference and then calls CheckGUIRef; the fields hold the anchor and the view objects.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class CareerGUI : MonoBehaviour
{
    public Transform CareerAnchor;

    [Header("New Views 2020")]
    public GameObject PersonalView;
    public GameObject TalentTreeView;

    [Header("Old Views")]
    public GameObject TrainerAchievements;
    public GameObject PrivateMatters;

    private void Awake()
    {
        SMUtils.Select<CareerGUIProcessor>().Owner.GUIRef = this;
    }

    private void OnDestroy()
    {
        SMUtils.Select<CareerGUIProcessor>().Owner.GUIRef = null;
        SMControl.Instance.CheckGUIRef();
    }
}
