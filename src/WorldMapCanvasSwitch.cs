/*
 * Keeps one of a set of canvas GameObjects active. Start activates the one at _startingCanvas and
 * deactivates the rest, and SwitchCanvas deactivates the current one and activates the requested
 * one. Developer keys step a separate switch index forward or backward with wraparound; they
 * change only that index and do not activate a canvas themselves.
 */
using UnityEngine;

public class WorldMapCanvasSwitch : MonoBehaviour
{
    [SerializeField] private GameObject[] _Canvases = new GameObject[3];
    public Canvas UICanvas;
    /// <summary>
    /// Read once in Start, so SetStartingCanvas has an effect only if it is called before Start
    /// runs.
    /// </summary>
    [SerializeField] private int _startingCanvas;

    private int _canvasSwitchIndex;
    private int _canvasActiveIndex;

    // Start is called before the first frame update
    void Start()
    {             
        for (int i = 0; i < _Canvases.Length; i++)
        {
            if (i == _startingCanvas)
            {
                _Canvases[i].SetActive(true);
                _canvasActiveIndex = i;
                _canvasSwitchIndex = i;
            }
            else
                _Canvases[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (DevKeyBoardChecks.CanvSwitchForw())
        {
            _canvasSwitchIndex++;

            // Example with 3 canvases: index 2 stepped forward becomes 3 and wraps to 0; index 0
            // stepped backward becomes −1 and wraps to 2.
            if (_canvasSwitchIndex < 0)
                _canvasSwitchIndex = _Canvases.Length - 1;
            if (_canvasSwitchIndex > _Canvases.Length - 1)
                _canvasSwitchIndex = 0;
        }

        if (DevKeyBoardChecks.CanvSwitchBackw())
        {
            _canvasSwitchIndex--;

            if (_canvasSwitchIndex < 0)
                _canvasSwitchIndex = _Canvases.Length - 1;
            if (_canvasSwitchIndex > _Canvases.Length - 1)
                _canvasSwitchIndex = 0;
        }
    }

    public void SwitchCanvas(int canvasIndex)
    {
        // The accepted range is fixed at 0 to 2, whatever the array length is.
        if (canvasIndex >= 0 && canvasIndex < 3)
        {
            // Switching to the canvas that is already active deactivates it and then reactivates
            // it, so its components receive OnDisable and OnEnable.
            _Canvases[_canvasActiveIndex].gameObject.SetActive(false);
            _Canvases[canvasIndex].gameObject.SetActive(true);
            _canvasSwitchIndex = canvasIndex;
            _canvasActiveIndex = canvasIndex;
        }
    }

    public void SetStartingCanvas(int canvasIndex)
    {
        if (canvasIndex >= 0 && canvasIndex < 3)
            _startingCanvas = canvasIndex;
    }

    public GameObject GetCanvas(int id)
    {
        // There is no bounds check; an index outside the array throws IndexOutOfRangeException.
        return _Canvases[id];
    }

}
