using UnityEngine;

namespace Clone.Runtime
{
    /// <summary>Hides the object and shows it again after delayTime, repeating on each enable. Stop cancels the pending toggle; a later enable restarts the cycle.</summary>
    public class Delay : MonoBehaviour
    {
        public float delayTime = 1f;

        bool mCycled;

        /// <summary>
        /// Start runs only once, so this initial hide-and-show happens on the first activation
        /// only.
        /// </summary>
        void Start()
        {
            gameObject.SetActive(false);
            Invoke("Reactivate", delayTime);
        }

        void OnEnable()
        {
            if (!mCycled) return;
            mCycled = false;
            // The restart is deferred slightly rather than deactivating from inside OnEnable.
            Invoke("Restart", 0.01f);
        }

        void Restart()
        {
            // Invoke is queued before deactivation; invokes still run while the object is
            // inactive, which is what reactivates it.
            Invoke("Reactivate", delayTime);
            gameObject.SetActive(false);
        }

        void Reactivate()
        {
            gameObject.SetActive(true);
            mCycled = true;
        }

        public void Stop()
        {
            CancelInvoke();
            // Marks the cycle done so the next enable restarts it.
            mCycled = true;
        }
    }
}
