// Stand-in for Unity's UI (namespace UnityEngine.UI): the text, image, outline and scrollbar
// members that the scripts set. Nothing is drawn: the host's `show` prints what they hold.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1;

        // Clamped to 0..1, so a countdown that keeps subtracting stops at exactly 0.
        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0, 1);
        }
    }

    public class Outline : Behaviour { }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}
