/*
 * Sizes the joystick graphics to a fifth of the screen width in the bottom-right corner and stores
 * the input set by SetJoy.
 */
using UnityEngine;

public class Joy : MonoBehaviour
{
    public float x;

    public float y;

    public GameObject pointer;

    public GameObject pointer2;

    private float size;

    private void Awake()
    {
        size = Screen.width / 5f;
        pointer.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width - size - 20f, 20f, size, size);
        // The inner pointer is half the size and sits centred on the outer one.
        pointer2.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width - size - 20f + size / 4f, 20f + size / 4f, size / 2f, size / 2f);
    }

    public void SetJoy(Vector2 v)
    {
        x = v.x;
        y = v.y;
        // x flips sign when y is negative; for example, (0.5, -1) is stored as (-0.5, -1).
        if (y < 0f)
        {
            x = -x;
        }
    }

    private void Update()
    {
    }
}
