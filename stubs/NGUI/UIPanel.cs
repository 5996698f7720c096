// Stand-in for NGUI's UIPanel (a group of widgets with its own alpha, depth and clip offset, kept as plain
// values), UIRoot (scales the UI to the screen as NGUI does) and UIDepth (a draw order kept on an object).
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;

    // The height of the screen in UI units (the app runs on a phone, so ConstrainedOnMobiles constrains).
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float initialAspect = (float)manualWidth / manualHeight;
            if (fitWidth && fitHeight) return initialAspect > aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
            if (fitWidth) return Mathf.RoundToInt(manualWidth / aspect);
            if (fitHeight) return manualHeight;
            return initialAspect < aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
        }
    }

    void Start() { UpdateScale(); }
    void Update() { UpdateScale(); }

    // The root is scaled so that the screen height is 2 world units, as NGUI's UI camera expects.
    public void UpdateScale()
    {
        int h = activeHeight;
        if (h > 0)
        {
            float size = 2f / h;
            transform.localScale = new Vector3(size, size, size);
        }
    }
}

public class UIDepth : MonoBehaviour
{
    public int Depth = 0;
}
