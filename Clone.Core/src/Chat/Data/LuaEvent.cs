/*
 * Small callback lists for zero to three arguments. Each class ignores null and duplicate
 * registrations. Invoke runs the handlers in registration order over a snapshot of the list.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Chat.Data {
    /// <summary>无参回调列表事件（同一回调只登记一次）。</summary>
    public sealed class LuaEvent {
        /// <summary>
        /// Duplicates are found with List.Contains, which uses delegate equality, so the same
        /// method on the same target registers only once.
        /// </summary>
        public void AddLuaCB(Action a) { if (a != null && !mList.Contains(a)) mList.Add(a); }
        /// <summary>
        /// Removing a handler that was never added does nothing.
        /// </summary>
        public void RemoveLuaCB(Action a) { mList.Remove(a); }
        public bool FunContains(Action a) { return mList.Contains(a); }
        /// <summary>Copies before iterating (removing a handler inside a handler must not break this).</summary>
        public void Invoke() { foreach (Action a in mList.ToArray()) a(); }
        private readonly System.Collections.Generic.List<System.Action> mList = new System.Collections.Generic.List<System.Action>();
    }

    /// <summary>单参回调列表事件。</summary>
    public sealed class LuaEvent<T1> {
        public void AddLuaCB(Action<T1> a) { if (a != null && !mList.Contains(a)) mList.Add(a); }
        public void RemoveLuaCB(Action<T1> a) { mList.Remove(a); }
        public bool FunContains(Action<T1> a) { return mList.Contains(a); }
        /// <summary>
        /// Because of the snapshot, a handler added during Invoke first runs on the next call, and
        /// a handler removed during Invoke still runs this time. An exception in a handler stops
        /// the handlers after it.
        /// </summary>
        public void Invoke(T1 x) { foreach (Action<T1> a in mList.ToArray()) a(x); }
        private readonly System.Collections.Generic.List<System.Action<T1>> mList = new System.Collections.Generic.List<System.Action<T1>>();
    }

    /// <summary>双参回调列表事件。</summary>
    public sealed class LuaEvent<T1, T2> {
        public void AddLuaCB(Action<T1, T2> a) { if (a != null && !mList.Contains(a)) mList.Add(a); }
        public void RemoveLuaCB(Action<T1, T2> a) { mList.Remove(a); }
        public bool FunContains(Action<T1, T2> a) { return mList.Contains(a); }
        public void Invoke(T1 x, T2 y) { foreach (Action<T1, T2> a in mList.ToArray()) a(x, y); }
        private readonly System.Collections.Generic.List<System.Action<T1, T2>> mList = new System.Collections.Generic.List<System.Action<T1, T2>>();
    }

    /// <summary>三参回调列表事件。</summary>
    public sealed class LuaEvent<T1, T2, T3> {
        public void AddLuaCB(Action<T1, T2, T3> a) { if (a != null && !mList.Contains(a)) mList.Add(a); }
        public void RemoveLuaCB(Action<T1, T2, T3> a) { mList.Remove(a); }
        public bool FunContains(Action<T1, T2, T3> a) { return mList.Contains(a); }
        public void Invoke(T1 x, T2 y, T3 z) { foreach (Action<T1, T2, T3> a in mList.ToArray()) a(x, y, z); }
        private readonly System.Collections.Generic.List<System.Action<T1, T2, T3>> mList = new System.Collections.Generic.List<System.Action<T1, T2, T3>>();
    }
}
