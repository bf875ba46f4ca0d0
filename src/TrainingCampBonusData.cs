/*
 * Groups the lookup tables and curves used for training camp bonuses; each getter returns the
 * serialized object itself. Container finds an exact key match, while AgeContainer finds the entry
 * with the highest key at or below the input. Both return 1 when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "TrainingCampBonusData", menuName = "Anstoss/TrainingsCamp/New BonusData")]
public class TrainingCampBonusData : ScriptableObject
{
    [SerializeField]
    [Header("Value is percent. Range: 0-1")]
    Container _levelPossibilityLookup;
    [SerializeField]
    [Space(8)]
    Container _baseValuesLookup;
    [SerializeField]
    [Space(8)]
    AgeContainer _ageLookup;
    [SerializeField]
    [Space(8)]
    Container _talentLookup;
    [SerializeField]
    [Space(8)]
    Container _daysLookup;
    [SerializeField]
    [Space(12)]
    AnimationCurve _motivationCurve;
    [SerializeField]
    [Space(8)]
    AnimationCurve _upperLimitCurve;

    public Container GetLevelPossibilityLookup()
    {
        return _levelPossibilityLookup;
    }
    public Container GetBaseValuesLookup()
    {
        return _baseValuesLookup;
    }
    public AgeContainer GetAgeLookup()
    {
        return _ageLookup;
    }
    public Container GetTalentLookup()
    {
        return _talentLookup;
    }
    public Container GetDaysLookup()
    {
        return _daysLookup;
    }
    public AnimationCurve GetMotivationCurve()
    {
        return _motivationCurve;
    }
    public AnimationCurve GetUpperLimitCurve()
    {
        return _upperLimitCurve;
    }

    [System.Serializable]
    public class Container
    {
        [SerializeField]
        protected List<IntFloatValue> _list;
        
        /// <summary>
        /// Find returns the first entry with an equal key, so duplicate keys after the first are
        /// ignored; a missing key yields 1.
        /// </summary>
        public virtual float GetValueFromLookupTable(int key)
        {
            //default will loop over the list
            var value = _list.Find(x => x.Key == key);
            if (value != null)
                return value.Value;
            return 1;
        }
    }

    [System.Serializable]
    public class AgeContainer : Container
    {
        /// <summary>
        /// Sorts and reassigns _list on every call, then scans down from the highest key. With keys
        /// 18, 24 and 30, input 26 returns the value for 24, and input 17 returns 1.
        /// </summary>
        public override float GetValueFromLookupTable(int key)
        {
            //lowest first
            _list = _list.OrderBy(x => x.Key).ToList();

            //inverse loop over list until a match is found
            for (var i = _list.Count - 1; i >= 0; i--)
            {
                if (key >= _list[i].Key)
                    return _list[i].Value;
            }
            return 1;
        }
    }

    /// <summary>
    /// One key and value pair, set in the inspector and read-only from code.
    /// </summary>
    [System.Serializable]
    public class IntFloatValue
    {
        [SerializeField]
        int _key;
        public int Key
        {
            get
            {
                return _key;
            }
        }

        [SerializeField]
        float _value;
        public float Value
        {
            get
            {
                return _value;
            }
        }
    }
}
