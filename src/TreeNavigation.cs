/*
 * Clickable node in a collapsible tree. A node with a Parent becomes that parent's selected child,
 * opens its own ChildContainer and closes those of its siblings, then updates the selection
 * visuals of all siblings. A node without a Parent toggles its own container together with its
 * Border and Gradient. Because disabling a node closes its container, hiding a container also
 * closes every open container beneath it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TreeNavigation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField] public TreeNavigation Parent;
    [SerializeField] public List<GameObject> Children;
    [SerializeField] GameObject ChildContainer;
    /// <summary>
    /// Written by child nodes when they are clicked. Mark compares each child against this to show
    /// or hide Border and Gradient.
    /// </summary>
    [SerializeField] public GameObject SelectedChild;
    [SerializeField] Image image;
    /// <summary>
    /// Set by Mark for the selected sibling. While set, Highlight leaves the image colour alone.
    /// </summary>
    bool marked;

    public void OnPointerClick(PointerEventData eventData)
    {
        NavigationLogic();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Deactivating a parent container also disables the nodes under it, so each nested container
    /// closes as well.
    /// </summary>
    private void OnDisable()
    {
        if(ChildContainer != null)
        {
            ChildContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Hover tint at alpha 0.1, and near-transparent at 0.001 otherwise. It changes nothing on
    /// marked nodes.
    /// </summary>
    void Highlight(bool on)
    {
        if (on)
        {
            if (!marked)
                image.color = new Color(1, 1, 1, 0.1f);
        }
        else
        {
            if (!marked)
                image.color = new Color(1, 1, 1, 0.001f);
        }
    }

    /// <summary>
    /// Every entry in children must carry a TreeNavigation with Border and Gradient assigned.
    /// </summary>
    void Mark(List<GameObject> children, GameObject selectedChild)
    {
        foreach (GameObject child in children)
        {
            if (child == selectedChild)
            {
                child.GetComponent<TreeNavigation>().marked = true;
                child.GetComponent<TreeNavigation>().Border.gameObject.SetActive(true);
                child.GetComponent<TreeNavigation>().Gradient.gameObject.SetActive(true);
            }
            else
            {
                child.GetComponent<TreeNavigation>().marked = false;
                child.GetComponent<TreeNavigation>().Border.gameObject.SetActive(false);
                child.GetComponent<TreeNavigation>().Gradient.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A node is shown as selected only when it appears in Parent.Children. Otherwise every sibling
    /// is closed and unmarked.
    /// </summary>
    void NavigationLogic()
    {
        if (Parent != null)
        {
            //Set clicked node to selected
            if (Parent.SelectedChild != gameObject)
            {
                Parent.SelectedChild = gameObject;
            }

            //Show Children of selected node
            foreach (GameObject child in Parent.Children)
            {
                if (Parent.SelectedChild == child)
                {


                    if (child.GetComponent<TreeNavigation>().ChildContainer != null)
                    {
                        child.GetComponent<TreeNavigation>().ChildContainer.SetActive(true);
                    }
                }
                else
                {
                    if (child.GetComponent<TreeNavigation>().ChildContainer != null)
                    {
                        child.GetComponent<TreeNavigation>().ChildContainer.SetActive(false);
                    }
                }
            }

            Mark(Parent.Children, Parent.SelectedChild);
        }
        else
        {
            //Do logic for first node
            if (ChildContainer != null)
            {
                // Toggling reads activeInHierarchy, so a container under an inactive ancestor
                // counts as closed and is switched on.
                if (ChildContainer.activeInHierarchy)
                {
                    ChildContainer.SetActive(false);
                    Border.gameObject.SetActive(false);
                    Gradient.gameObject.SetActive(false);
                }
                else
                {
                    ChildContainer.SetActive(true);
                    Border.gameObject.SetActive(true);
                    Gradient.gameObject.SetActive(true);
                }
            }
        }
    }

    void Update()
    {
     
    }

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Selection visuals that Mark and the root toggle show and hide. They must be assigned on
    /// every node that can be clicked.
    /// </summary>
    public Image Border;
    public Image Gradient;
}
