/*
 * Editor asset that loads a league JSON file into an inspector-editable list and writes the list
 * back, with both actions run from the asset's context menu.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(fileName = "League Editor", menuName = "Anstoss/League Editor")]
public class LeagueJsonEditor : ScriptableObject
{
    [SerializeField]
    private string jsonFilename;
    
    [SerializeField]
    private List<LeagueDataObject> data;

    [ContextMenu("Load File")]
    public  void TryLoad()
    {
        try
        {
            data = JsonLeagueDataDeserializationHelper.DeserializeData<List<LeagueDataObject>>(jsonFilename);

        }
        catch 
        {
            
            // Any exception during loading lands here. The data field then keeps its previous
            // contents.
            Debug.LogWarning("Invalid path");
        }
    }

    [ContextMenu("Save File")]
    public void Save()
    {
        var jsonFile = JsonConvert.SerializeObject(data, Formatting.Indented);
        // Overwrites the file under the project's StreamingAssets/LeagueDataConfigs folder with
        // indented JSON. WriteAllText throws if that folder does not exist.
        File.WriteAllText(Application.dataPath + "/StreamingAssets/LeagueDataConfigs/" + jsonFilename, jsonFile);
    }
}
