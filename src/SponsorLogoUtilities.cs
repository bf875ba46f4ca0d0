/*
 * Caches sponsor logo sprites by file name, read from the SponsorLogos folder under
 * StreamingAssets. GetResource loads a missing logo synchronously with File.ReadAllBytes, while
 * the LoadResource coroutine loads it through a file URL with UnityWebRequest and hands the sprite
 * to a callback. GetResourceNoLoad only reads the cache. All of them share one dictionary, so a
 * logo loaded one way is served from memory by the others.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.Networking;
using System;

public class SponsorLogoUtilities : MonoBehaviour
{
    private readonly Dictionary<string, Sprite> m_SponsorResources = new Dictionary<string, Sprite> { };

    public Texture2D DefaultTexture;
    private Sprite m_DefaultSprite;

    public IEnumerator Initialize()
    {
        // Vector2.zero puts the default sprite's pivot at its bottom-left corner, while logo
        // sprites use a centered pivot.
        m_DefaultSprite = Sprite.Create(DefaultTexture, new Rect(0, 0, DefaultTexture.width, DefaultTexture.height), Vector2.zero);

        yield return null;
    }

    private IEnumerator LoadResources()
	{
        string iconPath = Application.streamingAssetsPath + "/SponsorLogos";

        if(Directory.Exists(iconPath))
        { 
            DirectoryInfo d = new DirectoryInfo(iconPath);

            foreach (FileInfo file in d.GetFiles("*.png"))
            {
                byte[] datas = File.ReadAllBytes(file.FullName);

                Texture2D spriteTexture = new Texture2D(2, 2); //Temporary texture size wont matter as it gets replaced upon loading
                spriteTexture.LoadImage(datas);

                // A logo already cached keeps its existing sprite, and the newly decoded texture
                // is left unused.
                if (!m_SponsorResources.ContainsKey(file.Name))
                {
                    m_SponsorResources.Add(file.Name, Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2(0.5f, 0.5f)));
                }
            }
        }

        yield return null;
	}

    private Texture2D LoadResource(string resourceName)
	{
		byte[] datas = File.ReadAllBytes(resourceName);

		Texture2D spriteTexture = new Texture2D(2, 2); //Temporary texture size wont matter as it gets replaced upon loading
		spriteTexture.LoadImage(datas);

        return spriteTexture;
    }

    public IEnumerator LoadResource(string resourceName, Action<Sprite> action)
	{
		// A cached logo invokes the callback immediately, before the coroutine first yields.
		if (m_SponsorResources.ContainsKey(resourceName))
		{
            action(m_SponsorResources[resourceName]);
		}
		else
		{
            var iconPath = Application.streamingAssetsPath + "/SponsorLogos";

            string path = "file://" + Path.Combine(iconPath, resourceName);
			using UnityWebRequest webReq = UnityWebRequestTexture.GetTexture(path);
			yield return webReq.SendWebRequest();

			// Connection and protocol errors pass null to the callback, so callers must handle a
			// missing sprite.
			if (webReq.result == UnityWebRequest.Result.ConnectionError || webReq.result == UnityWebRequest.Result.ProtocolError)
			{
                action(null);
            }
			else
			{
				var texture = DownloadHandlerTexture.GetContent(webReq);
				var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

				// Rechecking after the yield stops Add from throwing when another load of the same
				// name finished first; that earlier sprite stays cached, but this call still
				// passes its own sprite on.
				if (!m_SponsorResources.ContainsKey(resourceName))
				{
					m_SponsorResources.Add(resourceName, sprite);
				}

                action(sprite);
			}
		}
	}

    public Sprite GetResource(string resourceName)
	{
		if (m_SponsorResources.ContainsKey(resourceName))
		{
			return m_SponsorResources[resourceName];
		}
		else
		{
			// File.ReadAllBytes throws if the logo file is missing, so this path needs a name that
			// exists on disk.
			var spriteTexture = LoadResource(Path.Combine(Application.streamingAssetsPath,"SponsorLogos",resourceName));
			var sprite = Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2(0.5f, 0.5f));

            m_SponsorResources.Add(resourceName, sprite);
                
			return sprite;
		}
	}

	public Sprite GetResourceNoLoad(string resourceName)
	{
		if (m_SponsorResources.ContainsKey(resourceName))
		{
			return m_SponsorResources[resourceName];
		}

		// An uncached name gives null without reading the disk.
		return null;
	}
}
