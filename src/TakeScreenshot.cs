 /*
  * On each F9 press, saves a screenshot under the first free name of the form screenshotN.png.
  */
 using System.IO;
 using UnityEngine;
 
 public class TakeScreenshot : MonoBehaviour
 {	
 	/// <summary>
 	/// The count only grows, so names already used in this session are never checked again.
 	/// </summary>
 	private int screenshotCount;
 
 	private void Update ()
    {         
        if (Input.GetKeyDown ("f9")){
             string screenshotFilename;
             do
             {
                 screenshotCount++;
                 screenshotFilename = "screenshot" + screenshotCount + ".png";
             } while (File.Exists(screenshotFilename));
         
             Application.CaptureScreenshot(screenshotFilename);
        
        }
    }
}
