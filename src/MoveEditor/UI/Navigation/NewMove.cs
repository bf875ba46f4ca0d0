/*
 * On start, forces a move editor frame update and wires the button to create a new move variant
 * for this Category and StartSituation under the parent's RectTransform.
 */
using MoveEditor.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Enums.Tactics.Move;

namespace MoveEditor.UI.Navigation
{
    public class NewMove : MonoBehaviour
    {
        [SerializeField] private MoveEditorManager moveEditorManager;
        [SerializeField] private Button createNewMoveVariantButton;
        public Category Category;
        public StartSituation StartSituation;
        public RectTransform ParentTransform;

        private void Start()
        {
            // Start overwrites any value set in the inspector; a parent without a RectTransform
            // leaves this null when the button is clicked.
            ParentTransform = transform.parent.GetComponent<RectTransform>();
            
            moveEditorManager.ForceFrameUpdate();
            
            createNewMoveVariantButton.onClick.AddListener(() => {
                moveEditorManager.CreateNewMoveVariant(Category, StartSituation, ParentTransform);
            });
        }
    }
}
