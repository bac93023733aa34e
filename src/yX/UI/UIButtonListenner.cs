using System.Collections.Generic;
using UnityEngine;

namespace yX.UI
{
    /// <summary>
    /// Takes the clicks of the UIEvents below it, and shows and hides panels.
    /// </summary>
    public class UIButtonListenner : MonoBehaviour
    {
        private List<UIPanel> fading = new List<UIPanel>();
        public virtual void Awake()
        {
        }
        /// <summary>
        /// Returns true when the click is handled.
        /// </summary>
        public virtual bool ButtonClick(UIEvent button)
        {
            return false;
        }
        /// <summary>
        /// Shows g and fades the nearest panel at or above it in, from its alpha up to 1.
        /// </summary>
        public void on(GameObject g)
        {
            g.SetActiveRecursive(true);
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                UIPanel panel = t.GetComponent<UIPanel>();
                if (panel != null)
                {
                    if (!fading.Contains(panel))
                    {
                        fading.Add(panel);
                    }
                    return;
                }
            }
        }
        public void off(GameObject g)
        {
            g.SetActiveRecursive(false);
        }
        void Update()
        {
            foreach (UIPanel panel in fading.ToArray())
            {
                panel.alpha = Mathf.Clamp(panel.alpha + Time.deltaTime * 4, 0, 1);
                if (panel.alpha >= 1)
                {
                    fading.Remove(panel);
                }
            }
        }
    }
}
