/*
 * Animates a manager's experience bar and level label whenever the progression system reports an
 * experience change. Start subscribes UpdateValues to that event and OnDestroy unsubscribes it.
 * Each call on an active bar stops any running animation and starts XPFillUpdate, whose handle is
 * kept in Animation. That coroutine walks from the level before the gain to the level after it,
 * runs XPAnimation once per level slice and fires the level-up animation when a slice reaches the
 * top. Update drives a separate eased fill toward currentfill only while UpdateState is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class xpfill : MonoBehaviour
{

    public Image xpbar;
    public float maxXP, currentXP, percentage;
    float lerpTime = 0.5f;
    /// <summary>
    /// Time scale for XPFillUpdate: each level segment lasts baseDuration divided by the number of
    /// levels gained, or all of it when no level is gained.
    /// </summary>
    float baseDuration = 1.0f;
    public TextMeshProUGUI ManagerLevel;
    public Animator LevelUpAnimator;
    float BaseLevelUpAnimationSpeed = 1f;

    private float currentLerpTime;
    private float startfill = 0f, endfill = 0.88f, currentfill;
    private bool UpdateState;

    Coroutine Animation;

    private void Start()
    {
        startfill = 0f;
        endfill = 0.88f;

        // percentage is currentXP as a share of maxXP in percent, and currentfill scales it to
        // endfill; for example maxXP 200 and currentXP 50 give 25 and 0.22.
        percentage = (100f / (maxXP / currentXP)); //gets progress
        currentfill = (endfill / 100f) * percentage; //sends progress to the fill loader

        // The method group compares equal to the one added earlier, so a repeated Start call
        // replaces its listener instead of adding one more.
        GameManager.Instance.ProgressionSys.OnExperienceChanged.RemoveListener(UpdateValues);
        GameManager.Instance.ProgressionSys.OnExperienceChanged.AddListener(UpdateValues);

        xpbar.fillAmount = 0;

        UpdateValues();
    }

    private void OnDestroy()
    {
        GameManager.Instance.ProgressionSys.OnExperienceChanged.RemoveListener(UpdateValues);
    }

    private void Update()
    {


        if (UpdateState == true)
        {
            //lerp from curremt fill percentage to new one
            if (currentfill == 0)
            {
                percentage = (100f / (maxXP / currentXP)); //gets progress
                currentfill = (endfill / 100f) * percentage; //sends progress to the fill loader
            }

            // The dev reset key restarts the eased fill: the timer goes back to zero, and the zero
            // check above recomputes currentfill on the next frame.
            if (DevKeyBoardChecks.XpResetKey())
            {
                currentLerpTime = 0;
                currentfill = 0;


            }

            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }
            float lerpValue = currentLerpTime / lerpTime;



            // Smootherstep 6t^5 - 15t^4 + 10t^3 eases both ends with zero slope; t = 0.25 gives
            // about 0.10 and t = 0.5 gives 0.5.
            lerpValue = lerpValue * lerpValue * lerpValue * (lerpValue * ((6f * lerpValue) - 15f) + 10f);

            xpbar.fillAmount = Mathf.Lerp(startfill, currentfill, lerpValue);
        }
    }

    private float GetXPFillAmountForLevel(int level)
    {
        Tuple<int, int> minMaxXP = GameDesignData.ProgressionConfigurations.GetMinMaxXPForLevel(level);
        // Fraction of the current level already earned; a level spanning 100 to 300 XP with 150 XP
        // gives 0.25. The float cast keeps the division from truncating to zero.
        return ((GameManager.Instance.GetCoachOfCurrentUser().Experience - minMaxXP.Item1) / (float)(minMaxXP.Item2 - minMaxXP.Item1));

    }

    private IEnumerator XPFillUpdate()
    {
        int totalExperience = GameManager.Instance.ProgressionSys.CoachToAccumulatedExperience(GameManager.Instance.GetCoachOfCurrentUser());
        int endExperience = GameManager.Instance.GetCoachOfCurrentUser().Experience;
        int startExperience = endExperience - totalExperience;


        Tuple<int, int> startData = GameDesignData.ProgressionConfigurations.CalculateLevelFromXP(startExperience);
        Tuple<int, int> endData = GameDesignData.ProgressionConfigurations.CalculateLevelFromXP(endExperience);
        int levelDifference = endData.Item1 - startData.Item1;

        // When the end level is below the start level, the label and bar jump straight to the
        // current level. The while loop below then does not run because levelCount starts at 0.
        if (levelDifference < 0)
        {
            ManagerLevel.text = "" + GameManager.Instance.GetCoachOfCurrentUser().Level;
            xpbar.fillAmount = GetXPFillAmountForLevel(GameManager.Instance.GetCoachOfCurrentUser().Level);
            if (Animation != null)
            {
                StopCoroutine(Animation);
            }
        }
        int calculatedLevel = 0;
        Tuple<int, int> minMaxExperience = null;
        int modifiedStartEXP = 0;
        int modifiedEndEXP = 0;
        Tuple<float, float> startAndEndPoints = new Tuple<float, float>(0f, 0f);
        int levelCount = 0;
        // With two levels gained, each segment lasts 0.5 s; the loop runs levelDifference + 1
        // segments, so three segments take 1.5 s.
        float levelDuration = levelDifference == 0 ? baseDuration : (baseDuration / levelDifference);


        ManagerLevel.text = "" + startData.Item1;
        RuntimeAnimatorController runtime = LevelUpAnimator.runtimeAnimatorController;
        for (int i = 0; i < runtime.animationClips.Length; i++)
        {
            if (runtime.animationClips[i].name == "Manager_LevelUp_01")
            {
                BaseLevelUpAnimationSpeed = runtime.animationClips[i].length;
            }
        }
        // Speed is the levels gained times the length of the clip named Manager_LevelUp_01, or the
        // clip length alone when no level is gained.
        float speed = levelDifference == 0 ? 1f * BaseLevelUpAnimationSpeed : levelDifference * BaseLevelUpAnimationSpeed;
        LevelUpAnimator.SetFloat("LevelUpSpeed", speed);
        // Each pass clamps the experience to one level's range, turns it into bar fractions and
        // animates it. With level 1 spanning 0 to 100, level 2 spanning 100 to 250 and a gain from
        // 60 to 130, the first pass animates 0.6 to 1 with Smoothstart and fires LevelUp. The
        // second pass animates 0 to 0.2 with Smoothend.
        while (levelCount <= levelDifference)
        {
            calculatedLevel = startData.Item1 + levelCount;
            minMaxExperience = GameDesignData.ProgressionConfigurations.GetMinMaxXPForLevel(calculatedLevel);
            modifiedStartEXP = startExperience > minMaxExperience.Item1 ? startExperience : minMaxExperience.Item1;
            modifiedEndEXP = endExperience > minMaxExperience.Item2 ? minMaxExperience.Item2 : endExperience;

            InterpolationType type = GetInterpolation(modifiedStartEXP, startExperience, modifiedEndEXP, endExperience);
            startAndEndPoints = GetStartAndEndPoints(minMaxExperience.Item1, minMaxExperience.Item2, modifiedStartEXP, modifiedEndEXP);




            yield return XPAnimation(levelDuration, startAndEndPoints.Item1, startAndEndPoints.Item2, type);
            ManagerLevel.text = "" + GameDesignData.ProgressionConfigurations.CalculateLevelFromXP(modifiedEndEXP).Item1;
            levelCount++;
            // A segment ending at exactly 1 filled its level to the top, so the level-up animation
            // is triggered.
            if (startAndEndPoints.Item2 == 1)
            {
                LevelUpAnimator.SetTrigger("LevelUp");
            }
        }

        ManagerLevel.text = "" + GameManager.Instance.GetCoachOfCurrentUser().Level;
        Animation = null;
    }

    private enum InterpolationType
    {
        Smoothstart,
        Lerp,
        Smoothend,
        Smoothlerp,
    }

    private InterpolationType GetInterpolation(int modifiedStartEXP, int startExperience, int modifiedEndEXP, int endExperience)
    {
        // Easing follows where the segment sits in the whole gain. The first segment eases in and
        // the last eases out, a single segment covering the whole gain eases both ways, and middle
        // levels run linearly.
        InterpolationType type = InterpolationType.Lerp;
        if (modifiedStartEXP == startExperience && modifiedEndEXP == endExperience)
        {
            type = InterpolationType.Smoothlerp;
        }
        else if (modifiedStartEXP == startExperience)
        {
            type = InterpolationType.Smoothstart;
        }
        else if (modifiedEndEXP == endExperience)
        {
            type = InterpolationType.Smoothend;
        }

        return type;
    }

    private Tuple<float, float> GetStartAndEndPoints(int levelMinEXP, int levelMaxEXP, int startEXP, int endEXP)
    {
        int localStart = startEXP - levelMinEXP;
        int localEnd = endEXP - levelMinEXP;
        int range = levelMaxEXP - levelMinEXP;
        return new Tuple<float, float>((float)localStart / range, (float)localEnd / range);
    }


    private IEnumerator XPAnimation(float duration, float startPoint = 0f, float endPoint = 1f, InterpolationType type = InterpolationType.Lerp)
    {
        float passedTime = 0f;
        float fillAmount = 0f;
        float lerp = 0f;
        // Mathf.Lerp and SmoothStep clamp their parameter and the eased cases use Clamp01, so the
        // last frame lands exactly on endPoint even when passedTime overshoots duration.
        while (passedTime < duration)
        {
            passedTime += Time.deltaTime;
            lerp = passedTime / duration;
            switch (type)
            {
                case InterpolationType.Lerp:
                    fillAmount = Mathf.Lerp(startPoint, endPoint, lerp);
                    break;

                case InterpolationType.Smoothstart:
                    lerp = 1 - Mathf.Cos(Mathf.Clamp01(lerp) * Mathf.PI * 0.5f);
                    fillAmount = Mathf.Lerp(startPoint, endPoint, lerp);
                    break;

                case InterpolationType.Smoothend:
                    lerp = Mathf.Sin(Mathf.Clamp01(lerp) * Mathf.PI * 0.5f);
                    fillAmount = Mathf.Lerp(startPoint, endPoint, lerp);
                    break;

                case InterpolationType.Smoothlerp:
                    fillAmount = Mathf.SmoothStep(startPoint, endPoint, lerp);
                    break;
            }
            xpbar.fillAmount = fillAmount;
            yield return null;
        }
    }

    private void UpdateValues()
    {
        if (!xpbar.IsActive()) return;

        currentXP = GameManager.Instance.GetCoachOfCurrentUser().Experience;

        // A running animation is stopped and the bar snapped to the current level's fraction
        // before a new animation starts from the beginning of the gain.
        if (Animation != null)
        {
            StopCoroutine(Animation);
            ManagerLevel.text = "" + GameManager.Instance.GetCoachOfCurrentUser().ToString();
            xpbar.fillAmount = (GetXPFillAmountForLevel(GameManager.Instance.GetCoachOfCurrentUser().Level));
        }
        Animation = StartCoroutine(XPFillUpdate());
    }
}
