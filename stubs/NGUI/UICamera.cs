// Stand-in for NGUI's UICamera: the event system of NGUI. It sends the engine messages NGUI sends to the
// touched object's scripts (OnPress, OnClick, OnDoubleClick, OnDragStart, OnDrag, OnDragEnd, OnHover,
// OnSelect, OnNavigate) and keeps NGUI's static event state (hovered and selected object, current touch,
// current camera, last event position). A tap or drag is delivered through SimulateTap/SimulateDrag (the
// player program's input); arrow keys and Return are read from Input by the first enabled UICamera, as NGUI
// does for keyboard navigation.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    // One finger (or the keyboard) and what it is doing.
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool dragStarted;
    }

    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    // Enabled UICameras; the first one reads the keyboard.
    public static List<UICamera> list = new List<UICamera>();

    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static Vector2 lastEventPosition;
    public static KeyCodeDelegate onNavigate;

    public bool useKeyboard = true;

    static GameObject mHover;
    static GameObject mSelected;
    static GameObject mLastClicked;
    static readonly MouseOrTouch mTouch = new MouseOrTouch();
    static readonly MouseOrTouch mController = new MouseOrTouch();

    [ModuleInitializer]
    internal static void HookReset()
    {
        EngineLoop.Resetting += () =>
        {
            list.Clear();
            current = null;
            currentCamera = null;
            currentTouch = null;
            currentTouchID = -100;
            lastEventPosition = Vector2.zero;
            onNavigate = null;
            mHover = mSelected = mLastClicked = null;
            UITweener.current = null;
            UIKeyNavigation.list.Clear();
            InvDatabase.Clear();
        };
    }

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    // While a touch is handled, the object under the finger; otherwise the object set (keyboard highlight).
    // Setting it sends OnHover(false) to the old object and OnHover(true) to the new one.
    public static GameObject hoveredObject
    {
        get
        {
            if (currentTouch != null && currentTouch != mController) return currentTouch.current;
            return mHover != null ? mHover : null;
        }
        set
        {
            if (mHover == value) return;
            if (mHover != null) Notify(mHover, "OnHover", false);
            mHover = value;
            mController.current = value;
            if (mHover != null) Notify(mHover, "OnHover", true);
        }
    }

    // The object last pressed (or set); a change sends OnSelect(false) and OnSelect(true).
    public static GameObject selectedObject
    {
        get { return mSelected != null ? mSelected : null; }
        set
        {
            if (mSelected == value) return;
            if (mSelected != null) Notify(mSelected, "OnSelect", false);
            mSelected = value;
            if (mSelected != null) Notify(mSelected, "OnSelect", true);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    // Sends an event to the scripts of an active object.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // The UICamera that sees the layer, else the first one.
    public static UICamera FindCameraForLayer(int layer)
    {
        foreach (UICamera cam in list)
        {
            Camera c = cam != null ? cam.cachedCamera : null;
            if (c != null && (c.cullingMask & (1 << layer)) != 0) return cam;
        }
        return list.Count > 0 ? list[0] : null;
    }

    // An object takes a touch when it is active and, if it has colliders, one of them is enabled.
    static bool Touchable(GameObject go)
    {
        if (!NGUITools.GetActive(go)) return false;
        Collider[] cols = go.GetComponents<Collider>();
        if (cols.Length == 0) return true;
        foreach (Collider c in cols) if (c.enabled) return true;
        return false;
    }

    // Starts a touch on go at pos (its screen position when null).
    static void BeginTouch(GameObject go, Vector2? pos)
    {
        current = FindCameraForLayer(go.layer);
        currentCamera = current != null ? current.cachedCamera : Camera.main;
        Vector2 p = pos ?? (currentCamera != null ? (Vector2)currentCamera.WorldToScreenPoint(go.transform.position) : Vector2.zero);
        currentTouchID = 0;
        currentTouch = mTouch;
        mTouch.pos = mTouch.lastPos = p;
        mTouch.delta = mTouch.totalDelta = Vector2.zero;
        mTouch.current = go;
        lastEventPosition = p;
        Press();
    }

    static void Press()
    {
        MouseOrTouch t = currentTouch;
        t.pressed = t.current;
        t.dragged = t.current;
        t.clickNotification = ClickNotification.Always;
        t.dragStarted = false;
        Notify(t.pressed, "OnPress", true);
        selectedObject = t.pressed;
    }

    // Ends the current touch: drag end, OnPress(false), then OnDrop to the object a drag ended on, or OnClick
    // (and OnDoubleClick on a second quick click of the same object) when the press stayed a click.
    static void Release()
    {
        MouseOrTouch t = currentTouch;
        if (t.dragStarted) Notify(t.dragged, "OnDragEnd", null);
        Notify(t.pressed, "OnPress", false);
        if (t.dragStarted && t.current != t.dragged) Notify(t.current, "OnDrop", t.dragged);
        else if (t.clickNotification != ClickNotification.None && t.pressed == t.current && t.pressed != null)
        {
            float time = Time.unscaledTime;
            Notify(t.pressed, "OnClick", null);
            if (mLastClicked == t.pressed && t.clickTime + 0.35f > time) Notify(t.pressed, "OnDoubleClick", null);
            t.clickTime = time;
            mLastClicked = t.pressed;
        }
        t.dragStarted = false;
        t.pressed = null;
        t.dragged = null;
        currentTouch = null;
        currentTouchID = -100;
    }

    /// <summary>A finger tapping go (at its screen position, or at pos): OnPress(true), selection, OnPress(false),
    /// OnClick. False when go can't be touched (inactive, or its colliders are all disabled).</summary>
    public static bool SimulateTap(GameObject go) { return SimulateTap(go, null); }

    public static bool SimulateTap(GameObject go, Vector2? pos)
    {
        if (!Touchable(go)) return false;
        BeginTouch(go, pos);
        Release();
        return true;
    }

    /// <summary>A finger pressing go, dragging by delta (screen pixels) and lifting: OnPress(true),
    /// OnDragStart, OnDrag(delta), OnDragEnd, OnPress(false), and OnDrop(go) to another object the finger
    /// ends on (found by a raycast of the camera); no click. False when go can't be touched.</summary>
    public static bool SimulateDrag(GameObject go, Vector2 delta) { return SimulateDrag(go, delta, null); }

    public static bool SimulateDrag(GameObject go, Vector2 delta, Vector2? pos)
    {
        if (!Touchable(go)) return false;
        BeginTouch(go, pos);
        MouseOrTouch t = currentTouch;
        t.dragStarted = true;
        t.clickNotification = ClickNotification.None;
        Notify(t.dragged, "OnDragStart", null);
        t.lastPos = t.pos;
        t.pos += delta;
        t.delta = delta;
        t.totalDelta += delta;
        lastEventPosition = t.pos;
        t.current = ObjectAt(t.pos) ?? go;
        Notify(t.dragged, "OnDrag", delta);
        Release();
        return true;
    }

    // The object whose collider is under a screen position, seen by the current camera.
    static GameObject ObjectAt(Vector2 pos)
    {
        if (currentCamera == null) return null;
        Ray ray = currentCamera.ScreenPointToRay(pos);
        float dist = currentCamera.farClipPlane - currentCamera.nearClipPlane;
        return Physics.Raycast(ray, out RaycastHit hit, dist, currentCamera.cullingMask) ? hit.collider.gameObject : null;
    }

    // The keyboard (or controller) highlight: the hovered object, else the selected one.
    static GameObject NavigationTarget() { return mHover != null ? mHover : selectedObject; }

    void Update()
    {
        if (!useKeyboard || list.Count == 0 || list[0] != this) return;
        foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow })
        {
            if (!Input.GetKeyDown(key)) continue;
            current = this;
            currentCamera = cachedCamera;
            currentTouchID = -3;
            currentTouch = mController;
            GameObject go = NavigationTarget();
            if (go != null) Notify(go, "OnNavigate", key);
            onNavigate?.Invoke(go, key);
            currentTouch = null;
            currentTouchID = -100;
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            GameObject go = NavigationTarget();
            if (go == null || !Touchable(go)) return;
            current = this;
            currentCamera = cachedCamera;
            currentTouchID = -3;
            currentTouch = mController;
            mController.current = go;
            mController.delta = mController.totalDelta = Vector2.zero;
            Press();
            Release();
        }
    }
}
