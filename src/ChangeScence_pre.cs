using UnityEngine;

/// <summary>
/// The scene-change animation. Shown, it plays and then calls OnChangeAnimPlayEnd on CallObj, which
/// goes on to load; hidden, it plays out and goes away.
/// </summary>
public class ChangeScence_pre : ViewBase
{
    public GameObject CallObj;
    public TweenAlpha AnimTween;
    private float m_AnimTime = 0.5f;

    public void F_ShowAAnim(bool isShow)
    {
        AnimTween.Play(isShow);
        if (isShow)
        {
            Invoke("AnimPlayEnd", m_AnimTime);
        }
        else
        {
            Destroy(gameObject, m_AnimTime);
        }
    }

    void AnimPlayEnd()
    {
        CallObj.SendMessage("OnChangeAnimPlayEnd");
    }
}
