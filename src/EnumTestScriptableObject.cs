/*
 * Asset holding one MyTestEnum value, created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TestScriptableObject", menuName = "Anstoss/Tests/ScriptableObjA")]
public class EnumTestScriptableObject : ScriptableObject
{
    public EnumAndSoTest.MyTestEnum DefinedEnum;

}
