/*
 * Indexes the kit pattern and thumbnail PNGs under StreamingAssets and loads them as textures on
 * demand, next to lookups into the jersey color tables. Start copies both color tables from
 * GameDesignData, scans the four clothing folders into ID-to-URL dictionaries, and only then sets
 * IsReady, so callers should wait for it before using the counts, random pickers or loaders.
 * Texture loads run as coroutines on this component and hand the result to a callback instead of
 * returning it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System.Linq;
using System;

public class JerseyUtilities : MonoBehaviour
{

    public ColorPlate BaseColors;
    public Texture2D defaultThumbnail;

    Dictionary<int, string> shirtPatterns = new Dictionary<int, string>();
    Dictionary<int, string> shoesPatterns = new Dictionary<int, string>();
    Dictionary<int, string> shortsPatterns = new Dictionary<int, string>();
    Dictionary<int, string> socksPatterns = new Dictionary<int, string>();

    Dictionary<int, string> thumbnail_JerseyPatterns = new Dictionary<int, string>();
    Dictionary<int, string> thumbnail_ShoesPatterns = new Dictionary<int, string>();
    Dictionary<int, string> thumbnail_ShortsPatterns = new Dictionary<int, string>();
    Dictionary<int, string> thumbnail_SocksPatterns = new Dictionary<int, string>();

    public JerseySwatchColors UserSelectableColors;

    public bool IsReady { get; private set; }
    
    public int ShirtsCount { get { return shirtPatterns.Count; } }
    
    public int ShoesCount { get { return shoesPatterns.Count; } }
    
    public int ShortsCount { get { return shortsPatterns.Count; } }
    
    public int SocksCount { get { return socksPatterns.Count; } }
    
    public Color GetBaseColorFromID(int ID) {

        return BaseColors.Colors[ID];
    }

    public Color GetCurrentUserJerseyColor(bool home) {

        // Reads the current user's club jersey chosen by the home flag and maps its stored color
        // ID through the swatch colors, not the base colors.
        return GetUserColorFromID(GameManager.Instance.GetClubOfCurrentUser().GetJersey(home).JerseyColorID);
    }

    /// <summary>
    /// ID is a position in the swatch list returned by GetStandardColorList, so it must lie between
    /// 0 and Count - 1.
    /// </summary>
    public Color GetUserColorFromID(int ID) {

        return UserSelectableColors.Colors[ID];
    }

    public int GetRandomShirt() {

        // Random.Range with int arguments excludes the upper bound, so limit is a valid position 0
        // to Count - 1 in the key array; with no patterns loaded it is 0 and the indexing throws.
        int limit = UnityEngine.Random.Range(0, ShirtsCount);

        return shirtPatterns.Keys.ToArray()[limit];
    }

    public int GetRandomShoes() {

        int limit = UnityEngine.Random.Range(0, ShoesCount);
        
        return shoesPatterns.Keys.ToArray()[limit];
    }

    public int GetRandomShorts() {

        int limit = UnityEngine.Random.Range(0, ShortsCount);
        
        return shortsPatterns.Keys.ToArray()[limit];
    }

    public int GetRandomSocks() {

        int limit = UnityEngine.Random.Range(0, SocksCount);
        
        return socksPatterns.Keys.ToArray()[limit];
    }

    public List<Color> GetStandardColorList() {

        return UserSelectableColors.Colors;
    }
    
    public void LoadTexture(int id, JerseyControl.ClothingType clothingType, System.Action<Texture2D> callback) {

        // An ID missing from the chosen dictionary throws KeyNotFoundException before any load
        // starts; clothing types not listed fall back to the jersey patterns.
        string path = clothingType switch {
            JerseyControl.ClothingType.Jersey => shirtPatterns[id],
            JerseyControl.ClothingType.Shorts => shortsPatterns[id],
            JerseyControl.ClothingType.Socks => socksPatterns[id],
            JerseyControl.ClothingType.Shoes => shoesPatterns[id],
            _ => shirtPatterns[id]
        };

        StartCoroutine(LoadTexture(path, callback));
    }
    
    public void LoadThumbnail(PatternType type, int id, System.Action<Texture2D> callback) {

        string path = type switch {
            PatternType.Shirt => thumbnail_JerseyPatterns[id],
            PatternType.Shorts => thumbnail_ShortsPatterns[id],
            PatternType.Socks => thumbnail_SocksPatterns[id],
            PatternType.Shoes => thumbnail_ShoesPatterns[id],
            _ => thumbnail_JerseyPatterns[id]
        };

        StartCoroutine(LoadTexture(path, callback));
    }
    
    // Returns the folder names depending on PatternType
    string GetFolderForType(PatternType type) {

        string folder = type switch {
            PatternType.Shirt => "Jersey",
            PatternType.Shorts => "Shorts",
            PatternType.Socks => "Socks",
            PatternType.Shoes => "Shoes",
            _ => "Jersey"
        };

        return folder;
    }
    
    // called once at start to load the available patterns
    void LoadPatternTextures(PatternType type) {
        
        DirectoryInfo dir = new DirectoryInfo(Application.streamingAssetsPath + "/PatternTextures/" + GetFolderForType(type));

        // Tuple deconstruction picks the two dictionaries by reference, so the writes below land
        // in the class fields.
        var (patternDict, thumbnailDict) = type switch {
            PatternType.Shirt => (shirtPatterns, thumbnail_JerseyPatterns),
            PatternType.Shorts => (shortsPatterns, thumbnail_ShortsPatterns),
            PatternType.Socks => (socksPatterns, thumbnail_SocksPatterns),
            PatternType.Shoes => (shoesPatterns, thumbnail_ShoesPatterns),
            _ => (shirtPatterns, thumbnail_JerseyPatterns)
        };

        patternDict.Clear();
        
        FileInfo[] info = dir.GetFiles("*.png");
        foreach (FileInfo f in info) {
            
            string path = "file://" + f.FullName;

            // Example: 12_thumb.png becomes thumbnail ID 12 and 12.png becomes pattern ID 12; a
            // name whose remaining text is not an integer, such as logo.png, is skipped.
            if ( Path.GetFileNameWithoutExtension( f.ToString() ).Contains( "_thumb" ) ) {

                int ID;

                if (int.TryParse( Path.GetFileNameWithoutExtension( f.ToString() ).Replace( "_thumb", "" ), out ID )) {
                    thumbnailDict[ID] = path;
                }
            }
            else {
                int ID;

                if (int.TryParse( Path.GetFileNameWithoutExtension( f.ToString() ), out ID )) {
                    // Indexer assignment instead of Add means a repeated ID, for instance from
                    // 07.png and 7.png, keeps the file read last instead of throwing.
                    patternDict[ID] = path;
                }
            }
        }
    }

    IEnumerator LoadTexture(string path, System.Action<Texture2D> callback) {

        using (UnityWebRequest webRequest = UnityWebRequestTexture.GetTexture(path)) {
            
            // Yielding suspends the coroutine until the request finishes; the using block disposes
            // the request after the callback has run.
            yield return webRequest.SendWebRequest();
            
            // On a connection or protocol error only the message is logged and the callback is
            // never invoked, so callers get no signal of failure.
            if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)  {
                Debug.Log(webRequest.error);
            }
            else {
            
                Texture2D t = DownloadHandlerTexture.GetContent(webRequest);

                callback(t);
            }
        }
    }

    void Start() {

        // These assignments overwrite whatever was set on the public fields beforehand.
        UserSelectableColors = GameDesignData.Colors.JerseySwatch;
        BaseColors = GameDesignData.Colors.JerseyBase;

        LoadPatternTextures(PatternType.Shirt);
        LoadPatternTextures(PatternType.Shorts);
        LoadPatternTextures(PatternType.Socks);
        LoadPatternTextures(PatternType.Shoes);
        
        IsReady = true;
    }

    
    public enum PatternType {
        Shirt,
        Shorts,
        Socks,
        Shoes
    }
}
