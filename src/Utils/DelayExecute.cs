// WatchAdPanel calls DelayExecute without a using line of its own.
global using Utils;
using System;
using System.Collections;
using UnityEngine;

namespace Utils {
    public static class DelayExecute {
        private class Runner : MonoBehaviour { }

        private static Runner runner;

        /// <summary>
        /// Creates the hidden runner on first use, or again after it is destroyed. It is kept
        /// across scene loads so that pending delays survive them.
        /// </summary>
        public static void ExecuteAfter(Action action, float seconds) {
            if (runner == null) {
                GameObject go = new GameObject("~DelayExecute");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.StartCoroutine(Run(action, seconds));
        }

        private static IEnumerator Run(Action action, float seconds) {
            // WaitForSeconds counts scaled time, so while Time.timeScale is zero the action does
            // not run.
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
