/*
 * Post-processes a camera's image through a material, passing the depthLevel field as
 * "_DepthLevel" on every render so inspector changes apply immediately.
 */
using UnityEngine;

public class DepthMapGenerator : MonoBehaviour {
    string SavePath;


    public Camera DepthCam;
    public Material DepthMat;
    public float depthLevel;

    void Start() {
        SavePath = Application.streamingAssetsPath + "/Screenshots/";
        // Makes the camera render a depth texture that the material's shader can sample; without
        // it, depth reads have no data.
        DepthCam.depthTextureMode = DepthTextureMode.Depth;
    }

    void Update() {
    }
    /// <summary>
    /// Unity calls this only on a camera's GameObject. The float is pushed before each Blit, so the
    /// shader always sees the current value.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        DepthMat.SetFloat("_DepthLevel", depthLevel);
        Graphics.Blit(source, destination, DepthMat);
    }
}
