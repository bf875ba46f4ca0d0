/*
 * Holds the team bars found under ParentObj and recalculates all of them when ActivateTeamView is
 * called. The list is collected in the editor by OnValidate and again in Start.
 */
using System.Collections.Generic;
using UnityEngine;



   

   

public class MatchboardStatisticsTeamView : MonoBehaviour
{
    [Header("DebugInformation")]
    public List<MatchboardTeamValue> Items;
    public GameObject ParentObj;

    private void OnValidate()
    {
        GetElementsFromChildrens();
    }


    private void GetElementsFromChildrens()
    {
        if (ParentObj != null)
        {
            Items = new List<MatchboardTeamValue>(ParentObj.GetComponentsInChildren<MatchboardTeamValue>());
        }
    }

    private void Start()
    {
        GetElementsFromChildrens();

    }

    public void ActivateTeamView()
    {
        foreach (var item in Items)
        {
            item.CalculateGUI();
        }
    }

}
