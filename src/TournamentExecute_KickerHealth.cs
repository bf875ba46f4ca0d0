/*
 * Lets several simulated matches start from the same kicker values while recording how much each
 * match wore the kickers down. For each match, SaveKickerBeforeMatch snapshots a club's kickers on
 * first sight or otherwise restores the snapshot. The match is then computed, and
 * SaveKickerAfterMatch adds each value's drop to a running total. SetFinalKickerValues then writes
 * the baseline minus the scaled total back to the kickers. State is kept per club in a dictionary
 * keyed by the Club object.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentExecute_KickerHealth
{
    Dictionary<Club, List<KickerInformation>> _kickers = new Dictionary<Club, List<KickerInformation>>();
    [SerializeField] private float _multModifier = 0.5f;

    public TournamentExecute_KickerHealth(float multModifier)
    {
        _multModifier = multModifier;
    }

    /// <summary>
    /// The first call for a club only snapshots, because at that point the kickers still hold the
    /// baseline. Later calls overwrite motivation, freshness, strength and stamina with the
    /// snapshot.
    /// </summary>
    public void SaveKickerBeforeMatch(Club club)
    {
        if (!_kickers.ContainsKey(club))
        {
            var kickerInfos = new List<KickerInformation>();
            foreach (var kicker in club.Kickers)
            {
                var info = new KickerInformation(kicker, _multModifier);
                kickerInfos.Add(new KickerInformation(kicker, _multModifier));
            }
            _kickers.Add(club, kickerInfos);
        }
        else
        {
            CheckKeyAndTriggerFunction(club, SetKickersDefaultValue);
        }
    }

    public void SaveKickerAfterMatch(Club club)
    {
        CheckKeyAndTriggerFunction(club, SaveKickerAfterMatchValue);
    }

    public void SetFinalKickerValues(Club club)
    {
        CheckKeyAndTriggerFunction(club, SetFinalKickerValuesValue);
    }

    /// <summary>
    /// Kickers are matched to snapshot entries by reference. A kicker without an entry is skipped
    /// with a warning, and an unknown club is ignored without one.
    /// </summary>
    private void CheckKeyAndTriggerFunction(Club club, Action<Kicker, KickerInformation> action)
    {
        if (_kickers.ContainsKey(club))
        {
            List<KickerInformation> info = _kickers[club];
            foreach (var kicker in club.Kickers)
            {
                var information = info.Find(x => x.Kicker == kicker);
                if (information != null)
                {
                    action(kicker, information);
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Something goes wrong here - cant find kicker");
                }
            }
        }
    }

    private void SetKickersDefaultValue(Kicker kicker, KickerInformation information)
    {
        kicker.Motivation = information.BasicMoral;
        kicker.Freshness = information.BasicFreshness;
        kicker.Strength = information.BasicStrength;
        kicker.Stamina = information.BasicStamina;
    }

    private void SaveKickerAfterMatchValue(Kicker kicker, KickerInformation information)
    {
        information.SaveTmpInformation(kicker);
    }

    private void SetFinalKickerValuesValue(Kicker kicker, KickerInformation information)
    {
        kicker.Motivation = information.GetFinalMoral();
        kicker.Freshness = information.GetFinalFreshness();
        kicker.Strength = information.GetFinalStrength();
        kicker.Stamina = information.GetFinalStamina();
    }

    [Serializable]
    public class KickerInformation
    {
        public int BasicMoral;
        public int BasicStamina;
        public int BasicStrength;
        public int BasicFreshness;

        public int TmpMoral;
        public int TmpStamina;
        public int TmpStrength;
        public int TmpFreshness;

        private Kicker _kicker;

        public Kicker Kicker { get => _kicker;}

        /// <summary>
        /// Example with modifier 0.5: BasicMoral 80 and TmpMoral 30 give 80 - 15 = 65. The product
        /// is truncated toward zero, so a TmpMoral of 5 removes only 2.
        /// </summary>
        public int GetFinalMoral()
        {
            return BasicMoral - (int)(TmpMoral * _multModifier);
        }
        public int GetFinalStamina()
        {
            return BasicStamina - (int)(TmpStamina * _multModifier);
        }
        public int GetFinalStrength()
        {
            return BasicStrength - (int)(TmpStrength * _multModifier);
        }
        public int GetFinalFreshness()
        {
            return BasicFreshness - (int)(TmpFreshness * _multModifier);
        }


        private float _multModifier = 0.5f;

        public KickerInformation(Kicker kicker, float multModifier)
        {
            _multModifier = multModifier;
            _kicker = kicker;
            BasicMoral = kicker.Motivation;
            BasicStamina = kicker.Stamina;
            BasicStrength = kicker.Strength;
            BasicFreshness = kicker.Freshness;

            TmpMoral = 0;
            TmpStamina = 0;
            TmpFreshness = 0;
            TmpStrength = 0;
        }
        /// <summary>
        /// Adds the drop since the baseline, not since the previous match; each match starts from
        /// the restored baseline, so drops of 10 and 20 in two matches sum to 30. A value above the
        /// baseline adds a negative amount and raises the final value.
        /// </summary>
        public void SaveTmpInformation(Kicker kicker)
        {
            TmpMoral += (BasicMoral - kicker.Motivation);
            TmpStamina += (BasicStamina - kicker.Stamina);
            TmpStrength += (BasicStrength - kicker.Strength);
            TmpFreshness += (BasicFreshness - kicker.Freshness);
        }
    }
}
