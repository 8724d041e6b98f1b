/*
 * Keeps static pointer state for GUI buttons. ButtonPick casts a ray through GUICam and turns a
 * press on a collider followed by a release into a click. Click is 1 while a press that hit a
 * collider is held. On release butt becomes 1 and Click is cleared. On the mouse path, the next
 * call with no button held resets butt to 0 and button to null. The mouse path also records the
 * hit point and the collider's position and name, while the touch path sets only Click and butt.
 * TouchPad, cleared in Awake, chooses the path.
 */
using UnityEngine;



public class UI : MonoBehaviour {
    public static int Click = 0;
    public static int butt = 0;

    public static string button = null;
    public static float x, y;
    public static float x1, y1;



    public static bool TouchPad;



    // Use this for initialization
    void Awake() {
        TouchPad = false;
    }



    /// <summary>
    /// Meant to be called every frame. pass == 0 tracks press and release. Any other pass on the
    /// mouse path only updates x and y from the pointer.
    /// </summary>
    public static void ButtonPick(Camera GUICam, int pass) {

        if (TouchPad == true) {
            if (pass == 0) {

                foreach (Touch touch in Input.touches) {

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {

                        if (Click == 1) {

                            butt = 1;
                            Click = 0;
                        } else {
                            // A touch that ends without a prior hit clears button and butt. With
                            // no touches at all, nothing here changes.
                            button = null;
                            butt = 0;
                        }
                    } else {
                        RaycastHit hit;
                        Ray cameraRay = GUICam.ScreenPointToRay(new Vector3(touch.position.x,
                                                        touch.position.y, -100));

                        // The result is not used. On a miss hit.collider stays null, and the check
                        // below relies on that.
                        Physics.Raycast(cameraRay, out hit);
                        if (hit.collider != null) {
                            if (Click == 0) {
                                Click = 1;
                            }
                        }
                    }



                }
            }

        } else {

            if (pass == 0) {

                if (Input.GetMouseButton(0)) {

                    RaycastHit hit;
                    Ray cameraRay = GUICam.ScreenPointToRay(new Vector3(Input.mousePosition.x,
                                                    Input.mousePosition.y, -100));

                    Physics.Raycast(cameraRay, out hit);
                    if (hit.collider != null) {
                        x = hit.point.x;
                        y = hit.point.y;
                        x1 = hit.collider.transform.position.x;
                        y1 = hit.collider.transform.position.y;
                        button = hit.collider.name;
                        if (Click == 0) {
                            Click = 1;
                        }
                    }
                } else if (Click == 1) {

                    butt = 1;
                    Click = 0;
                } else {
                    button = null;
                    butt = 0;
                }
            } else {
                // Any other pass updates x and y even on a miss, when the default hit point sets
                // both to zero.
                RaycastHit hit;
                Ray cameraRay = GUICam.ScreenPointToRay(new Vector3(Input.mousePosition.x,
                                                Input.mousePosition.y, -100));

                Physics.Raycast(cameraRay, out hit);
                x = hit.point.x;
                y = hit.point.y;
            }

        }

    }
}
