using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public abstract class KickerSkills
{
    // Attributes
    protected int _kickerID;
    protected SkillType _kickerSkillType;
    /// <summary>
    /// The value encodes the state: exactly 1 is a merit, any negative value is a flaw, and a value
    /// from 0 up to below 1 is training progress.
    /// </summary>
    protected Dictionary<int, float> _kickerTrainingProgress;
    protected int _skillIDMinIndex;
    protected int _skillIDMaxIndex;
    protected int _curSkillToTrain;
    
    protected KickerAttributesConfig _config;
    protected List<KickerSkillObject> _skillList;

    public enum SkillType{
        Goalkeeper,
        Field
    }
    #region Constructor
    // CTOR
    protected KickerSkills(int id, SkillType type)
    {
        _kickerID = id;
        _kickerSkillType = type;
        _curSkillToTrain = -1;
        _config = GameDesignData.KickerAttributes.Config;
        _skillList = _config.SkillList.SkillList;  // Collection of all possible skills
    }
    #endregion
    
    
    #region Merits and Flaws

    /// <summary>
    /// Set skill by using the unique skill id
    /// </summary>
    public void SetSkillToTrain(int skillID)
    {
        if (_kickerTrainingProgress != null && _kickerTrainingProgress.ContainsKey(skillID))
        {
            _curSkillToTrain = skillID;
        }
        else
        {
            // -1 is accepted even when it is not a key, and clears the skill to train. Any other
            // unknown ID leaves the current choice unchanged.
            if (skillID == -1)
            {
                _curSkillToTrain = -1;
            }
            else
            {
                Debug.Log("Error: Can't set skill to train for skill with id: " + skillID + "!");
            }
        }
    }

    public int GetSkillToTrainID()
    {
        if (_curSkillToTrain != -1)
        {
            return _curSkillToTrain;
        }
        else
        {
            return -1;
        }
    }
    public KickerSkillObject GetSkillToTrain()
    {
        if (_curSkillToTrain != -1)
        {
            // The skill ID is used as the index into _skillList, so list positions must equal
            // skill IDs.
            return _skillList[_curSkillToTrain];
        }
        else
        {
            return null;
        }
    }
    public KickerSkillObject GetSkill(int skillID)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.ContainsKey(skillID))
            {
                return _skillList[skillID];
            }
        }
        Debug.LogError("Error: Can't get skill with id: " + skillID + "!");
        return null;
    }
    
    public List<int> GetAllMerits()
    {
        List<int> merits = new List<int>();
        if (_kickerTrainingProgress != null)
        {
            foreach (KeyValuePair<int, float> trainingMeritItem in _kickerTrainingProgress)
            {
                // Exact equality with 1 is the merit marker. Progress that only approaches 1 does
                // not count.
                if (trainingMeritItem.Value == 1)
                {
                    merits.Add(_skillList[trainingMeritItem.Key].skillID);
                }
            }
        }
        else
        {
            Debug.LogError("Error: Can't get skill list! List is empty!");
            // Returns null rather than an empty list when there is no progress dictionary.
            return null;
        }
        return merits;
    }
    public List<int> GetAllFlaws()
    {
        List<int> flaws = new List<int>();
        if (_kickerTrainingProgress != null)
        {
            foreach (KeyValuePair<int, float> trainingFlawItem in _kickerTrainingProgress)
            {
                if (trainingFlawItem.Value < 0)
                {
                    flaws.Add(_skillList[trainingFlawItem.Key].skillID);
                }
            }
        }
        else
        {
            Debug.LogError("Error: Can't get skill list! List is empty!");
            return null;
        }
        return flaws;
    }
    
    public List<KickerSkillObject> GetAllSkills()
        {
            return _skillList;
        }

    #endregion
    
    
    #region Training Progress
    /// <summary>
    /// Get current progress of training of a specific skill. Return 0 if not found. 
    /// </summary>
    /// <param name="skillID">Skill ID</param>
    /// <returns>Skill Training Progress</returns>
    public float GetSkillTrainingProgress(int skillID)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.TryGetValue(skillID, out float value))
            {
                return value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Set skill to a random training process. Merit or flaws cannot be changed.
    /// </summary>
    public void RandomizeAllTrainingProgress()
    {
        // Both bounds are inclusive. Every ID in the range must be a key, otherwise the indexer
        // throws.
        for (int i = _skillIDMinIndex; i <= _skillIDMaxIndex; i++)
        {
            var progress = _kickerTrainingProgress[i];
            // Merits (1) and flaws (negative values) are skipped. Only in-progress skills are
            // re-rolled.
            if (progress >= 0 && progress < 1)
            {
                _kickerTrainingProgress[i] = UnityEngine.Random.Range(0.01f, 0.1f);  // Start randomized training progress
            }
        }
    }
    
    /// <summary>
    /// Set training progress of a specific skill. Skill must be a value between -1 and 1.
    /// </summary>
    public void SetSkillTrainingProgress(int skillID, float value)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.ContainsKey(skillID))
            {
                _kickerTrainingProgress[skillID] = value;
            }
        }
    }

    public void SetSkillTrainingProgress(Dictionary<int, float> trainingProgress)
    {
        if (_kickerTrainingProgress != null && trainingProgress != null)
        {
            foreach (KeyValuePair<int, float> entry in trainingProgress)
            {
                // The indexer adds keys that are not yet present, unlike the single-skill
                // overload, which ignores unknown IDs.
                _kickerTrainingProgress[entry.Key] = entry.Value;  
            }
        }
    }

    /// <summary>
    /// Set skill to a flaw. If skill has merit already, it will not set
    /// </summary>
    public bool SetFlawIfNotMerit(int skillId)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.TryGetValue(skillId, out float value))
            {
                // Any non-merit value, including existing training progress, is overwritten by a
                // flaw.
                if (value != 1)
                {
                    // Remove Training. Will be generated new in KickerAttributes.
                    _kickerTrainingProgress[skillId] = UnityEngine.Random.Range(-1.0f, -0.01f);
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Set skill to a flaw. Don't use this if ypu're not sure if the skill could have merit. Use SetFlawIfNotMerit(skillID) instead.
    /// </summary>
    public void SetFlaw(int skillID)
    {
        if (_kickerTrainingProgress != null && _kickerTrainingProgress.ContainsKey(skillID))
        {
            // Remove Training. Will be generated new in KickerAttributes.
            _kickerTrainingProgress[skillID] = UnityEngine.Random.Range(-1.0f, -0.01f);
        }
        else
        {
            Debug.LogError("Training Progress dictionary is empty!");
        }
    }
    
    /// <summary>
    /// Set skill to merit. If skill has flaw already, it will not set
    /// </summary>
    public bool SetMeritIfNotFlaw(int skillId)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.TryGetValue(skillId, out float value))
            {
                // Existing training progress is overwritten by the merit. Only flaws block it.
                if (value >= 0)
                {
                    _kickerTrainingProgress[skillId] = 1;
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Set skill to merit. Don't use this if you're not sure if the skill could have flaw. Use SetMeritIfNotFlaw(skillID) instead
    /// </summary>
    public void SetMerit(int skillID)
    {
        if (_kickerTrainingProgress != null && _kickerTrainingProgress.ContainsKey(skillID))
        {
            _kickerTrainingProgress[skillID] = 1;
        }
        else
        {
            Debug.LogError("Training Progress dictionary is empty!");
        }
    }

    /// <summary>
    /// Check if kicker has specific skill as flaw
    /// </summary>
    public bool HasFlaw(int skillID)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.ContainsKey(skillID))
            {
                if (_kickerTrainingProgress[skillID] < 0)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Check if kicker has specific skill as merit
    /// </summary>
    public bool HasMerit(int skillID)
    {
        if (_kickerTrainingProgress != null)
        {
            if (_kickerTrainingProgress.TryGetValue(skillID, out float value))
            {
                if (value == 1)
                {
                    return true;    // Has merit
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Remove flaw and set skill training progress back to 0.
    /// </summary>
    public void RemoveFlaw(int skillID)
    {
        // There is no null or key check here. A missing key is added with 0.
        _kickerTrainingProgress[skillID] = 0;
    }
    #endregion
}
