/*
 * Collects the buttons of the active map view, checking scouting markers, camp countries and
 * transfer countries in that order, and adds to each a click listener that passes the button to
 * ZoomInOrZoomOutOnButtonClick. OnDisable removes those listeners using a parallel list of
 * delegates. Update records the camera position every frame; when a focused button is set, no
 * coroutine is running and the camera has moved since the previous frame, it stores the new
 * position as the return point and clears the focus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

class WorldMapCameraZoomOnClick : MonoBehaviour
{
    [SerializeField] private Camera _mapCamera;

    [SerializeField] private WorldMapScoutingMarker _worldMapScoutingMarker;
    [SerializeField] private GameObject _scoutingCanvas;

    [SerializeField] private WorldMapCountryReference _campWorldMapCountryReference;
    [SerializeField] private WorldMapCountryReference _transferWorldMapCountryReference;

    private List<Button> _buttons = new List<Button>();
    /// <summary>
    /// Entry i is the exact delegate added to _buttons[i]; RemoveListener needs that same instance.
    /// </summary>
    private List<UnityEngine.Events.UnityAction> _callbackActions = new List<UnityEngine.Events.UnityAction>();

    //Buttons
    private Button _focusedButton;

    /// <summary>
    /// Starts as the camera position at Start and is overwritten by Update.
    /// </summary>
    private Vector3 _positionBeforeLastZoomIn;
    private Vector3 _previousUpdateCameraPosition;

    private Coroutine<int> _coroutine;

    void Start()
    {
        _positionBeforeLastZoomIn = _mapCamera.transform.position;
        RefreshButtonsForActiveView();

        foreach (Button button in _buttons)
        {
            // foreach gives each pass its own button variable, so each closure captures a
            // different button.
            UnityEngine.Events.UnityAction action = delegate { ZoomInOrZoomOutOnButtonClick(button); };
            button.onClick.AddListener(action);
            _callbackActions.Add(action);

        }
    }


    void OnDisable()
    {
        // Listeners are added only in Start, which runs once, so after these lists are cleared,
        // re-enabling the component does not attach them again.
        for (int i = 0; i < _buttons.Count; ++i)
        {
            _buttons[i].onClick.RemoveListener(_callbackActions[i]);
        }
        _buttons.Clear();
        _callbackActions.Clear();
    }

    //Input Checks
    public void ZoomInOrZoomOutOnButtonClick(Button clickedButton)
    {
    }

    private void Update()
    {
        // The first test uses Unity's bool conversion, which is false for a null or destroyed
        // button.
        if (_focusedButton && !_coroutine.Running && _mapCamera.transform.position != _previousUpdateCameraPosition)
        {
            _positionBeforeLastZoomIn = _mapCamera.transform.position;
            _focusedButton = null;
        }
        // Saved every frame so that the next frame can detect camera movement.
        _previousUpdateCameraPosition = _mapCamera.transform.position;
    }

    void RefreshButtonsForActiveView()
    {
        _buttons.Clear();
        // The scouting view is tested with activeSelf on its GameObject, and the country views
        // with isActiveAndEnabled; the first match wins, and the list stays empty if none matches.
        if (_scoutingCanvas.activeSelf)
        {
            foreach (LocationMarker locationMarker in _worldMapScoutingMarker.GetMarkerList())
            {
                _buttons.Add(locationMarker.BtnRegion);
            }
        }
        else if (_campWorldMapCountryReference.isActiveAndEnabled)
        {
            foreach (CountryButton countryButton in _campWorldMapCountryReference.CountryButtons)
            {
                _buttons.Add(countryButton.BtnCountry);
            }
        }
        else if (_transferWorldMapCountryReference.isActiveAndEnabled)
        {
            foreach (CountryButton countryButton in _transferWorldMapCountryReference.CountryButtons)
            {
                _buttons.Add(countryButton.BtnCountry);
            }
        }
    }
}
