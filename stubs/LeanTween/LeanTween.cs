// Small working replacement of the LeanTween tween library, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only six ease types exist in this stub, unlike LeanTween, whose LeanTweenType has many more,
/// such as easeOutQuad and the loop types once, clamp and pingPong.
/// </summary>
public enum LeanTweenType { linear, easeInCubic, easeInOutCubic, easeOutExpo, easeInBack, easeOutBack }

public class LTDescr
{
    public int id;
    internal GameObject go;
    internal float time, delay, elapsed;
    internal int legs = 1; // passes from start to target or back; -1 = for ever
    internal bool pingPong, ignoreTimeScale, started, dead;
    internal LeanTweenType ease;
    internal Action begin, onStart;
    internal Action<float> apply;
    internal Action<object> onComplete;
    internal object param;

    public LTDescr setDelay(float d) { delay = d; return this; }
    public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
    public LTDescr setEaseInCubic() { return setEase(LeanTweenType.easeInCubic); }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setEaseInBack() { return setEase(LeanTweenType.easeInBack); }
    public LTDescr setEaseInOutCubic() { return setEase(LeanTweenType.easeInOutCubic); }
    public LTDescr setLoopPingPong(int n) { pingPong = true; legs = n < 0 ? -1 : Math.Max(1, 2 * n); return this; }
    public LTDescr setLoopClamp(int n) { pingPong = false; legs = n < 0 ? -1 : Math.Max(1, n); return this; }
    public LTDescr setIgnoreTimeScale(bool b) { ignoreTimeScale = b; return this; }
    public LTDescr setOnStart(Action a) { onStart = a; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a == null ? null : (Action<object>)(o => a()); return this; }
    public LTDescr setOnComplete(Action<object> a) { onComplete = a; return this; }
    public LTDescr setOnCompleteParam(object p) { param = p; return this; }

    internal static float Ease(LeanTweenType e, float t)
    {
        const float c1 = 1.70158f, c3 = c1 + 1;
        if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
        switch (e)
        {
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeInOutCubic: return t < .5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
            case LeanTweenType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeInBack: return c3 * t * t * t - c1 * t * t;
            case LeanTweenType.easeOutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
            default: return t;
        }
    }

    // Advances by dt; returns true when the tween has ended.
    internal bool Advance(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > 0) return false;
            started = true;
            dt = -delay;
            if (begin != null) begin();
            if (onStart != null) onStart();
            if (dead) return false;
        }
        elapsed += dt;
        if (legs < 0 && time > 0) elapsed %= 2 * time;
        bool done = legs >= 0 && elapsed >= time * legs;
        float p = 1;
        if (done) p = pingPong && legs % 2 == 0 ? 0 : 1;
        else if (time > 0)
        {
            int leg = (int)(elapsed / time);
            float f = elapsed / time - leg;
            p = pingPong && leg % 2 == 1 ? 1 - f : f;
        }
        if (apply != null) apply(Ease(ease, p));
        return done;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static Updater updater;
    static int lastId;

    class Updater : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr d in tweens.ToArray())
            {
                if (d.dead) continue;
                if (d.go == null) { Remove(d); continue; }
                if (d.Advance(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) && !d.dead)
                {
                    Remove(d);
                    if (d.onComplete != null) d.onComplete(d.param);
                }
            }
        }
    }

    static void Remove(LTDescr d) { d.dead = true; tweens.Remove(d); }

    static LTDescr Add(GameObject go, float time)
    {
        if (updater == null) updater = new GameObject("~LeanTween").AddComponent<Updater>();
        LTDescr d = new LTDescr { id = ++lastId, go = go, time = time };
        tweens.Add(d);
        return d;
    }

    static LTDescr Num(GameObject go, float time, Func<float> get, Action<float> set, float to)
    {
        LTDescr d = Add(go, time);
        float from = 0;
        d.begin = () => from = get();
        d.apply = r => set(r == 1 ? to : r == 0 ? from : from + (to - from) * r);
        return d;
    }

    static LTDescr Vec(GameObject go, float time, Func<Vector3> get, Action<Vector3> set, Vector3 to)
    {
        LTDescr d = Add(go, time);
        Vector3 from = Vector3.zero;
        d.begin = () => from = get();
        d.apply = r => set(r == 1 ? to : r == 0 ? from : from + (to - from) * r);
        return d;
    }

    static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
    static Vector3 Put(Vector3 v, int axis, float f)
    {
        if (axis == 0) v.x = f; else if (axis == 1) v.y = f; else v.z = f;
        return v;
    }

    static LTDescr Local(GameObject go, int axis, float to, float time)
    {
        Transform t = go.transform;
        return Num(go, time, () => Get(t.localPosition, axis), f => t.localPosition = Put(t.localPosition, axis, f), to);
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Vec(go, time, () => t.position, v => t.position = v, to);
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Vec(go, time, () => t.localPosition, v => t.localPosition = v, to);
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time) { return Local(go, 0, to, time); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { return Local(go, 1, to, time); }
    public static LTDescr moveLocalZ(GameObject go, float to, float time) { return Local(go, 2, to, time); }

    public static LTDescr moveZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Num(go, time, () => t.position.z, f => t.position = Put(t.position, 2, f), to);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Vec(go, time, () => t.localScale, v => t.localScale = v, to);
    }

    public static LTDescr value(GameObject go, Action<float> callback, float from, float to, float time)
    {
        return Num(go, time, () => from, callback, to);
    }

    public static LTDescr alpha(GameObject go, float to, float time)
    {
        UnityEngine.UI.Graphic g = go.GetComponent<UnityEngine.UI.Graphic>();
        TextMesh m = go.GetComponent<TextMesh>();
        SpriteRenderer s = go.GetComponent<SpriteRenderer>();
        Func<Color> get = () => g != null ? g.color : m != null ? m.color : s != null ? s.color : Color.white;
        return Num(go, time, () => get().a, a =>
        {
            Color c = get();
            c.a = a;
            if (g != null) g.color = c; else if (m != null) m.color = c; else if (s != null) s.color = c;
        }, to);
    }

    public static LTDescr delayedCall(GameObject go, float delay, Action<object> callback)
    {
        return Add(go, delay).setOnComplete(callback);
    }

    public static void cancel(GameObject go) { tweens.FindAll(d => ReferenceEquals(d.go, go)).ForEach(Remove); }
    public static void cancel(int id) { tweens.FindAll(d => d.id == id).ForEach(Remove); }
    public static bool isTweening(GameObject go) { return go != null && tweens.Exists(d => ReferenceEquals(d.go, go)); }
}
