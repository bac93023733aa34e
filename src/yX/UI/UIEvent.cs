using UnityEngine;

namespace yX.UI
{
    /// <summary>
    /// Sits on each clickable object and hands NGUI's click to the UIButtonListenner above it.
    /// </summary>
    public class UIEvent : MonoBehaviour
    {
        void OnClick()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                UIButtonListenner listener = t.GetComponent<UIButtonListenner>();
                if (listener != null)
                {
                    listener.ButtonClick(this);
                    return;
                }
            }
        }
    }
}
