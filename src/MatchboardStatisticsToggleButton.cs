/*
 * Toggles between player and team statistics. The button's sprite shows the current mode; each
 * click flips the sprite and then tells the statistics GUI to toggle. Init sets the starting
 * sprite to match the GUI's starting mode, because the mode and the sprite are tracked separately.
 */
using UnityEngine;



   using UnityEngine.UI;

public class MatchboardStatisticsToggleButton : MonoBehaviour
{
    public Button MyButton;
    public Sprite PlayerImage;
    public Sprite TeamImage;

    private MatchboardStatisticsGUI StatisticsGUI;

    private void OnValidate()
    {
        if (MyButton == null)
        { MyButton = GetComponent<UnityEngine.UI.Button>(); };

    }


    public void Init(MatchboardStatisticsGUI statisticsGUI, bool startWithTeamImage)
    {
        MyButton.image.sprite = startWithTeamImage ? TeamImage : PlayerImage; 
        // Removing listeners first keeps a repeated Init from adding a second toggle handler.
        StatisticsGUI = statisticsGUI;        MyButton.onClick.RemoveAllListeners();
        MyButton.onClick.AddListener(() => { ButtonPressed(); });
        
    }

    public void ButtonPressed()
    {
        // Compared by sprite reference. Any sprite other than PlayerImage, including TeamImage,
        // flips to PlayerImage.
        if (MyButton.image.sprite == PlayerImage)
        {
            MyButton.image.sprite = TeamImage;
        }
        else
        {
            MyButton.image.sprite = PlayerImage;
        }

        StatisticsGUI.ToggleButtonPressed();

    }
}
