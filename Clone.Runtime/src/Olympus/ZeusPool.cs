/*
 * Recycles copies of each prefab: CreatePoolObject returns the first inactive copy or instantiates
 * a new one beside the prefab, and ClearList deactivates every copy so later calls can reuse it.
 * All state sits in the prefab-keyed dictionary of the shared Instance, which Reset replaces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// ZeusPool.lua — a pool of recycled display objects.  Old objects are kept
    /// per prefab and the first one that is free is reused.
    /// </summary>
    public sealed class ZeusPool
    {
        public static void Reset()
        {
            // Drops every list; objects already spawned stay in the scene but are no longer
            // tracked.
            Instance = new ZeusPool();
        }

        readonly Dictionary<GameObject, List<GameObject>> m_dicPool =
            new Dictionary<GameObject, List<GameObject>>();

        public GameObject CreatePoolObject(GameObject objPre, Vector3 vPos)
        {
            if (!m_dicPool.TryGetValue(objPre, out List<GameObject> list))
            {
                list = new List<GameObject>();
                m_dicPool.Add(objPre, list);
            }

            foreach (GameObject go in list)
            {
                // Destroyed entries stay in the list and are skipped; an active object counts as
                // in use.
                if (go == null || go.activeSelf)
                {
                    continue;
                }
                go.transform.position = vPos;
                go.transform.localScale = objPre.transform.localScale;
                go.SetActive(true);
                // Moving it last among its siblings makes it draw on top.
                go.transform.SetAsLastSibling();
                return go;
            }

            GameObject result = Object.Instantiate(objPre, objPre.transform.parent);
            // The suffix is the count before adding, so with two copies already the new one
            // becomes Prefab(Clone)2.
            result.name = result.name + list.Count;
            result.transform.position = vPos;
            result.transform.localScale = objPre.transform.localScale;
            result.transform.localRotation = Quaternion.identity;
            result.transform.SetAsLastSibling();
            result.SetActive(true);
            list.Add(result);
            return result;
        }

        public List<GameObject> GetList(GameObject objPre)
        {
            // Returns the live list itself, or null for a prefab never passed to CreatePoolObject.
            return m_dicPool.TryGetValue(objPre, out List<GameObject> list) ? list : null;
        }

        public void ClearList(GameObject objPre)
        {
            List<GameObject> list = GetList(objPre);
            if (list == null)
            {
                return;
            }
            foreach (GameObject go in list)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }
        }

        public static ZeusPool Instance { get; private set; } = new ZeusPool();
    }
}
