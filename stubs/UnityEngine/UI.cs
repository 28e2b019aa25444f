// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image and CanvasScaler. Nothing is drawn;
// the host prints what they hold.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;

        /// <summary>
        /// Keeps the overlay canvas on this object centred on the screen, scaled between the width
        /// and the height ratios to the reference resolution by matchWidthOrHeight (in log space).
        /// </summary>
        void Update()
        {
            double widthScale = Math.Log(Screen.width / referenceResolution.x, 2);
            double heightScale = Math.Log(Screen.height / referenceResolution.y, 2);
            float scale = (float)Math.Pow(2, widthScale + (heightScale - widthScale) * matchWidthOrHeight);
            transform.localScale = new Vector3(scale, scale, scale);
            transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
