// Replacement for DOTween: DOMove and DOLocalMove move a transform linearly as frames play, then call OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening;

public class Tween : MonoBehaviour
{
    internal Vector3 from, to;
    internal float duration, elapsed;
    internal bool local;
    Action complete;

    public Tween OnComplete(Action action)
    {
        complete = action;
        return this;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = Math.Min(elapsed / duration, 1);
        Vector3 p = from + (to - from) * k;
        if (local) transform.localPosition = p;
        else transform.position = p;
        if (k < 1) return;
        enabled = false;
        complete?.Invoke();
    }
}

public static class TweenShortcuts
{
    public static Tween DOMove(this Transform t, Vector3 to, float duration) => Move(t, to, duration, false);
    public static Tween DOLocalMove(this Transform t, Vector3 to, float duration) => Move(t, to, duration, true);

    static Tween Move(Transform t, Vector3 to, float duration, bool local)
    {
        // Each call adds a Tween component, advanced only by Engine frames on an active object;
        // DOTween's tweens are not components.
        var tween = t.gameObject.AddComponent<Tween>();
        (tween.from, tween.to, tween.duration, tween.local) = (local ? t.localPosition : t.position, to, duration, local);
        return tween;
    }
}
