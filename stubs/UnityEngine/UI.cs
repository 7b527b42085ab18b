// Stand-in for the Unity UI package (UnityEngine.UI) and SceneManagement.
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    /// <summary>
    /// Unlike Unity's Button, this stub has no onClick event.
    /// </summary>
    public class Button : Behaviour { }

    public class InputField : Behaviour {
        public string text = "";
    }

    public class Dropdown : Behaviour {
        public List<OptionData> options = new List<OptionData>();
        public int value;

        public class OptionData {
            public string text;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // at the end of the frame
        public static void LoadScene(int sceneBuildIndex) { Player.nextScene = sceneBuildIndex; }
    }
}
