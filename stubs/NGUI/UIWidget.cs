// Stand-in for NGUI's UIRect and UIWidget: the base of what NGUI draws. A widget keeps its color and
// alpha, depth and size; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    public virtual Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    // Keeping the aspect ratio, setting one side sets the other.
    public int width
    {
        get { return mWidth; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) return;
            mWidth = Mathf.Max(2, value);
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth) return;
            mHeight = Mathf.Max(2, value);
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    // Snaps the widget onto whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    // How far the pivot lies from the bottom left corner, 0 to 1 on each axis.
    public static Vector2 GetPivotOffset(Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == Pivot.Top || pv == Pivot.Center || pv == Pivot.Bottom) v.x = 0.5f;
        else if (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) v.x = 1f;
        if (pv == Pivot.Left || pv == Pivot.Center || pv == Pivot.Right) v.y = 0.5f;
        else if (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) v.y = 1f;
        return v;
    }
}
