/*
 * Shows the minus button while this container's object is enabled and the plus button while it is
 * disabled, switching them in the OnEnable and OnDisable callbacks.
 */
using UnityEngine;

namespace MoveEditor.UI.Navigation
{
    public class MoveSelectionContainerScript : MonoBehaviour
    {
        [SerializeField] private GameObject plusButton;
        [SerializeField] private GameObject minusButton;

        private void OnEnable()
        {
            SwitchImages(true);
        }

        private void OnDisable()
        {
            SwitchImages(false);
        }

        private void SwitchImages(bool isContainerOpen)
        {
            plusButton.SetActive(!isContainerOpen);
            minusButton.SetActive(isContainerOpen);
        }
    }
}
