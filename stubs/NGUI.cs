// Stand-in for NGUI (the widget library): the widget fields that the menu's code reads and writes, and the
// event listener that NGUI's OnPress and OnDrag messages drive. Nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UITable : MonoBehaviour
{
    public bool repositionNow, show;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public bool isSelected;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
    }
}
