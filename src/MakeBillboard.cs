/*
 * On Start, and only when objectToRender is set, renders through the scene object named "Camera"
 * into an imageWidth by imageHeight viewport in the lower left of the screen. It then reads that
 * frame back and makes pure black pixels transparent. The result is saved as
 * Billboards/billboard.png under Application.dataPath. The coroutine waits for the end of the
 * frame so the screen holds the finished render before ReadPixels copies it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class MakeBillboard : MonoBehaviour {
    public GameObject objectToRender;
    public int imageWidth = 512;
    public int imageHeight = 512;

    // Use this for initialization
    void Start () {
        if (objectToRender)
            StartCoroutine(ConvertToImage());
    }

    IEnumerator ConvertToImage()
    {
        Debug.Log("BillboardScriptStart");
        Camera cam = GameObject.Find("Camera").GetComponent<Camera>();


        cam.orthographic = true;

        // Viewport rects are normalized, so a width of 512 on a 1024-pixel screen gives 0.5.
        float rw = imageWidth;
        rw /= Screen.width;
        float rh = imageHeight;
        rh /= Screen.height;
        cam.rect = new Rect(0, 0, rw, rh);

        Bounds bounds = objectToRender.GetComponent<Renderer>().bounds;

        cam.nearClipPlane = 0.5f;
        // For a camera at z -10 and a bounds.max.z of 2, the far plane is 112.
        cam.farClipPlane = -cam.transform.position.z + 100.0f + bounds.max.z;
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(imageWidth, imageHeight, TextureFormat.ARGB32, false);
        tex.ReadPixels(new Rect(0, 0, imageWidth, imageHeight), 0, 0);
        tex.Apply();

        Color alpha = cam.backgroundColor;
        alpha.a = 0;
        
        // Every pixel is made opaque first, and then exact black is replaced with the background
        // colour at zero alpha. A second Apply pushes these edits into the texture before
        // encoding.
        for (int y = 0; y < imageHeight; ++y)
        {
            for (int x = 0; x < imageWidth; ++x)
            {
                Color c = tex.GetPixel(x, y);
                tex.SetPixel(x, y, new Color(c.r, c.g, c.b, 1));
                if (c.r == 0 && c.g == 0 && c.b == 0)
                    tex.SetPixel(x, y, alpha);
            }
        }
        tex.Apply();

        byte[] bytes = tex.EncodeToPNG();
        Object.Destroy(tex);
        System.IO.File.WriteAllBytes(Application.dataPath + "/Billboards/" + "billboard" + ".png", bytes);
        Debug.Log("PATH: " + Application.dataPath + "/Billboards/" + "billboard" + ".png");
    }
}
