// Plain stand-in of Unity's UI package (UnityEngine.UI) and of the SceneManagement namespace, for running the game's scripts without Unity.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1;
        public float value;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = Color.black;
    }
}

namespace UnityEngine.SceneManagement
{
    static class SceneManager
    {
    }
}
