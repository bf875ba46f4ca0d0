/*
 * Fills the carousel with 40 cells, each using one of five prefabs picked at random, and logs
 * which prefab each cell gets.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnScript : MonoBehaviour
{
    public CMScrollView cMScrollview;
    public GameObject prefab1, prefab2, prefab3, prefab4, prefab5;

    void Start()
    {
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < 40; i++)
        {
            // The integer overload's upper bound is exclusive, giving 0 to 4, so every case adds
            // an entry and goList[i] exists for the log.
            int prefabIndex = Random.Range(0, 5);
            switch (prefabIndex)
            {
                case 0:
                    goList.Add(prefab1);
                    break;
                case 1:
                    goList.Add(prefab2);
                    break;
                case 2:
                    goList.Add(prefab3);
                    break;
                case 3:
                    goList.Add(prefab4);
                    break;
                case 4:
                    goList.Add(prefab5);
                    break;
            }
            Debug.Log("Cell" + i + " should be " + goList[i]);
        }
        // Cells get IDs 0 to 39 in list order, and the same prefab may appear many times.
        cMScrollview.InitObjects(goList);
    }


    void Update()
    {

    }
}
