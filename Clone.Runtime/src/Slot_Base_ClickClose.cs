/*
 * Deactivates its object 0.2 seconds after any left mouse button release, wherever the pointer is.
 */
using UnityEngine;

namespace Clone.Runtime
{
    public class Slot_Base_ClickClose : MonoBehaviour
    {
        public void Update()
        {
            if (Input.GetMouseButtonUp(0))
                Invoke("CloseThis", 0.2f);
        }

        void CloseThis()
        {
            gameObject.SetActive(false);
        }
    }
}
