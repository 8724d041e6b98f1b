using UnityEngine;

public class Joy : MonoBehaviour
{
    public float x;

    public float y;

    public GameObject pointer;

    public GameObject pointer2;

    private float k;

    private void Awake()
    {
        // The joystick base is a square one fifth of the screen wide, 20 pixels from the
        // bottom-right corner; the knob is half that size, centred within it.
        k = Screen.width / 5f;
        pointer.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width - k - 20f, 20f, k, k);
        pointer2.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width - k - 20f + k / 4f, 20f + k / 4f, k / 2f, k / 2f);
    }

    public void SetJoy(Vector2 v)
    {
        x = v.x;
        y = v.y;
        // When y is negative, x is mirrored so left and right stay consistent when moving
        // backwards.
        if (y < 0f)
        {
            x = -x;
        }
    }

    private void Update()
    {
    }
}
