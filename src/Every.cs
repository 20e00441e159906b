/*
 * A time-based throttle. Reading IsTriggered returns true once the interval has passed since the
 * last trigger, or at once after it was set true, and each true read restarts the clock.
 */
using UnityEngine;

public class Every {
    private float interval;
    private float lastTrigger;
    private bool forced;

    public Every(float seconds) {
        interval = seconds;
        lastTrigger = Time.time;
    }

    public bool IsTriggered {
        get {
            if (!forced && Time.time - lastTrigger < interval) return false;
            forced = false;
            lastTrigger = Time.time;
            return true;
        }
        set { forced = value; }
    }
}
