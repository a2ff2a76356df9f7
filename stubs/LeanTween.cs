// Stand-in for the LeanTween library: move and scale tweens that really reach their target over their
// time, advanced by the engine stand-in's frames on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal Transform target;
    internal bool scale;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) => Add(rectTrans, false, to, time);
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject.transform, true, to, time);

    static LTDescr Add(Transform target, bool scale, Vector3 to, float time)
    {
        var tween = new LTDescr { target = target, scale = scale, from = scale ? target.localScale : target.localPosition, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    internal static void Step(float deltaTime)
    {
        foreach (var t in tweens.ToList())
        {
            t.elapsed += deltaTime;
            float k = Math.Min(1, t.elapsed / t.time), b = k - 1;
            // easeOutBack overshoots a little past the target, then settles on it.
            if (t.ease == LeanTweenType.easeOutBack) k = 1 + 2.70158f * b * b * b + 1.70158f * b * b;
            var value = t.from + (t.to - t.from) * k;
            if (t.scale) t.target.localScale = value; else t.target.localPosition = value;
            if (t.elapsed >= t.time || !t.target) tweens.Remove(t);
        }
    }
}
