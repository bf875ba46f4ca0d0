using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Loads club crests keyed by the club ID in their file name (StreamingAssets/ClubCrests/ID.png)
/// and hands out sprites. Clubs without a crest get the default sprite.
/// </summary>
public class CrestUtilities : MonoBehaviour
{
    private Dictionary<int, Sprite> crests = new Dictionary<int, Sprite>();

    public Texture2D DefaultTexture;
    Sprite defaultSprite;

    public IEnumerator InitializeCrests(CoreData data)
    {
        yield return InitializeCrests(data.Clubs.Values);
    }

    public IEnumerator InitializeCrests(NewGameData data)
    {
        yield return InitializeCrests(data.allClubs.Values);
    }

    /// <summary>
    /// The files are read once; later calls only hand the cached sprites to the clubs.
    /// </summary>
    IEnumerator InitializeCrests(IEnumerable<Club> clubs)
    {
        if (defaultSprite == null)
        {
            defaultSprite = Sprite.Create(DefaultTexture, new Rect(0.0f, 0.0f, DefaultTexture.width, DefaultTexture.height), Vector2.zero, 100.0f);
            yield return LoadCrests();
        }

        foreach (Club club in clubs)
        {
            club.TeamLogo = Logo(club.ID);
        }
    }

    IEnumerator LoadCrests()
    {
        string folderPath = Path.Combine(Application.streamingAssetsPath, "ClubCrests");
        if (!Directory.Exists(folderPath))
        {
            yield break;
        }

        foreach (FileInfo file in new DirectoryInfo(folderPath).GetFiles("*.png"))
        {
            using (UnityWebRequest webReq = UnityWebRequestTexture.GetTexture("file://" + file.FullName))
            {
                yield return webReq.SendWebRequest();

                int id;
                if (webReq.result == UnityWebRequest.Result.ConnectionError || webReq.result == UnityWebRequest.Result.ProtocolError)
                {
                    Debug.Log(webReq.error);
                }
                // Files whose name is not a club ID are skipped; the first file for an ID is kept.
                else if (Int32.TryParse(Path.GetFileNameWithoutExtension(file.Name), out id) && !crests.ContainsKey(id))
                {
                    Texture2D texture = DownloadHandlerTexture.GetContent(webReq);
                    crests.Add(id, Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero, 100.0f));
                }
            }
        }
    }

    /// <summary>
    /// The crest of the club, or the default sprite when it has none.
    /// </summary>
    public Sprite Logo(int clubID)
    {
        Sprite logo;
        return TryGetLogo(clubID, out logo) ? logo : defaultSprite;
    }

    public bool TryGetLogo(int clubID, out Sprite logo)
    {
        return crests.TryGetValue(clubID, out logo);
    }
}
