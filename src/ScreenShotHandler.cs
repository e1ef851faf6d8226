/*
 * Captures one camera frame to a PNG on request. TakeScreenShot_Instance sends the camera's output
 * to a temporary render texture of the given size. The next OnPostRender reads it back and writes
 * CameraScreenShot.png under persistentDataPath, then releases the texture and restores on-screen
 * rendering.
 */
using UnityEngine;
using System.IO;

public class ScreenShotHandler : MonoBehaviour {

    private static ScreenShotHandler instance;
    private Camera myCamera;

    private bool takeScreenShotOnNextFrame;

    void Awake()
    {
        // Each Awake overwrites the static reference, so the static call reaches the handler that
        // woke most recently.
        instance = this;
        myCamera = gameObject.GetComponent<Camera>();
    }


    void OnPostRender()
    {
        if (takeScreenShotOnNextFrame)
        {
            // Cleared first so only one frame is saved per request; the same file is overwritten
            // each time.
            takeScreenShotOnNextFrame = false;

            RenderTexture renderTexture = myCamera.targetTexture;

            Texture2D renderResult = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBAHalf, false);
            Rect rect = new Rect(0, 0, renderTexture.width, renderTexture.height);
            renderResult.ReadPixels(rect, 0, 0);

            byte[] byteArray = renderResult.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/CameraScreenShot.png", byteArray);
            Destroy(renderResult);
            Debug.Log("Saved Image");

            RenderTexture.ReleaseTemporary(renderTexture);
            myCamera.targetTexture = null;
        }
    }
    private void TakeScreenShot(int width, int height)
    {
        myCamera.targetTexture = RenderTexture.GetTemporary(width, height, 16);
        takeScreenShotOnNextFrame = true;
    }

    public static void TakeScreenShot_Instance(int width, int height)
    {
        instance.TakeScreenShot(width, height);
    }
}
