// Plain stand-in of TextMesh Pro's 3D text component (TMPro.TextMeshPro), for running the game's scripts without Unity.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }
}
