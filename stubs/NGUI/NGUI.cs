// Stand-in for the NGUI user-interface library: the widgets and members the game's scripts call.
// Nothing is drawn; each widget keeps the values set on it, and the host's `show` prints them.
using System;
using System.Reflection;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public float relative, absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = absolute;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    [SerializeField] float fill = 1f;

    /// <summary>Clamped to 0..1, as NGUI does.</summary>
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIScrollView : MonoBehaviour
{
    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

/// <summary>Lays its active children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
        }
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state;
    public Color defaultColor = Color.white;
    public Color color = Color.white;

    public void ResetDefaultColor() { color = defaultColor; }
}

public class UIButton : UIButtonColor
{
    public bool isEnabled
    {
        get { return enabled && state != State.Disabled; }
        set
        {
            enabled = value;
            state = value ? State.Normal : State.Disabled;
        }
    }
}

public class UIProgressBar : UIWidget
{
    [SerializeField] float mValue = 1f;

    /// <summary>Kept between 0 and 1.</summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

/// <summary>Plays from the start each time it is enabled, over duration seconds of real time, then
/// turns itself off.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;

    void OnEnable() { factor = 0f; }

    void Update()
    {
        factor = duration > 0f ? Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration) : 1f;
        Sample(factor);
        if (factor >= 1f) enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, f);
    }
}

/// <summary>A method of a behaviour, called by name.</summary>
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (target == null) return false;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null) return false;
        m.Invoke(target, null);
        return true;
    }
}

public static class NGUITools
{
    /// <summary>NGUI keeps the sound volume in PlayerPrefs under "Sound".</summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }
}
