using UnityEngine;
using UnityEngine.UI;

public class UIFactory : ScriptableObject
{
    //generates a new labeled UnityEngine Gameobject which can be added to the generic UIHandler
    //factory pattern, so the  generic UIHandler does not need to know about the implementing class
    // and the factory does not need to know about the UIHandler
    public GameObject CreateTesterFab(GameObject go, string Name = "", string identifier = "")
    {
        // Instantiate clones the given object. The clone is named Name, which is empty by default.
        GameObject gameObj = Instantiate(go);
        gameObj.name = Name;
        return gameObj;

    }
}
