// Replacement for LeanTween, written from its callers: scale (with ping-pong loops) and delayed calls, run over frames by a hidden runner kept across scenes and made again if destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal Action onComplete;
    internal int legs = 1;
    bool ignoreTimeScale, started, reverse;

    public LTDescr setLoopPingPong(int loops) { legs = 2 * loops; return this; }

    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }

    internal bool Step()
    {
        bool scaling = !ReferenceEquals(target, null);
        if (scaling && target == null) return true;
        if (!started && scaling) from = target.transform.localScale;
        started = true;
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (scaling) target.transform.localScale = Vector3.Lerp(from, to, reverse ? 1f - t : t);
        if (t < 1f) return false;
        if (--legs <= 0) return true;
        elapsed = 0f;
        reverse = !reverse;
        return false;
    }
}

public static class LeanTween
{
    class Runner : MonoBehaviour
    {
        public readonly List<LTDescr> tweens = new List<LTDescr>();

        void Update()
        {
            foreach (LTDescr d in tweens.ToArray())
            {
                if (!d.Step()) continue;
                tweens.Remove(d);
                if (d.onComplete != null) d.onComplete();
            }
        }
    }

    static Runner runner;

    static LTDescr Add(LTDescr d)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        runner.tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject target, Vector3 to, float time) { return Add(new LTDescr { target = target, to = to, time = time }); }

    public static LTDescr delayedCall(float delay, Action callback) { return Add(new LTDescr { time = delay, onComplete = callback }); }
}
