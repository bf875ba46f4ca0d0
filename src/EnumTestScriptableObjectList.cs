/*
 * Asset listing EnumTestScriptableObject entries, which EnumAndSoTest logs at Start.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TestScriptableObject", menuName = "Anstoss/Tests/ScriptableObj")]
public class EnumTestScriptableObjectList : ScriptableObject
{
    public List<EnumTestScriptableObject> MyList = new List<EnumTestScriptableObject> ();
}
