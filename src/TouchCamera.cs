/*
 * Pans, pinch-zooms and rolls an orthographic camera from touch input. oldTouchPositions holds the
 * previous frame's points: both are null with no touch, only the first is set during a one-finger
 * drag, and both are set during a two-finger gesture. When the finger count changes, tracking
 * restarts without moving the camera, so the view does not jump.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchCamera : MonoBehaviour
{


	Vector2 oldTouchVector;
	float oldTouchDistance;
	Vector2?[] oldTouchPositions = {
		null,
		null
	};

	void Update()
	{
		if (Input.touchCount == 0)
		{
			oldTouchPositions[0] = null;
			oldTouchPositions[1] = null;
		}
		else if (Input.touchCount == 1)
		{
			// Tracking restarts when the drag follows no touch or a two-finger gesture.
			if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
			{
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = null;
			}
			else
			{
				Vector2 newTouchPosition = Input.GetTouch(0).position;
				// Each pixel is worth orthographicSize times 2 divided by pixelHeight world units.
				// With size 5, a 1000-pixel height and a 100-pixel drag, the camera moves 1 unit
				// opposite to the finger.
				transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight * 2f));

				oldTouchPositions[0] = newTouchPosition;
			}
		}
		else
		{
			if (oldTouchPositions[1] == null)
			{
				oldTouchPositions[0] = Input.GetTouch(0).position;
				oldTouchPositions[1] = Input.GetTouch(1).position;
				oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
				oldTouchDistance = oldTouchVector.magnitude;
			}
			else
			{
				Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);

				Vector2[] newTouchPositions = {
					Input.GetTouch(0).position,
					Input.GetTouch(1).position
				};
				Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
				float newTouchDistance = newTouchVector.magnitude;

				// The sum minus screen is twice the midpoint's offset from the screen centre.
				// Shifting by the old offset, rotating and rescaling, then shifting back by the
				// new offset at the new size keeps the content under the fingers in place.
				transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));
				// The cross product divided by both lengths is the sine of the turn between the
				// old and new finger vectors. It is clamped for Asin and converted to degrees as a
				// roll about z.
				transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y) / oldTouchDistance / newTouchDistance, -1, 1)) / Mathf.Deg2Rad));
				// Fingers spreading from 100 to 200 pixels halve the size, which zooms in.
				GetComponent<Camera>().orthographicSize *= oldTouchDistance / newTouchDistance;
				transform.position -= transform.TransformDirection((Vector3)((newTouchPositions[0] + newTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));

				oldTouchPositions[0] = newTouchPositions[0];
				oldTouchPositions[1] = newTouchPositions[1];
				oldTouchVector = newTouchVector;
				oldTouchDistance = newTouchDistance;
			}
		}
	}
}
