using UnityEngine;

public class UIHolder : MonoBehaviour
{

    public UIFactory testFactory;
    public GameObject TestObject;
    public GameObject generatedTO;

    // Use this for initialization
    void Start()
    {
        // The factory is created at runtime, so any testFactory set in the inspector is replaced.
        testFactory = new UIFactory();
        // The result is stored so the generated clone stays reachable from this holder.
        generatedTO = testFactory.CreateTesterFab(TestObject, "BUBU", "GAGA");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
