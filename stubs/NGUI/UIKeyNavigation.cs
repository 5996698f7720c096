// Stand-in for NGUI's UIKeyNavigation: arrow-key (controller) navigation between objects. Each direction
// goes to its explicit link if that is active, else (unless constrained) to the nearest enabled navigation
// object that way; OnNavigate moves UICamera's highlight (hoveredObject) there.
using System.Collections.Generic;
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
    public enum Constraint { None, Vertical, Horizontal, Explicit }

    // The enabled navigation objects.
    public static List<UIKeyNavigation> list = new List<UIKeyNavigation>();

    public Constraint constraint = Constraint.None;
    public GameObject onUp;
    public GameObject onDown;
    public GameObject onLeft;
    public GameObject onRight;

    protected virtual void OnEnable() { list.Add(this); }

    protected virtual void OnDisable() { list.Remove(this); }

    public GameObject GetLeft()
    {
        if (NGUITools.GetActive(onLeft)) return onLeft;
        if (constraint == Constraint.Vertical || constraint == Constraint.Explicit) return null;
        return Get(Vector3.left, 1f, 2f);
    }

    public GameObject GetRight()
    {
        if (NGUITools.GetActive(onRight)) return onRight;
        if (constraint == Constraint.Vertical || constraint == Constraint.Explicit) return null;
        return Get(Vector3.right, 1f, 2f);
    }

    public GameObject GetUp()
    {
        if (NGUITools.GetActive(onUp)) return onUp;
        if (constraint == Constraint.Horizontal || constraint == Constraint.Explicit) return null;
        return Get(Vector3.up, 2f, 1f);
    }

    public GameObject GetDown()
    {
        if (NGUITools.GetActive(onDown)) return onDown;
        if (constraint == Constraint.Horizontal || constraint == Constraint.Explicit) return null;
        return Get(Vector3.down, 2f, 1f);
    }

    // The nearest other navigation object within 45 degrees of the direction, distances weighted by x and y.
    public GameObject Get(Vector3 myDir, float x = 1f, float y = 1f)
    {
        Transform t = transform;
        myDir = t.TransformDirection(myDir);
        Vector3 myCenter = t.position;
        float min = float.MaxValue;
        GameObject go = null;
        foreach (UIKeyNavigation nav in list)
        {
            if (nav == this || nav == null || nav.constraint == Constraint.Explicit) continue;
            UIWidget widget = nav.GetComponent<UIWidget>();
            if (widget != null && widget.alpha == 0f) continue;
            // Transform positions are compared here, while NGUI's UIKeyNavigation measures from
            // each object's widget center.
            Vector3 dir = nav.transform.position - myCenter;
            if (dir.sqrMagnitude == 0f || Vector3.Dot(myDir, dir.normalized) < 0.707f) continue;
            dir = t.InverseTransformDirection(dir);
            dir.x *= x;
            dir.y *= y;
            float mag = dir.sqrMagnitude;
            if (mag > min) continue;
            go = nav.gameObject;
            min = mag;
        }
        return go;
    }

    protected virtual void OnNavigate(KeyCode key)
    {
        if (!NGUITools.GetActive(this)) return;
        GameObject go = null;
        switch (key)
        {
            case KeyCode.LeftArrow: go = GetLeft(); break;
            case KeyCode.RightArrow: go = GetRight(); break;
            case KeyCode.UpArrow: go = GetUp(); break;
            case KeyCode.DownArrow: go = GetDown(); break;
        }
        if (go != null) UICamera.hoveredObject = go;
    }
}
