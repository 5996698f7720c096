// Stand-in for NGUI's UIScrollView and UIDragScrollView: dragging moves the scroll view (its panel's
// position, with the clip offset moved back) along its movement axes; ResetPosition moves it back to where
// it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);

    [System.NonSerialized] bool mStartSet;
    [System.NonSerialized] Vector3 mStartPosition;
    [System.NonSerialized] Vector2 mStartClipOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { RememberStart(); }

    void RememberStart()
    {
        if (mStartSet) return;
        mStartSet = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        if (p != null) mStartClipOffset = p.clipOffset;
    }

    public void MoveRelative(Vector3 relative)
    {
        RememberStart();
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    // A drag by delta, kept to the movement axes.
    public void Drag(Vector2 delta)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        Vector3 offset = new Vector3(delta.x, delta.y, 0f);
        if (movement == Movement.Horizontal) offset.y = 0f;
        else if (movement == Movement.Vertical) offset.x = 0f;
        else if (movement == Movement.Custom) offset = new Vector3(delta.x * customMovement.x, delta.y * customMovement.y, 0f);
        if (offset != Vector3.zero) MoveRelative(offset);
    }

    public void ResetPosition()
    {
        RememberStart();
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartClipOffset;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    void OnDrag(Vector2 delta)
    {
        if (scrollView != null && NGUITools.GetActive(this)) scrollView.Drag(delta);
    }
}
