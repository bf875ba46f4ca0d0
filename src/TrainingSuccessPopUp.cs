/*
 * Builds the training success popup. InitializeGUI makes the okay and close buttons despawn the
 * popup, then groups the current user's club skills by training aspect. It spawns one titled cell
 * per aspect and fills it with a progress row for each skill in that aspect. Technique and
 * Playform skills share a single cell, so the Playform aspect gets no cell of its own.
 */
using Enums.Training;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;




public class TrainingSuccessPopUp : MonoBehaviour, IPopUp, IPopupCloseByEscape
{

    public PopUpManager Manager { get; set; }

    [SerializeField]
    GameObject mainCell, cellContent;

    [SerializeField]
    Transform scrollViewContent;

    [SerializeField]
    private Button okayButton;
    [SerializeField]
    private Button closeButton;

    public void InitializeGUI()
    {
        okayButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });
        closeButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        TrainingIDSystem.GetUnitsByAspects();
        Club currentClub = GameManager.Instance.GetClubOfCurrentUser();
       
        Dictionary<TrainingIDSystem.TrainingAspects, List<ClubSkill>> clubStatsListDict = TrainingIDSystem.SortClubSkillsByTrainingAspect(currentClub.ClubSkills);
        List<ClubSkill> statList = new List<ClubSkill>();
        
        foreach (var listItem in clubStatsListDict)
        {
            // statList is the same list object that is stored in the dictionary, not a copy, so
            // the AddRange and Clear calls below act on the dictionary's own lists.
            statList = listItem.Value;
            if(listItem.Key == TrainingIDSystem.TrainingAspects.Technique)
            {
                GameObject aspectCell = Instantiate(mainCell, scrollViewContent);
                aspectCell.GetComponentInChildren<TextMeshProUGUI>().text = TrainingIDSystem.TrainingAspects.Technique.GetLocalizationKey().GetLocalizedWord() + " & "+"PlayForm".GetLocalizedWord();


                Transform resultContainer = aspectCell.GetComponentInChildren<VerticalLayoutGroup>().transform;
                // Because statList is the Technique entry itself, appending the Playform skills
                // here also lets listItem.Value[i] in the loop below reach them; for example, 3
                // Technique plus 2 Playform skills give 5 rows under one title.
                statList.AddRange(clubStatsListDict[TrainingIDSystem.TrainingAspects.Playform]);

                for (int i = 0; i < statList.Count; i++)
                {
                    TrainingSuccessRowLib trainingCell = GameObject.Instantiate(cellContent, resultContainer).GetComponent<TrainingSuccessRowLib>();
                    trainingCell.gameObject.SetActive(true);
                    trainingCell.Name.text = listItem.Value[i].ID.GetLocalizationKey().GetLocalizedWord();
                    // The progress is looked up by skill ID in the club's skill collection and
                    // passed to InitBar with colouring on, so the row is shaded by the size of its
                    // gain or loss.
                    trainingCell.InitBar(currentClub.ClubSkills[listItem.Value[i].ID].Progress, true);
                }
                
            }
            else if(listItem.Key != TrainingIDSystem.TrainingAspects.Playform)
            {
                GameObject aspectCell = Instantiate(mainCell, scrollViewContent);
                aspectCell.GetComponentInChildren<TextMeshProUGUI>().text = listItem.Key.GetLocalizationKey().GetLocalizedWord();


                Transform resultContainer = aspectCell.GetComponentInChildren<VerticalLayoutGroup>().transform;

                for (int i = 0; i < statList.Count; i++)
                {
                    TrainingSuccessRowLib trainingCell = GameObject.Instantiate(cellContent, resultContainer).GetComponent<TrainingSuccessRowLib>();
                    trainingCell.gameObject.SetActive(true);
                    trainingCell.Name.text = listItem.Value[i].ID.GetLocalizationKey().GetLocalizedWord();
                    trainingCell.InitBar(currentClub.ClubSkills[listItem.Value[i].ID].Progress, true);
                }
            }
            statList.Clear();
        }
    }

  
}
