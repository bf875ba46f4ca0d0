/*
 * Swaps the stadium and board backgrounds to the sprites of the given league through
 * overrideSprite, leaving each Image's own sprite as assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacticboardStadiumBackground : MonoBehaviour
{
    public Image StadiumBG, StadiumBoardBG;
    public Sprite FirstLeagueStadium, FirstLeagueBoard, SecondLeagueStadium, SecondLeagueBoard, ThirdLeagueStadium, ThirdLeagueBoard, FourthLeagueStadium, FourthLeagueBoard;

    public void SetBackgrounds(int league){
        if(league == 1){
            StadiumBG.overrideSprite = FirstLeagueStadium;
            StadiumBoardBG.overrideSprite = FirstLeagueBoard;
        }else if (league == 2){
            StadiumBG.overrideSprite = SecondLeagueStadium;
            StadiumBoardBG.overrideSprite = SecondLeagueBoard;
        }else if (league == 3){
            StadiumBG.overrideSprite = ThirdLeagueStadium;
            StadiumBoardBG.overrideSprite = ThirdLeagueBoard;
        }else{
            StadiumBG.overrideSprite = FourthLeagueStadium;
            StadiumBoardBG.overrideSprite = FourthLeagueBoard;
        }
    }
}
