/*
 * Routes setup and display calls to one of two statistics canvases, chosen by
 * ActionCalculationToTest. InitiateUI activates and prepares the selected canvas,
 * UICallSetterMethods makes it write its panels, and ResetAmounts clears and hides the goals
 * canvas.
 */
using System;
using UnityEngine;

[Serializable]
public class ProbabilityCanvasAccessor
{
    public enum TestingEnum
    {
        Goals,
        Fouls
    };

    public FoulsCardsInjuriesCanvasScript FoulsCardsAndInjuriesCanvas;
    public GoalsChancesCanvasScript GoalsChancesCanvas;
    public ProbabilityCanvasAccessor.TestingEnum ActionCalculationToTest;

    public void InitiateUI()
    {
        switch (ActionCalculationToTest)
        {
            case TestingEnum.Goals:
                GoalsChancesCanvas.gameObject.SetActive(true);
                GoalsChancesCanvas.InitiateUI();
                break;
            case TestingEnum.Fouls:
                FoulsCardsAndInjuriesCanvas.gameObject.SetActive(true);
                FoulsCardsAndInjuriesCanvas.InitiateUI();
                break;
            // Reached only when the field holds a value outside the two named members, such as one
            // cast from an int.
            default:
                throw new Exception(ActionCalculationToTest.ToString() + " is not a viable Option");
        }
    }

    public void UICallSetterMethods()
    {
        switch (ActionCalculationToTest)
        {
            case TestingEnum.Goals:
                GoalsChancesCanvas.UICallSetterMethods();
                break;
            case TestingEnum.Fouls:
                FoulsCardsAndInjuriesCanvas.CallSetterFunctions();
                break;
            default:
                throw new Exception(ActionCalculationToTest.ToString() + " is not a viable Option");
        }
    }

    public void ResetAmounts()
    {
        // Acts on the goals canvas whatever ActionCalculationToTest holds; the fouls canvas is
        // neither reset nor hidden here.
        GoalsChancesCanvas.ResetAmounts();
        GoalsChancesCanvas.gameObject.SetActive(false);
    }
}
