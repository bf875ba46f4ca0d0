/*
 * On Start, fills the personal quest panel and then the personal contract panel for the current
 * user taken from GameManager.
 */
using UnityEngine;

public class CWCareerPersonalView : MonoBehaviour
{
    [Header("General"), Space(5)]
    [SerializeField]
    private PersonalContractGUI PersonalContracts;
    [SerializeField]
    private PersonalQuestGUI PersonalQuests;

    private void Start()
    {
        PersonalQuests.InitPersonalQuestGUI(GameManager.Instance.GetCurrentUser());
        PersonalContracts.InitPersonalContractGUI(GameManager.Instance.GetCurrentUser());
    }
}
