/*
 * Spawns text entries under the live ticker anchor and, once at start, records the ticker data
 * table's height in a public field that other code can read.
 */
using TMPro;
using UnityEngine;

public class TacticBoardLiveTickerGUI : MonoBehaviour
{
    public GameObject PalinoEntry;
    public GameObject TextBlockEntryPrefab;
    public GameObject TextBlockResultEntryPrefab;
    public Transform LiveTickerAnchor;
    public DataTable LiveTickerDataTable;
    [HideInInspector]
    public float tickerDetailsHeight;


    public void SpawnPalinoEntry(string Text)
    {
        GameObject _spawnedObject = Instantiate(PalinoEntry, LiveTickerAnchor);
        // Writes into the first TextMeshProUGUI found in the clone, so the entry prefab needs one.
        _spawnedObject.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = Text;
    }

    private void Start()
    {
        tickerDetailsHeight = LiveTickerDataTable.GetComponent<RectTransform>().sizeDelta.y;
    }

    void Update()
    {

    }
}
