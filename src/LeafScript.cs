/*
 * Tree node that takes its parent TreeNavigation from its grandparent transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeafScript : TreeNavigation
{
    public Button Button;
    public void Start()
    {
        Parent = gameObject.transform.parent.parent.gameObject.GetComponent<TreeNavigation>();
    }
}
