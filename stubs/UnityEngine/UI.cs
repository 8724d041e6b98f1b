// Stand-in for Unity's UI module (UnityEngine.UI): the graphics the scripts show and hide.
// Nothing is drawn; each keeps its text, sprite and colour.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    // Stand-in for Unity's scene manager: the scripts only name its namespace; scenes load
    // through Application.LoadLevel.
    public static class SceneManager { }
}
