/*
 * Opens a fixed YouTube channel page whenever OpenUrlYouTube is called.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour 
{
    public void OpenUrlYouTube()
    {
        Application.OpenURL("https://www.youtube.com/channel/YOUR_CHANNEL_ID?sub_confirmation=1");
    }
}
