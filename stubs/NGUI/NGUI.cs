// Stand-in for the NGUI plug-in: UISprite, UILabel, UISlider and UIEventListener, with the members
// that src/ calls. Nothing is drawn; fillAmount and value are clamped to 0..1, as NGUI does.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName = string.Empty;
    public Color color = Color.white;
    public int width;
    public int height;
    private float m_FillAmount = 1;

    public float fillAmount
    {
        get { return m_FillAmount; }
        set { m_FillAmount = Mathf.Clamp01(value); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UISlider : MonoBehaviour
{
    private float m_Value = 1;

    public float value
    {
        get { return m_Value; }
        set { m_Value = Mathf.Clamp01(value); }
    }
}

/// <summary>Fires onClick when its object gets OnClick.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
