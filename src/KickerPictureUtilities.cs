/*
 * Loads face pictures from the StreamingAssets KickerPictures folder and keys them by the number
 * in each PNG file name. It then gives every kicker in CoreData a sprite made from the texture
 * whose number matches the kicker's key, or a shared default sprite. InitializeKickerPictures runs
 * these steps in order and creates the default sprite that SetSpriteForKicker later relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.IO;

public class KickerPictureUtilities : MonoBehaviour
{
    private Dictionary<int, Texture2D> KickerPictures = new Dictionary<int, Texture2D>();

    public Texture2D DefaultTexture;
    Sprite defaultSprite;

    public IEnumerator InitializeKickerPictures(CoreData data)
    {
        KickerPictures.Clear();
        yield return LoadKickerPictures();

        defaultSprite = Sprite.Create(DefaultTexture, new Rect(0.0f, 0.0f, DefaultTexture.width, DefaultTexture.height), Vector2.zero, 100.0f);

        yield return CreateSpriteForKickers(data);
    }

    IEnumerator LoadKickerPictures()
    {
        string folderPath = Application.streamingAssetsPath + "/KickerPictures";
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
                    Texture2D texture = DownloadHandlerTexture.GetContent(webReq);
                    int id = 0;
                    // A name that does not parse leaves id at 0, so all such files share key 0.
                    Int32.TryParse(Path.GetFileNameWithoutExtension(file.ToString()), out id);
                    // When two files map to the same number, the first one loaded is kept.
                    if (!KickerPictures.ContainsKey(id))
                    {
                        KickerPictures.Add(id, texture);
                    }
                }
            }
        }
    }

    IEnumerator CreateSpriteForKickers(CoreData data)
    {
        Texture2D texture = null;

        // The dictionary key must match the kicker's picture file number; a kicker without a file
        // gets the shared default sprite.
        foreach (KeyValuePair<int, Kicker> pair in data.Kickers)
        {
            if (KickerPictures.ContainsKey(pair.Key))
            {
                texture = KickerPictures[pair.Key];
                pair.Value.FacePicture = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero, 100.0f);
            }
            else
            {
                pair.Value.FacePicture = defaultSprite;
            }

        }
        yield return null;
    }

    public void SetSpriteForKicker(Kicker kicker)
    {
        // Only a missing picture is replaced, and the shared default sprite exists only after
        // InitializeKickerPictures has run.
        if (kicker.FacePicture == null)
        {
            kicker.FacePicture = defaultSprite;
        }
    }
}
