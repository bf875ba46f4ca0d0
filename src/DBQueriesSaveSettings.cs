/*
 * Unity component whose Start and Update callbacks both have empty bodies.
 */
using Newtonsoft.Json;
using UnityEngine;
using static DBBase;

public class DBQueriesSaveSettings : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }
}
