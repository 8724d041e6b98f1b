// Stand-ins for Standard Assets: the cross-platform input manager that the on-screen joystick
// feeds, and the image-effect base class.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}

public class ImageEffectBase : MonoBehaviour
{
    Material _material;
    // The material made for this effect, handed to Graphics.Blit.
    protected Material material => _material ?? (_material = new Material(GetType().Name));
}
