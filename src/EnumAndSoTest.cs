/*
 * Test behaviour that logs, at Start, how MyTestEnum values map to their positions in
 * Enum.GetValues. It fills a dictionary from enum value to position and logs every value held by
 * the assigned EnumTestScriptableObjectList. Listing must be assigned, because Start reads its
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnumAndSoTest : MonoBehaviour
{
    public EnumTestScriptableObjectList Listing;

    public enum MyTestEnum
    {
        None,
        TestOne,
        TestThree = 3,
        TestFour = 4
    }


    Dictionary<MyTestEnum, int> TestDict = new Dictionary<MyTestEnum, int> ();

    // Start is called before the first frame update
    void Start()
    {

        Debug.Log("TeST"+System.Enum.GetValues(typeof(MyTestEnum)).Length.ToString());

        // GetValues returns four values in order (0, 1, 3, 4). Casting i gives 0, 1, 2 and 3, so
        // IndexOf prints 0, 1, -1 and 2. GetValue(i) instead yields the declared members, so the
        // dictionary maps None→0, TestOne→1, TestThree→2, TestFour→3.
        for (int i = 0; i < System.Enum.GetValues(typeof(MyTestEnum)).Length; i++)
        {
            MyTestEnum MyEnum = (MyTestEnum)i;
            Debug.Log("GAGA: " + System.Array.IndexOf(System.Enum.GetValues(typeof(MyTestEnum)), MyEnum).ToString());                              
            MyTestEnum MySecondEnum = (MyTestEnum)System.Enum.GetValues(typeof(MyTestEnum)).GetValue(i);
            Debug.Log("GUGU" + MySecondEnum);
            TestDict.Add(MySecondEnum, i );
            
        }

        foreach(KeyValuePair<MyTestEnum, int> kvp in TestDict)
        {
            Debug.Log(kvp.Key.ToString() + " " + kvp.Value.ToString());
        }

        foreach(EnumTestScriptableObject entry in Listing.MyList)
        {
            Debug.Log("entry: " + entry.DefinedEnum);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
