/*
 * ScriptableObject describing one inbox message variant: ID, category, title localization key and
 * popup prefab.
 */
using UnityEngine;
using CoreSystem;

[CreateAssetMenu(fileName = "InboxContainerDerivative", menuName = "Anstoss/InboxContainerDerivative")]
public class InboxContainerType : ScriptableObject
{
    public int DerivativeID;
    public InboxCategory InboxCategory;
    public string TitleLocaKey;
    public GameObject PopUpPrefab;
}
