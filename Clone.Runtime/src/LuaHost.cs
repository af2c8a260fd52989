/*
 * Stores named Inspector parameters for a Lua-ported component and reads them back as typed
 * values. LuaParam is one serialized entry with a slot for each kind of value. LuaHost keeps a
 * list of them and offers typed getters. Of finds the LuaHost on a component's GameObject, matched
 * by Lua file name. Every getter goes through Get, so a missing name gives the fallback, false,
 * null or an empty list rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Clone.Runtime
{
    [Serializable]
    public class LuaParam
    {
        public string name;

        public int mType;

        public int intVal;
        public float floatVal;
        public bool boolVal;
        public string stringVal;
        public int enumVal;

        public UnityEngine.Object obj;

        public string objClass;

        public List<UnityEngine.Object> arr = new List<UnityEngine.Object>();
        public List<int> arrInt = new List<int>();
        public List<string> arrString = new List<string>();
        public List<float> arrFloat = new List<float>();
    }

    public class LuaHost : MonoBehaviour
    {
        public string luaCode;

        public List<LuaParam> luaParams = new List<LuaParam>();

        public static LuaHost Of(Component port, string luaFile = null)
        {
            if (port == null) return null;
            // With no explicit file, the name comes from the port class's PortOf attribute, or
            // null when it has none.
            if (luaFile == null)
                luaFile = (port.GetType().GetCustomAttribute(
                    typeof(PortOfAttribute)) as PortOfAttribute)?.LuaFile;
            var all = port.GetComponents<LuaHost>();
            foreach (var candidate in all)
                if (candidate.luaCode == luaFile) return candidate;
            // When no host matches the file name, the first host is returned, so a single
            // unmatched host is still used.
            return all.Length > 0 ? all[0] : null;
        }

        public LuaParam Get(string paramName)
        {
            // A linear scan where the first entry wins, so a duplicate name shadows any later
            // entries.
            foreach (var p in luaParams)
                if (p.name == paramName) return p;
            return null;
        }

        public int Int(string paramName, int fallback = 0)
        {
            var p = Get(paramName);
            // The fallback applies only when the name is missing. An existing entry returns its
            // intVal, even if that is 0.
            return p != null ? p.intVal : fallback;
        }

        public bool Bool(string paramName)
        {
            var p = Get(paramName);
            return p != null && p.boolVal;
        }

        public GameObject Go(string paramName)
        {
            var p = Get(paramName);
            if (p == null || p.obj == null) return null;
            // Accepts either a GameObject or a component, which resolves to its GameObject. Any
            // other object type gives null.
            var go = p.obj as GameObject;
            if (go != null) return go;
            var comp = p.obj as Component;
            return comp != null ? comp.gameObject : null;
        }

        public List<GameObject> GoArray(string paramName)
        {
            var result = new List<GameObject>();
            var p = Get(paramName);
            if (p == null) return result;
            foreach (var o in p.arr)
            {
                // Entries that are neither a GameObject nor a component are added as null, so
                // indexes stay aligned with the serialized array.
                var go = o as GameObject ?? (o as Component)?.gameObject;
                result.Add(go);
            }
            return result;
        }

        public T Port<T>(string paramName) where T : Component
        {
            var go = Go(paramName);
            return go != null ? go.GetComponent<T>() : null;
        }

        public T Obj<T>(string paramName) where T : UnityEngine.Object
        {
            var p = Get(paramName);
            if (p == null || p.obj == null) return null;
            if (p.obj is T direct) return direct;
            // the Inspector bound a GameObject where a component was asked for
            if (p.obj is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
                return go.GetComponent(typeof(T)) as T;
            return null;
        }
    }
}
