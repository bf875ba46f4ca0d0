/*
 * Saves a PNG into a Screenshots folder under StreamingAssets each time the screenshot key check
 * passes. Files are numbered from the count of files already in that folder.
 */
using System.IO;
using UnityEngine;

public class ScreenshotUtility : MonoBehaviour
{
    private string SavePath;
    private int fileCount;

    [SerializeField]
    private int sizeMultiplier = 2;

    [SerializeField]
    private Camera StadiumCam;

    private void Start()
    {
        SavePath = Application.streamingAssetsPath + "/Screenshots/";
        var info = new DirectoryInfo(SavePath);
        var fileInfo = info.GetFiles("*.*");
        // Files whose names contain .meta are not counted, so numbering continues after the
        // existing screenshots. GetFiles throws if the folder is absent.
        for (int i = 0; i < fileInfo.Length; ++i)
        {
            if (!fileInfo[i].Name.Contains(".meta"))
            {
                fileCount++;
            }
        }
        Debug.Log("fileCount: " + fileCount);
    }

    private void Update()
    {
        // Capture a picture when the screenshot key is pressed
        if (KeyBoardChecks.TakeScreenShot())
        {
            TakeScreenshot();
        }
    }

    private void TakeScreenshot()
    {
        // sizeMultiplier scales the capture resolution, so 2 saves at twice the screen size.
        ScreenCapture.CaptureScreenshot(SavePath + "Screenshot_" + fileCount + ".png", sizeMultiplier);

        Debug.Log("Screenshot Taken ( StreamingAssets/Screenshots/Screenshot_" + fileCount + ".png)");

        fileCount++;
    }
}
