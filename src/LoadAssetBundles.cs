/*
 * Loads an asset bundle from the path set in the inspector and creates an instance of the named
 * asset from it on Start.
 */
using UnityEngine;

public class LoadAssetBundles : MonoBehaviour
{

    AssetBundle myLoadedAssetBunlde;
    public string path;
    public string assetName;

    // Use this for initialization
    void Start()
    {
        LoadAssetBundle(path);
        InstantiateObjectFromBundle(assetName);
    }

    void LoadAssetBundle(string bundleURL)
    {
        myLoadedAssetBunlde = AssetBundle.LoadFromFile(bundleURL);


        // Logs true when the bundle did not load.
        Debug.Log(myLoadedAssetBunlde == null);

    }

    void InstantiateObjectFromBundle(string targetAssetName)
    {
        Instantiate(myLoadedAssetBunlde.LoadAsset(targetAssetName));
    }
}
