// Stand-in for Unity's UI (UnityEngine.UI): the widgets hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}
