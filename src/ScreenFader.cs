using UnityEngine;

/// <summary>
/// Full-screen fade on this object's Image. Setting fadeState to In darkens the screen until it is
/// opaque, then reports InEnd so the caller can change the scene.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public enum FadeState { None, In, InEnd }

    public FadeState fadeState;
    public float fadeSpeed = 1.5f;

    void Update()
    {
        if (fadeState == FadeState.In)
        {
            var image = GetComponent<UnityEngine.UI.Image>();
            var c = image.color;
            c.a += fadeSpeed * Time.deltaTime;
            if (c.a >= 1f)
            {
                c.a = 1f;
                fadeState = FadeState.InEnd;
            }
            image.color = c;
        }
    }
}
