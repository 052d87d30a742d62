// A plain stand-in for the Unity engine's UI module, not the engine itself: only what the scripts in
// src/ use.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        // The alpha that the last CrossFadeAlpha ends at, and when it ends on the host's clock.
        public float alpha = 1;
        public double fadeEnd;

        public Transform rectTransform => transform;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // A fade to the alpha that it already fades to ends no later than the one under way.
            fadeEnd = alpha == this.alpha ? System.Math.Min(fadeEnd, Time.time + duration) : Time.time + duration;
            this.alpha = alpha;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Dropdown : Behaviour
    {
        public int value;

        public void Hide() { }
    }

    public class Outline : Behaviour
    {
        public Vector2 effectDistance;
    }
}
