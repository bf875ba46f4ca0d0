/*
 * Supplies staff and manager pictures to the UI. InitializeStaffPictures runs as a coroutine: it
 * builds the default sprite, loads each PNG under the streaming assets KickerPictures folder into
 * a dictionary keyed by the number in its file name, and finally copies the inspector's call and
 * file sprite lists into static fields on Staff. SetStaffSprite, GetStaffPictureCount and the
 * static GetCategorizedSprite depend on that coroutine having finished. Skill icons come from
 * SkillSprites by occupation, and manager portraits switch to a holiday list inside a configured
 * date window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class StaffPictureUtilities : MonoBehaviour
{
    /// <summary>
    /// Face textures keyed by picture number; the size of this dictionary bounds the face IDs that
    /// StaffGeneratorHelper gives to generated staff.
    /// </summary>
    private Dictionary<int, Texture2D> StaffPictures = new Dictionary<int, Texture2D>();
    public Texture2D DefaultTexture;
    private Sprite defaultSprite;

    public enum PICTURE_CATEGORY
    {
        MobileCall,
        PersonalFile
    }

    //Sprites to be used for mobile call / staff file picture match;
    public List<Sprite> callSprites = new List<Sprite>();

    public List<Sprite> fileSprites = new List<Sprite>();


    public IEnumerator InitializeStaffPictures(CoreData data)
    {
        StaffPictures.Clear();
        defaultSprite = Sprite.Create(DefaultTexture, new Rect(0, 0, DefaultTexture.width, DefaultTexture.height), Vector2.zero);

        yield return LoadStaffPictures();
    }

    /// <summary>
    /// Maps an occupation to a slot in the shared call or file sprite lists, so occupations that
    /// share a slot share a picture. Any other type gets a new blank 50x50 texture sprite with an
    /// empty rectangle.
    /// </summary>
    public static Sprite GetCategorizedSprite(Staff staff, PICTURE_CATEGORY pictureCategory)
    {
        Sprite returnSprite;

        int pictureIndex;

        //Finding the index of the current staff
        switch (staff.Occupation)
        {
            case StaffConfigs.StaffType.Doctor:
            case StaffConfigs.StaffType.PhysioTherapist:
                pictureIndex = 0;
                break;
            case StaffConfigs.StaffType.YouthTrainer:
                pictureIndex = 1;
                break;
            case StaffConfigs.StaffType.Psychologist:
                pictureIndex = 3;
                break;
            case StaffConfigs.StaffType.SalesManager:
            case StaffConfigs.StaffType.SalesTeam:
                pictureIndex = 4;
                break;
            case StaffConfigs.StaffType.Chefscout:
            case StaffConfigs.StaffType.Scout:
                pictureIndex = 5;
                break;
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                pictureIndex = 6;
                break;
            case StaffConfigs.StaffType.CoTrainer:
            case StaffConfigs.StaffType.StaminaTrainer:
                pictureIndex = 7;
                break;
            default:
                pictureIndex = -1;
                break;
        }


        //If the index is valid, return the picture from corresponding list; otherwise return empty picture
        if (pictureIndex != -1)
        {
            // Both lists need at least eight entries, because slot 7 is the highest one mapped
            // above.
            returnSprite = pictureCategory == PICTURE_CATEGORY.MobileCall ? 
                           Staff.callSprites[pictureIndex] : Staff.fileSprites[pictureIndex];
        }
        else
        {
            returnSprite = Sprite.Create(new Texture2D(50,50), new Rect(), Vector2.zero);
        }


        return returnSprite;
    }

    /// <summary>
    /// Chooses the icon list by occupation and indexes it with the skill ID's integer value.
    /// Chefscout uses ScoutSkills, and CoTrainer and GoalkeeperTrainer share TrainerSkills. Scout,
    /// StaminaTrainer, PhysioTherapist, SalesTeam and unlisted types fall through to a blank 50x50
    /// sprite.
    /// </summary>
    public Sprite GetSkillSprite(StaffConfigs.StaffType occupation, StaffSkillIDs.SkillID skillID)
    {
        switch (occupation)
        {
            case StaffConfigs.StaffType.Chefscout:
                return SkillSprites.ScoutSkills[StaffSkillIDs.ToInt(skillID)];
            case StaffConfigs.StaffType.CoTrainer:
            case StaffConfigs.StaffType.GoalkeeperTrainer:
                return SkillSprites.TrainerSkills[StaffSkillIDs.ToInt(skillID)];

            case StaffConfigs.StaffType.YouthTrainer:
                return SkillSprites.YouthTrainerSkills[StaffSkillIDs.ToInt(skillID)];

            case StaffConfigs.StaffType.Doctor:
                return SkillSprites.DoctorSkills[StaffSkillIDs.ToInt(skillID)];

            case StaffConfigs.StaffType.Psychologist:
                return SkillSprites.PsychologistSkills[StaffSkillIDs.ToInt(skillID)];

            case StaffConfigs.StaffType.SalesManager:
                return SkillSprites.SalesManagerSkills[StaffSkillIDs.ToInt(skillID)];

            case StaffConfigs.StaffType.SalesTeam:
                break;
            default:
                break;
        }

        return Sprite.Create(new Texture2D(50,50), new Rect(), Vector2.zero);
    }

    /// <summary>
    /// Requests each PNG through a file URL one at a time, yielding until each request completes; a
    /// failed request is logged and skipped.
    /// </summary>
    private IEnumerator LoadStaffPictures()
    {
        string previewDirectoryPath = Application.streamingAssetsPath + "/KickerPictures";

        if (Directory.Exists(previewDirectoryPath))
        {
            var directory = new DirectoryInfo(previewDirectoryPath);
            var file = directory.GetFiles("*.png");

            foreach (var picture in file)
            {
                using (UnityWebRequest webReq = UnityWebRequestTexture.GetTexture("file://" + picture.FullName))
                {
                    yield return webReq.SendWebRequest();

                    if (webReq.result == UnityWebRequest.Result.ConnectionError || webReq.result == UnityWebRequest.Result.ProtocolError)
                    {
                        Debug.Log(webReq.error);
                    }
                    else
                    {
                        Texture2D texture = DownloadHandlerTexture.GetContent(webReq);

                        int staffID = 0;
                        // A file name that is not a number parses to 0. When two files give the
                        // same number, the first one loaded is kept.
                        int.TryParse(Path.GetFileNameWithoutExtension(picture.ToString()), out staffID);
                        
                        if (!StaffPictures.ContainsKey(staffID))
                        {
                            StaffPictures.Add(staffID, texture);
                        }
                    }
                }
            }
        }

        // This runs even when the folder is missing, so the Staff sprite lists are set whether or
        // not any face was loaded.
        LoadCategorizedSprite(this);
    }


    public static void LoadCategorizedSprite(StaffPictureUtilities staffPicUtilities)
    {
        Staff.callSprites = staffPicUtilities.callSprites;
        Staff.fileSprites = staffPicUtilities.fileSprites;
    }

    public void CreateSpriteForStaff(CoreData data)
    {
        foreach (var staff in GameManager.Instance.StaffMgr.GetAllStaffMembers())
        {
            SetStaffSprite(staff);
        }
    }

    /// <summary>
    /// Each call builds a new sprite over the whole texture with the pivot at the corner. A FaceID
    /// with no loaded picture gets the shared default sprite, which exists only after
    /// InitializeStaffPictures has run.
    /// </summary>
    public Sprite SetStaffSprite(Staff staff)
    {
        if (StaffPictures.ContainsKey(staff.FaceID))
        {
            var tex = StaffPictures[staff.FaceID];

            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
        else
        {
            return defaultSprite;
        }
    }

    public int GetStaffPictureCount()
    {
        if (StaffPictures != null)
            return StaffPictures.Count;
        else
            return 0;
    }

    [SerializeField]
    private List<Sprite> ManagerSprites = new List<Sprite>();
    [SerializeField]
    private List<Sprite> ManagerSprites_Holiday = new List<Sprite>();
    public StaffSkillSprites SkillSprites = new StaffSkillSprites();

    /// <summary>
    /// x holds the day and y the month, the order in which GetManagerSpriteList passes them to the
    /// DateTime constructor.
    /// </summary>
    [SerializeField]
    private Vector2Int realLifeXmasStartDate = new Vector2Int(06, 12);      // day (0-31), month (1-12)
    [SerializeField]
    private Vector2Int realLifeXmasEndDate = new Vector2Int(31, 12);
    /// <summary>
    /// An out-of-range ID is logged and clamped to the nearest valid index; ID 7 with five sprites
    /// returns sprite 4.
    /// </summary>
    public Sprite GetManagerSprite(int ID)
    {
        if (ID > GetManagerSpriteList().Count - 1 || ID < 0)
        {
            Debug.LogError("Manager sprite with ID " + ID  + " does not exist! Manager Sprite Count is " + GetManagerSpriteList().Count + "! (returned closest available sprite from list)");
            ID = Mathf.Clamp(ID, 0, GetManagerSpriteList().Count - 1);
        }

        return GetManagerSpriteList()[ID];
    }

    public List<Sprite> GetManagerSpriteList()
    {
        // Compares the device's local time against midnight of each configured day in the current
        // year, and returns the holiday list when the time lies inside that window.
        if(DateTime.Now >= new DateTime(DateTime.Now.Year, realLifeXmasStartDate.y, realLifeXmasStartDate.x) &&
           DateTime.Now <= new DateTime(DateTime.Now.Year, realLifeXmasEndDate.y, realLifeXmasEndDate.x))
        {
            return ManagerSprites_Holiday;
        }

        return ManagerSprites;
    }
}
