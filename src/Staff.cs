using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using CoreSystem;

/// <summary>
/// Base class for all other staff types
/// Contains fields for age (years), skill (stars, ranking from 0 to 5), salary (type: Integer), 
/// </summary>
public abstract class Staff : IDBSaveable
{
    [SerializeField]
    private int id;

    public string FirstName;

    private string lastName;
    public string LastName;

    /// <summary>
    /// Age in years
    /// </summary>
    public int Age;

    public Country NativeCountry;

    /// <summary>
    /// What kind of staff member is this?
    /// </summary>
    public StaffConfigs.StaffType Occupation;

    /// <summary>
    /// Skill rating, from 0 to 5
    /// </summary>
    private int _talent;

    /// <summary>
    /// Id of the image in the Resources
    /// </summary>
    public int FaceID;

    public StaffContract Contract;

    private int contractSalary;
    private CalDate contractEnd;
    
    [Obsolete("Was used for OLD bonus calcs. Unused for new system (April 2022) but left here for save file compatibility. (Still in DataBase)")]
    public int Bonus;

    private Sprite _faceSprite = null;

    public int Skills;
    private List<StaffSkillObject> skillList;
    
    // Will be lazy-instantiated when first called
    private BitArray staffSkillArray;

    public int ID
    {
        get { return id; }
        set
        {
            id = value;
        }
    }

    /// <summary>
    /// Will automagically clamp this value between 0 and 5
    /// </summary>
    public int Talent
    {
        get
        {
            return _talent;
        }
        set
        {
            this._talent = Mathf.Clamp(value, 0, 5);
        }
    }

    public CalDate ContractEnd
    {
        get
        {
            return contractEnd;
        }
        set
        {
            contractEnd = value;
        }
    }

    /// <summary>
    /// Count all positions of the given staff member type and returns this
    /// </summary>
    /// <param name="occupation"></param>
    /// <returns>Amount of staff of the given type</returns>
    public static int CountOf(StaffConfigs.StaffType occupation)
    {
        return GameManager.Instance.StaffMgr.GetStaffMembers(occupation).Count;
    }
    
    /// <summary>
    /// Loads the staff member's face sprite when it is first requested and stores it
    /// </summary>
    public Sprite FaceSprite
    {
        get
        {
            if (this._faceSprite == null)
            {                
                this._faceSprite = SettingsService.Instance.StaffPicUtils.SetStaffSprite(this);
            }
            return _faceSprite;
        }
        set
        {
            this._faceSprite = value;
        }
    }
    
    public BitArray StaffSkillArray
    {
        get
        {
            if (staffSkillArray == null)
            {
                // Built once from Skills and the length of the skill list; later changes to Skills
                // are not seen until the array is reset.
                staffSkillArray = KickerGeneratorHelper.IntToBitArray(Skills, skillList.Count);
            }

            return staffSkillArray;
        }
        private set { staffSkillArray = value; }
    }
    
    public static int staffUniqueID = 1;

    public static List<Sprite> callSprites = new List<Sprite>();

    public static List<Sprite> fileSprites = new List<Sprite>();

    /// <summary>
    /// Talent goes through the property, so it is clamped to 0..5, e.g. 7 becomes 5.
    /// </summary>
    protected Staff(StaffConfigs.StaffType staffType, string firstName, string lastName, int faceID,
        Country nativeCountry, int age, int talent, int salary, CalDate contractEnd, int newBonus = 0,
        int newID = 0)
    {
        this.FirstName = firstName;
        this.LastName = lastName;
        this.Occupation = staffType;
        this.Talent = talent;
        this.FaceID = faceID;
        this.NativeCountry = nativeCountry;
        this.Age = age;
        // The skill list depends on Occupation, so Occupation must be set before this call.
        skillList = StaffGeneratorHelper.GetSkillListForType(Occupation);
        this.Bonus = newBonus;
        // Salary and end date are only held here; Contract stays null until InitializeContract or
        // SignContract runs.
        this.contractSalary = salary;
        this.contractEnd = contractEnd;
        this.ID = newID;
    }

    /// <summary>
    /// Constructs a Staff object from a given StaffCreateionData object.
    /// </summary>
    /// <param name="creationData"></param>
    public Staff(StaffCreationData creationData)
    {
        // The ID is not set here, so it stays 0.
        this.Occupation = creationData.sType;
        this.FirstName = creationData.firstName;
        this.LastName = creationData.lastName;
        this.Talent = creationData.talent;
        this.FaceID = creationData.faceID;
        this.NativeCountry = creationData.nativeCountry;
        this.Age = creationData.age;
        skillList = StaffGeneratorHelper.GetSkillListForType(Occupation);
        this.Bonus = creationData.bonus;
        this.contractSalary = creationData.salary;
        this.contractEnd = creationData.contractEndDate;
    }

    public void InitializeContract()
    {
        // The contract starts on the current game date, so this must run once the calendar exists.
        Contract = new StaffContract(contractSalary, GameManager.Instance.Calendar.GetCurrentDate(), contractEnd);
    }

    /// <summary>
    /// Get the full name of this staff member in the form FirstName LastName
    /// </summary>
    /// <returns></returns>
    public string GetFullName(bool firstThenLast = true)
    {
        if (!firstThenLast)
            return this.LastName + ", " + this.FirstName;

        return this.FirstName + " " + this.LastName;
    }

    /// <summary>
    /// Return a Sprite of the staff member's face and a background
    /// Based on which buying article was chosen.
    /// </summary>
    /// <returns></returns>
    public Sprite PortraitIcon(StaffPictureUtilities.PICTURE_CATEGORY category)
    {
        return StaffPictureUtilities.GetCategorizedSprite(this, category);
    }

    /// <summary>
    /// Sign a contract with this staff member
    /// </summary>
    /// <param name="startDate">When does the contract start?</param>
    /// <param name="endDate">When does the contract end?</param>
    /// <param name="salary">Salary in Euro</param>
    public void SignContract(CalDate startDate, CalDate endDate, int salary)
    {
        this.Contract = new StaffContract();
        this.Contract.ContractStart = startDate;
        this.Contract.ContractEnd = endDate;
        this.Contract.YearlySalary = salary;
    }

    public bool IsWillingToExtendContract()
    {
        // A failed extension attempt that is still running blocks any further extension.
        if (this.Contract.ContractExtensionFailedDuration > 0)
            return false;

        var c = this.Contract;

        var diff = c.ContractEnd.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime();

        // E.g. 89 days left counts as expiring soon.
        var daysLeft = diff.Days;

        // expires in less than 90 days -> true.
        if (daysLeft < 90)
        {
            // and check age!
            return Age <= 70;
        }
        
        return false;
    }
    
    /// <summary>
    /// Check if staff has skill
    /// </summary>
    /// <param name="skillID"></param>
    /// <returns>True if staff has the given skill. False if they don't</returns>
    public bool HasSkill(StaffSkillIDs.SkillID skillID)
    {
        // Checks the bounds before indexing; an out-of-range ID logs an error and returns false
        // instead of throwing.
        if (StaffSkillArray == null ||
            (int)skillID < 0 ||
            StaffSkillIDs.ToInt(skillID) >= StaffSkillArray.Count)
        {
            Debug.LogError("Error: Can't check if staff member has skill, for employee: " + this.FirstName + " " +
                           this.LastName + " and skill id: " + skillID.ToString() + "!");
            return false;
        }
        
        return StaffSkillArray[StaffSkillIDs.ToInt(skillID)];
    }

    /// <summary>
    /// Check if staff has skill
    /// </summary>
    /// <param name="skillID"> of type StaffSkillIDs.SkillID cast to int. Alternatively use bool HasSkill(StaffSkillIDs.SkillID skillID).</param>
    /// <returns>True if staff has the given skill. False if they don't</returns>
    public bool HasSkill(int skillID) => HasSkill(StaffSkillIDs.IntIDToSkillID(Occupation, skillID));

    /// <summary>
    /// Gets a specific skill of a staff member by their skill id.
    /// </summary>
    /// <param name="skillID"></param>
    public StaffSkillObject GetSkill(StaffSkillIDs.SkillID skillID)
    {
        foreach (var skill in skillList)
        {
            if (skill.SkillID == skillID && HasSkill(skillID))
                return skill;
        }

        return null;
    }

    /// <summary>
    /// Gets a list of all skills a staff member has.
    /// </summary>
    public List<StaffSkillObject> GetSkills()
    {
        List<StaffSkillObject> retList = new List<StaffSkillObject>();

        foreach (var skill in skillList)
        {
            if (HasSkill(skill.SkillID))
                retList.Add(skill);
        }

        return retList;
    }

    public int GetSkillCount()
    {
        // Counts against the design-data skill list, not the list held by this object; a null or
        // empty list gives 0.
        StaffSkillsList skillList = GameDesignData.Staff.GetStaffSkillList(this.Occupation);
        int skillCount = 0;

        if (skillList != null && skillList.SkillList != null && skillList.SkillList.Count > 0)
        {
            foreach (var skill in skillList.SkillList)
            {
                if (this.HasSkill(skill.SkillID)) skillCount++;
            }
        }

        return skillCount;
    }

    /// <summary>
    /// Returns a List of float values for a specific skill
    /// </summary>
    public List<float> GetSkillModifiers(StaffSkillIDs.SkillID skillID, params float[] returnValuesIfStaffDoesntHaveSkill)
    {
        var skill = this.GetSkill(skillID);
        
        if (skill != null)
        {
            var list = new List<float>();
            
            foreach (var bonus in skill.BonusValues)
            {
                list.Add(bonus.value);
            }
            
            return list;
        }

        // With no fallback values the caller gets a single 0, so the result is never empty.
        if (returnValuesIfStaffDoesntHaveSkill.Length > 0)
            return returnValuesIfStaffDoesntHaveSkill.ToList();

        // 0 is returned if no fallback values are given
        return new List<float> { 0 };
    }

    #region SAVE GAME

    #region GET SAVE GAME DATA
    /// <summary>
    /// Needs Contract and NativeCountry to be set, and has no "ID" entry.
    /// </summary>
    public Dictionary<string, object> GetSaveableData()
    {
        return new Dictionary<string, object>
        {
            { "FirstName", this.FirstName },
            { "LastName", this.LastName },
            { "FaceID", this.FaceID },
            { "Occupation", (int)this.Occupation },
            { "Age", this.Age },
            { "CountryID", this.NativeCountry.ID },
            { "Talent", this.Talent },
            { "YearlySalary", this.Contract.YearlySalary },
            { "ContractStart", this.Contract.ContractStart.GetTimeStamp() },
            { "ContractEnd", this.Contract.ContractEnd.GetTimeStamp() },
            { "Skills", this.Skills }
        };
    }
    #endregion

    #region LOAD FROM SAVE GAME DATA
    public void LoadClassData(Dictionary<string, object> loadedData)
    {
        // Make sure that the loaded data's keys contain all saveable data, so the class is definetly loaded correctly!
        if (DBDataHelper.ContainsAllSaveableData(this.GetSaveableData().Keys.ToList(), loadedData.Keys.ToList()))
        {
            this.FirstName = (string)loadedData["FirstName"];
            this.LastName = (string)loadedData["LastName"];
            // The casts need boxed values of the exact type: int for Age, Talent and Skills, long
            // for the timestamps.
            this.FaceID = (int)loadedData["FaceID"];
            this.Occupation = (StaffConfigs.StaffType)loadedData["Occupation"];
            this.Age = (int)loadedData["Age"];
            this.Talent = (int)loadedData["Talent"];
            this.Contract = new StaffContract((int)loadedData["YearlySalary"], (long)loadedData["ContractStart"], (long)loadedData["ContractEnd"]);
            this.Skills = (int)loadedData["Skills"];
            int countryID = ((int)loadedData["CountryID"]);
            CoreData cData = GameManager.Instance.Data;
            // Throws if the country ID is not in the loaded Countries dictionary.
            this.NativeCountry = cData.Countries[countryID];
            // "ID" is not among the checked keys, so a missing ID throws here even after the check
            // passed.
            this.ID = (int)loadedData["ID"];
        }
    }
    #endregion
    #endregion
    
    /// <summary>
    /// STATIC COUNTER WHICH IS GOING TO BE INCREMENTED WHENEVER A NEW STAFF OBJECT IS CREATED. ONLY AFFECTING NEW CREATED STAFF OBJECT!
    /// </summary>
    
    public void incrementStaffUniqueID(){staffUniqueID = staffUniqueID+1;} // locally called by a staff member
    /// <summary>
    /// Sets the static counter for every staff member.
    /// </summary>
    public void setStaffUniqueID(int newStaffUniqueID) { staffUniqueID = newStaffUniqueID; } // globally called by the staff object manager BEFORE the system is up and running
    /// <summary>
    /// Copies the shared counter into this ID; it only moves forward when incrementStaffUniqueID is
    /// called.
    /// </summary>
    public void updateUniqueID() { ID = staffUniqueID; } // locally called by a staff member 
    public int GetCurrentUniqueID() { return staffUniqueID; } // global and non-static
}
