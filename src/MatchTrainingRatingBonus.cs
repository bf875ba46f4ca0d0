/*
 * Maps whole-number match ratings 1 to 6 onto bonuses set in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new MatchTraining Rating Bonus", menuName = "Anstoss/Training/MatchTrainingRatingBonus")]
public class MatchTrainingRatingBonus : ScriptableObject
{
    public float RatingOneBonus;
    public float RatingTwoBonus;
    public float RatingThreeBonus;
    public float RatingFourBonus;
    public float RatingFiveBonus;
    public float RatingSixBonus;

    /// <summary>
    /// The switch compares the float exactly: 3f returns RatingThreeBonus, while 2.5f or 7f fall
    /// through to 0.
    /// </summary>
    public float GetRatingBonus(float rating)
    {
        switch (rating)
        {
            case 1:
                return RatingOneBonus;
            case 2:
                return RatingTwoBonus;
            case 3:
                return RatingThreeBonus;
            case 4:
                return RatingFourBonus;
            case 5:
                return RatingFiveBonus;
            case 6:
                return RatingSixBonus;
        }

        return 0.0f;
    }

}
