/*
 * Caches the renderer's material instances and their colours at Start, then, while HasToBlink is
 * set, rewrites each material's alpha every frame so the whole mesh fades in and out.
 */
using UnityEngine;

public class AlphaSinus : MonoBehaviour
{
    private Material[] materialList;
    private Color[] color;
    public bool HasToBlink;

	// Use this for initialization
	void Start ()
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        materialList = meshRenderer.materials;

        color = new Color[materialList.Length];
        for (int i = 0; i < materialList.Length; i++)
        {
            color[i] = materialList[i].color;

        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        if (HasToBlink)
        {
            for (int i = 0; i < materialList.Length; i++)
            {
                // (sin + 1) * 0.5 maps sin's -1..1 to an alpha of 0..1 with a period of about 6.28
                // seconds; at level load sin is 0, so alpha starts at 0.5.
                color[i].a = (Mathf.Sin(Time.timeSinceLevelLoad)+1)*.5f;
                materialList[i].SetColor("_Color", color[i]);

            }


        }
	}
}
