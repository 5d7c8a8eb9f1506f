// Stand-in for NGUI's widgets (global namespace, as NGUI has them), with only the members the
// game calls. Nothing is drawn: the host's `look` reads the widgets instead.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName = string.Empty;
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UIInput : MonoBehaviour
{
    public string text = string.Empty;
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;

    // A click checks this box and unchecks the boxes beside it, its radio group.
    void OnClick()
    {
        if (!enabled)
            return;
        Transform parent = transform.parent;
        if (parent != null)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                UICheckbox other = parent.GetChild(i).GetComponent<UICheckbox>();
                if (other != null && other != this)
                    other.isChecked = false;
            }
        }
        isChecked = true;
    }
}

public class UIButton : MonoBehaviour
{
    // Whether the button shows its disabled colour.
    public bool isDimmed { get; private set; }

    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        isDimmed = !shouldBeEnabled;
    }
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonOffset : MonoBehaviour
{
}

public class UIButtonSound : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;
}
