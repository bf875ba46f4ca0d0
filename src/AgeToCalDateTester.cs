/*
 * Samples 3000 birthdays for age 18 against a season start of 2018-06-01 and logs how they fall
 * against that date, as a quick check of how KickerGeneratorHelper.AgeToCalDate spreads its
 * results. Start builds the samples and passes them to Testing, which does the counting and
 * logging; Update does nothing.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AgeToCalDateTester : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        var seasonStart = new CalDate(2018, 6, 1, EventDefinitions.Season.None);
        var birthdays = new List<CalDate>();
        for (int i = 0; i < 3000; i++)
        {
            birthdays.Add(KickerGeneratorHelper.AgeToCalDate(18, seasonStart));
        }

        this.Testing(birthdays, 18, seasonStart);




    }

    private void Testing(List<CalDate> target, int age, CalDate SeasonStart)
    {
        int tooOlCounter=0;
        int okCounter=0;
        foreach (var birthday in target)
        {
            // Each GetTimeStamp value is read as DateTime ticks. Adding age years to a birthday
            // and landing after the season start counts into tooOlCounter. For example, 2000-07-01
            // plus 18 years is 2018-07-01, which is later than 2018-06-01.
            var bday = new DateTime(birthday.GetTimeStamp());
            var seasstart = new DateTime(SeasonStart.GetTimeStamp());
            if (bday.AddYears(age) > seasstart)
            {

                tooOlCounter = tooOlCounter +1;
            }
            else
            {
                okCounter = okCounter +1;
            }

        }
        Debug.Log("TOO OLD: " + tooOlCounter + "  OK: " + okCounter);
    }



    // Update is called once per frame
    void Update()
    {
        
    }
}
