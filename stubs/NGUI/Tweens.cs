// Stand-in for the NGUI tweens (UITweener, TweenScale, TweenPosition): a factor from 0 to 1 over duration, applied every frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public float duration = 1f;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;

    const float EndTolerance = 1e-4f;

    float m_Factor;
    bool m_Forward = true;

    public float tweenFactor
    {
        get { return m_Factor; }
    }

    // Back to the start of the current direction: 0 forward, 1 in reverse; applied at once.
    public void ResetToBeginning()
    {
        m_Factor = m_Forward ? 0f : 1f;
        OnUpdate(m_Factor);
    }

    public void PlayForward()
    {
        m_Forward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        m_Forward = false;
        enabled = true;
    }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float step = duration > 0f ? delta / duration : 1f;
        m_Factor += m_Forward ? step : -step;
        bool finished = false;
        switch (style)
        {
            case Style.Once:
                // Ends only at the end it is heading for; the tolerance absorbs float sums of deltaTime falling just short.
                if (m_Forward ? m_Factor >= 1f - EndTolerance : m_Factor <= EndTolerance)
                {
                    m_Factor = m_Forward ? 1f : 0f;
                    finished = true;
                }
                break;
            case Style.Loop:
                m_Factor -= Mathf.Floor(m_Factor);
                break;
            case Style.PingPong:
                // Turns around at each end, carrying the overshoot into the new direction.
                while (m_Factor > 1f || m_Factor < 0f)
                {
                    m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor;
                    m_Forward = !m_Forward;
                }
                break;
        }
        OnUpdate(m_Factor);
        if (finished)
        {
            enabled = false;
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
