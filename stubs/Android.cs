// Stand-in for Unity's Android bridge: AndroidJavaClass logs Java calls (the rewarded-video SDK rewards at once, the billing SDK answers unpaid); AndroidJNI reads a small table of Java static fields.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        /// <summary>
        /// Releases nothing in this stub, whereas Unity's Dispose frees the Java class reference.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Makes no JNI call: it only logs, and imitates two method names. Unity's CallStatic
        /// invokes the named Java static method.
        /// </summary>
        public void CallStatic(string method, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + method + "(" + string.Join(", ", args) + ")");
            if (method == "startRewardVideoActivity")
            {
                GameObject target = GameObject.Find((string)args[0]);
                if (target == null) Debug.LogError("rewarded-video SDK: no object named " + args[0] + " to reward");
                else target.SendMessage("onRewarded", "rewardedvideo");
            }
            else if (method == "doPay")
                Debug.Log("billing SDK: payment for " + args[0] + " not made, nothing bought");
        }
    }

    public static class AndroidJNI
    {
        static readonly Dictionary<string, int> staticIntFields = new Dictionary<string, int> { { "android.os.Build$VERSION.SDK_INT", 28 } };
        static readonly List<string> handles = new List<string> { null };

        static IntPtr Handle(string name)
        {
            if (!handles.Contains(name)) handles.Add(name);
            return new IntPtr(handles.IndexOf(name));
        }

        public static IntPtr FindClass(string name) { return Handle(name); }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Handle(handles[(int)clazz] + "." + name); }

        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID)
        {
            int value;
            // In this stub an unknown field logs an error and returns 0; Unity reads the real Java
            // field.
            if (!staticIntFields.TryGetValue(handles[(int)fieldID], out value)) Debug.LogError("JNI: no static int field " + handles[(int)fieldID]);
            return value;
        }
    }
}
