/*
 * Fills one staff table row from a Staff object and wires its button. The candidateList flag
 * decides whether a click opens the staff details or starts a hiring negotiation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaffListRowCell : MonoBehaviour
{
    // Public
    public CellComponentText Name;
    public CellComponentFlag NationalFlag;
    public CellComponentText Age;
    public CellComponentTalent Talent;
    public CellComponentSkills Skills;
    public CellComponentText Salary;
    public CellComponentText EmployedUntil;
    public Button CellBtn;
    public GameObject SkillsColumn;
    public GameObject UntilColumn;

    public void Init(Staff s, bool candidateList = false)
    {
        Name.SetText(s.GetFullName(true));
        NationalFlag.SetFlag(s.NativeCountry);
        Age.SetText(s.Age);
        Talent.SetTalent(s.Talent);
        // Skills are filled in, and their column shown, only for occupations that cannot hold
        // several staff members at once.
        if (!StaffManager.MultipleStaffMembersArePossible(s.Occupation))
        {
            Skills.SetSkillsForStaff(s);
        }
        // Candidates have no current employment, so the until column is hidden for them.
        UntilColumn.SetActive(!candidateList);
        // The yearly salary is cast to decimal and formatted without cents.
        Salary.SetText(GUIUtilities.ConvertDecimalToStringNoCents((decimal)s.Contract.YearlySalary));
        EmployedUntil.SetText(s.Contract.GetLocalizedTotalDuration());
        SkillsColumn.SetActive(!StaffManager.MultipleStaffMembersArePossible(s.Occupation));


        CellBtn.onClick.AddListener(() =>
        {
            // For employed staff, a click opens the display popup with an empty callback. For a
            // candidate, it closes the current popup and then starts the club staff negotiation
            // with that candidate.
            if (!candidateList)
            {
                GameDesignData.Staff.ShowStaffDisplayPopUp(s, () => { });
            }
            else
            {
                GUIManager.Instance.PopUpMgr.DespawnPopUp();
                GameManager.Instance.NegotiationMgr.SetupAndInitializeClubStaffNegotiation(s, false);
            }

        });
    }
}
