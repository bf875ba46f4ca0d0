/*
 * Binds a slider to the week-routine speed: a move sets the turn processor's speed and stores the
 * int value in user settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeekRoutineSliderFunction : MonoBehaviour {

    private Slider sld;

    private UserSettings settings;

    private void Start() {
        sld = GetComponent<Slider>();
        sld.onValueChanged.AddListener(delegate (float x) {
            OnValueChangeSlider();
        });

        settings = GameManager.Instance.GetCurrentUser().userSettings;
    }

    private void Update() {
        // Runs every frame, so a changed setting moves the slider and fires its listener.
        sld.value = settings.WeekroutineSpeed;
    }

    public void OnValueChangeSlider() {
        SMUtils.Select<TurnProcessor>().Owner.SetWeekRoutineSpeed((int)sld.value);
        settings.WeekroutineSpeed = (int)sld.value;
    }
}
