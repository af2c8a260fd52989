/*
 * Starts coroutines on a single hidden host that is created by the first Run and kept through
 * scene changes, so a routine outlives the object that asked for it. Stop does nothing on a null
 * handle or before any host exists.
 */
using System.Collections;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    // Coroutine runner on a host object that survives scene loads.
    public class CloneRunner : MonoBehaviour
    {
        private static CloneRunner sInstance;

        public static Coroutine Run(IEnumerator routine)
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("CloneRunner");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<CloneRunner>();
            }
            return sInstance.StartCoroutine(routine);
        }

        public static void Stop(Coroutine c)
        {
            if (sInstance != null && c != null) sInstance.StopCoroutine(c);
        }
    }
}
