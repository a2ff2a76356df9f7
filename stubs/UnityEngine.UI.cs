// Part of the Unity engine stand-in: the UI components the scripts read and write. Nothing is drawn;
// host/ prints them with its `screen` command.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        [SerializeField] float fill = 1;

        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
