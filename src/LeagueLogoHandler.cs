/*
 * Loads league logos from the StreamingAssets LeagueLogos folder, where PNG files are named
 * country_league. It copies each texture into a new texture with the configured mip-map bias and
 * turns it into a sprite. The sprites are stored by country ID and then league ID. GetLogo returns
 * that sprite or a default sprite, which LoadLeagueLogos creates, so the load must finish before
 * lookups return anything but the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LeagueLogoHandler : MonoBehaviour
{
    [SerializeField]
    private Texture2D defaultTexture;
    Sprite defaultSprite;

    /// <summary>
    /// These fields are scratch values for the current file and are overwritten on each pass of the
    /// load loop.
    /// </summary>
    Texture2D texture;
    Texture2D tex;
    int CountryID;
    int LeagueID;

    string filename;

    [SerializeField]
    private float mipMapBias = -0.5f;

    Dictionary<int, Dictionary<int, Sprite>> leagueLogosByIndex = new Dictionary<int, Dictionary<int, Sprite>>();

    string[] splitFilename = new string[2];

    /// <summary>
    /// Methode welche ein Sprite für das Ligalogo bei gegebener CountryID und LeagueID (RensaRio spezifisch) liefert
    /// </summary>
    /// <param name="CountryID">RensaRio CountryID</param>
    /// <param name="LeagueID">RensaRio LeagueID 1 based</param>
    /// <returns></returns>
    public Sprite GetLogo(int CountryID, int LeagueID)
    {
        // Any CountryID of 1 or below and any LeagueID of 0 or below return the default.
        if (CountryID - 1 <= 0 || LeagueID <= 0)
            return defaultSprite;

        if (!leagueLogosByIndex.ContainsKey(CountryID))
        {
            return defaultSprite;
        }

        Sprite logo;
        if (!leagueLogosByIndex[CountryID].TryGetValue(LeagueID, out logo))
        {
            return defaultSprite;
        }

        return logo;
    }

    public IEnumerator LoadLeagueLogos()
    {
        defaultSprite = Sprite.Create(defaultTexture, new Rect(0.0f, 0.0f, defaultTexture.width, defaultTexture.height), Vector2.zero, 100.0f);

        string folderPath = Application.streamingAssetsPath + "/LeagueLogos";
        var dir = new DirectoryInfo(folderPath);
        var info = dir.GetFiles("*.png");

        foreach (FileInfo file in info)
        {
            using (UnityWebRequest webReq = UnityWebRequestTexture.GetTexture("file://" + file.FullName.ToString()))
            {
                yield return webReq.SendWebRequest();

                if (webReq.result == UnityWebRequest.Result.ConnectionError || webReq.result == UnityWebRequest.Result.ProtocolError)
                {
                    Debug.Log(webReq.error);
                }
                else
                {
                    texture = DownloadHandlerTexture.GetContent(webReq);

                    filename = Path.GetFileNameWithoutExtension(file.ToString());

                    // A file name needs an underscore, or the second element read below is out of
                    // range.
                    splitFilename = filename.Split('_');

                    // A part that does not parse leaves the ID at 0.
                    Int32.TryParse(splitFilename[0], out CountryID);
                    Int32.TryParse(splitFilename[1], out LeagueID);

                    if (!leagueLogosByIndex.ContainsKey(CountryID))
                    {
                        leagueLogosByIndex[CountryID] = new Dictionary<int, Sprite>();
                    }


                    Sprite sprite;
                    // For a duplicate country and league pair, only the first file loaded is used.
                    if (!leagueLogosByIndex[CountryID].TryGetValue(LeagueID, out sprite))
                    {
                        // The pixels are copied into a new texture so the mip-map bias is applied
                        // to a texture this class created.
                        tex = new Texture2D(texture.width, texture.height);
                        tex.SetPixels(texture.GetPixels());
                        tex.mipMapBias = mipMapBias;
                        tex.Apply();

                        sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero, 100.0f);
                        // The sprite is named country_league, the same form as its file name.
                        sprite.name = CountryID.ToString() + "_" + LeagueID.ToString();
                        leagueLogosByIndex[CountryID].Add(LeagueID, sprite);
                    }
                }
            }
        }
    }
}
