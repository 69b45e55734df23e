// Stand-in for NGUI's UICamera: the UI event system's shared state; Notify delivers an event message to an object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public enum ClickNotification { None, Always, BasedOnDelta }
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }

    public class MouseOrTouch
    {
        public KeyCode key = KeyCode.None;
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime;
        public float clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted;
        public bool dragStarted;
        public int ignoreDelta;

        public float deltaTime { get { return Time.unscaledTime - pressTime; } }
        public bool isOverUI { get { return current != null; } }
    }

    public delegate void VoidDelegate(GameObject go);

    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static KeyCode currentKey = KeyCode.None;
    public static RaycastHit lastHit;
    public static Vector3 lastWorldPosition;
    public static Vector2 lastEventPosition;
    public static Vector2 lastTouchPosition { get { return lastEventPosition; } set { lastEventPosition = value; } }
    public static GameObject genericEventHandler;
    public static GameObject fallThrough;
    public static bool isDragging;
    public static bool inputHasFocus;
    public static VoidDelegate onClick;

    static GameObject msHovered;
    static GameObject msSelected;

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public bool allowMultiTouch = true;
    public float tooltipDelay = 1f;
    public float mouseDragThreshold = 4f;
    public float touchDragThreshold = 40f;

    public static GameObject hoveredObject
    {
        get { return msHovered; }
        set { msHovered = value; }
    }

    public static GameObject selectedObject
    {
        get { return msSelected; }
        set
        {
            if (msSelected == value) return;
            if (msSelected != null) Notify(msSelected, "OnSelect", false);
            msSelected = value;
            if (msSelected != null) Notify(msSelected, "OnSelect", true);
        }
    }

    public static bool isOverUI { get { return msHovered != null; } }

    public static Camera mainCamera { get { return currentCamera != null ? currentCamera : Camera.main; } }

    public static UICamera FindCameraForLayer(int layer)
    {
        // NGUI returns the UICamera whose camera's culling mask includes the layer. This stub
        // ignores the layer and returns the first UICamera it finds, or null if there is none.
        foreach (UICamera c in FindObjectsOfType<UICamera>()) return c;
        return null;
    }

    /// <summary>Sends an event message (OnClick, OnPress, ...) to an object and to the generic handler.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        MouseOrTouch previous = currentTouch;
        // NGUI's Notify does not create a touch. When none is current, this stub makes one aimed
        // at the target for the length of the send, so handlers reading currentTouch see the
        // target object, and then puts the previous value back.
        if (currentTouch == null) currentTouch = new MouseOrTouch { current = go, pressed = go, last = go };
        try
        {
            if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            if (genericEventHandler != null && genericEventHandler != go)
            {
                if (obj == null) genericEventHandler.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
                else genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
            if (funcName == "OnClick" && onClick != null) onClick(go);
        }
        finally
        {
            currentTouch = previous;
        }
    }

    public static bool IsHighlighted(GameObject go) { return msHovered == go; }
    public static bool IsPressed(GameObject go) { return currentTouch != null && currentTouch.pressed == go; }

    internal static void ResetState()
    {
        current = null;
        currentCamera = null;
        currentTouch = null;
        currentTouchID = -100;
        lastHit = default(RaycastHit);
        genericEventHandler = null;
        fallThrough = null;
        isDragging = false;
        inputHasFocus = false;
        onClick = null;
        msHovered = null;
        msSelected = null;
    }

    void Awake()
    {
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
        if (current == null) current = this;
    }
}
