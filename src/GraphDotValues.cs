using UnityEngine;

public class GraphDotValues : MonoBehaviour
{
    /// <summary>
    /// Holds the dot's x and y on its object.
    /// </summary>
    public System.IComparable XValue;
    public decimal YValue;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
