using UnityEngine;

namespace GameObjectLibraries
{
    /// <summary>
    /// Prefabs that GUIManager hands out to the whole game. It sits on the GUIManager object, where
    /// GUIManager.Awake fetches it.
    /// </summary>
    public class PrefabLibrary : MonoBehaviour
    {
        public GameObject LoadingBar;
    }
}
