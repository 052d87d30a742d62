// A plain stand-in for the Unity engine's UI module, not the engine itself: only what the scripts in
// src/ use.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        // The alpha that the last CrossFadeAlpha ends at.
        public float alpha = 1;

        public Transform rectTransform => transform;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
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
