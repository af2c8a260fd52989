/*
 * Shows exactly one slice of a roll item, labelled with the given multiplier, after hiding all the
 * others.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    [PortOf("UISupremeGifRollItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISupremeGifRollItem : MonoBehaviour
    {
        public void SetMultiple(long multiple, int index)
        {
            gameObject.SetActive(true);
            HideAllSlice();
            List<GameObject> arr = LuaHost.Of(this).GoArray("sliceArr");
            if (arr.Count == 0) return;
            // The index wraps around the slice count, so with 3 slices index 4 shows slice 1. An
            // empty list leaves every slice hidden.
            index %= arr.Count;
            GameObject slice = arr[index];
            if (slice == null) return;
            slice.SetActive(true);
            // A slice without the component stays visible but unlabelled.
            slice.GetComponent<UISupremeGifRollSlice>()?.SetMultiple(multiple);
        }

        private void HideAllSlice()
        {
            foreach (GameObject go in LuaHost.Of(this).GoArray("sliceArr"))
                if (go != null) go.SetActive(false);
        }
    }

}
