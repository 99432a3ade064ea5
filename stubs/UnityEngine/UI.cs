// Stand-in for the Unity engine: the UI, event system and scene management types the scripts name.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public Text textComponent;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1;
        public bool wholeNumbers;
        float current;

        /// <summary>Clamped to the slider's range and rounded where it takes whole numbers.</summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(wholeNumbers ? (float)System.Math.Round(value) : value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        void Awake() => current = this;

        /// <summary>The host feeds no pointer over the UI: its buttons are pressed by command.</summary>
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only named by the scripts' using lines; they load scenes through Application.LoadLevel.</summary>
    public static class SceneManager { }
}
