// Replacement for iTween, written from its callers: a tween is a component on the target that runs over frames (scale, move, value, shake) with delay/time/ease/loop/name/islocal/ignoretimescale and onstart/onupdate/oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutElastic, easeInSine, easeInBack, easeOutBack, easeInOutCubic, linear }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Scale, Move, Value, Shake }

    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    Hashtable args;
    string tweenName;
    float delay, time, elapsed;
    EaseType ease;
    LoopType loop;
    bool local, ignoreTimeScale, begun, reverse, stopped;
    Vector3 from, to;
    object value;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in running.ToArray())
            if (t != null && t.gameObject == target && t.tweenName == name) t.Stop();
    }

    static void Launch(GameObject target, Hashtable hash, Kind kind)
    {
        running.RemoveAll(t => t == null);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable(hash, StringComparer.OrdinalIgnoreCase);
        tween.tweenName = tween.args["name"] as string;
        tween.delay = tween.Number("delay", 0f);
        tween.time = tween.Number("time", 1f);
        tween.ease = tween.args["easetype"] is EaseType ? (EaseType)tween.args["easetype"] : EaseType.linear;
        tween.loop = tween.args["looptype"] is LoopType ? (LoopType)tween.args["looptype"] : LoopType.none;
        tween.local = tween.args["islocal"] is bool && (bool)tween.args["islocal"];
        tween.ignoreTimeScale = tween.args["ignoretimescale"] is bool && (bool)tween.args["ignoretimescale"];
        running.Add(tween);
    }

    float Number(string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

    Vector3 Target(Vector3 v) { return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z)); }

    void Update()
    {
        if (stopped) return;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f) { delay -= dt; return; }
        if (!begun) Begin();
        elapsed += dt;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(reverse ? 1f - t : t);
        Call("onupdate");
        if (t < 1f || stopped) return;
        if (loop == LoopType.none) { Call("oncomplete"); Stop(); return; }
        elapsed = 0f;
        if (loop == LoopType.pingPong) reverse = !reverse;
    }

    void Begin()
    {
        begun = true;
        if (kind == Kind.Scale) from = transform.localScale;
        if (kind == Kind.Move) from = local ? transform.localPosition : transform.position;
        if (kind == Kind.Shake) from = transform.localEulerAngles;
        to = Target(kind == Kind.Shake ? Vector3.zero : from);
        value = args["from"];
        Call("onstart");
    }

    void Apply(float k)
    {
        float e = Ease(k);
        switch (kind)
        {
            case Kind.Scale: transform.localScale = from + (to - from) * e; break;
            case Kind.Move:
                if (local) transform.localPosition = from + (to - from) * e;
                else transform.position = from + (to - from) * e;
                break;
            case Kind.Shake:
                float s = 1f - k;
                transform.localEulerAngles = from + new Vector3(UnityEngine.Random.Range(-to.x, to.x) * s, UnityEngine.Random.Range(-to.y, to.y) * s, UnityEngine.Random.Range(-to.z, to.z) * s);
                break;
            case Kind.Value:
                object a = args["from"], b = args["to"];
                if (a is Color) value = Color.Lerp((Color)a, (Color)b, e);
                else if (a is int) value = Mathf.RoundToInt((int)a + (Convert.ToSingle(b) - (int)a) * e);
                else value = Convert.ToSingle(a) + (Convert.ToSingle(b) - Convert.ToSingle(a)) * e;
                break;
        }
    }

    float Ease(float t)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack: t -= 1f; return t * t * ((back + 1f) * t + back) + 1f;
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
            case EaseType.easeOutElastic:
                return t <= 0f || t >= 1f ? t : (float)Math.Pow(2, -10 * t) * Mathf.Sin((t * 10f - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
            default: return t;
        }
    }

    void Call(string key)
    {
        // Only an Action<object> callback is run; a callback given as a method-name string, which
        // iTween sends to the target by SendMessage, is silently skipped here.
        var callback = args[key] as Action<object>;
        if (callback != null) callback(value);
    }

    void Stop()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDisable()
    {
        if (!stopped) Stop();
    }
}
