// Stand-in for the NGUI widgets the scripts use: plain components that hold their state and draw
// nothing. Not NGUI itself.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
    public void MakePixelPerfect() { transform.localScale = new Vector3(1f, 1f, 1f); }
}

public class UITexture : UIWidget
{
    public Material material = new Material();
}

/// <summary>An atlas: its sprite names and the material that holds its texture.</summary>
public class UIAtlas : Object
{
    public List<string> sprites = new List<string>();
    public Material spriteMaterial = new Material();
    public List<string> GetListOfSprites() { return sprites; }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UIScrollBar : MonoBehaviour
{
    public float scrollValue;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();
    public OnDragFinished onDragFinished;
}

public class SpringPanel : MonoBehaviour { }

/// <summary>A tween that jumps to its end: playing forward gives "to", backward gives "from".</summary>
public class UITweener : MonoBehaviour
{
    public bool forward = true;
    public void Reset() { forward = true; }
    public void Play(bool forward)
    {
        this.forward = forward;
        Apply(forward);
    }
    protected virtual void Apply(bool atEnd) { }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Apply(bool atEnd)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color.a = atEnd ? to : from;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(bool atEnd) { transform.localPosition = atEnd ? to : from; }
}
