// Stand-ins for the camera image-effect scripts: Standard Assets' UnityStandardAssets.ImageEffects.Blur
// and the project's ColorCorrectionComponent. There is no rendering here, so they only hold the settings
// the scripts give them.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public int iterations = 3;
        public float blurSpread = 0.6f;
        public Shader blurShader;
    }
}

public class ColorCorrectionComponent : MonoBehaviour
{
    public Shader colorCorrectionShader;
    public float luminance = 1f;
    public Color colorTint = Color.white;
    public Color darkAdd = Color.black;
}
