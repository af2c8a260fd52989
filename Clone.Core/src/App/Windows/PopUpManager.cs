/*
 * Schedules pop-up windows one at a time. AddWin appends to a FIFO queue, and AddWinToNext pushes
 * onto a stack that ShowNext always drains before the queue. Each item first runs its pre-check
 * routine; if the routine yields, the run is parked in _running and Tick moves it on once the
 * yielded wait is met. When the pre-check passes, the item is shown and becomes CurWin. The next
 * item starts only when the caller reports that window with PushOn, when the show delegate returns
 * false, or when the pre-check fails; an empty queue and stack end the run and clear CurWin.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// 弹窗顺序调度器。队列 _queue + 栈 _stack;预检 routine 为 IEnumerator,由 Tick(deltaSeconds) 推进。
    /// </summary>
    public sealed class PopUpManager
    {
        /// <summary>
        /// Show used for items that supply no show delegate of their own.
        /// </summary>
        private readonly Action<string> _defaultShow;
        /// <summary>
        /// Called as (window, CurWin) by IsCurWin; when null, only exact name equality counts.
        /// </summary>
        private readonly Func<string, string, bool> _isSubClassOf;
        private readonly Action<string> _hideWindow;

        /// <summary>
        /// True from the first ShowNext that finds an item until a ShowNext finds nothing left;
        /// while true, AddWin and AddWinToNext only store items and leave starting them to the end
        /// of the current item.
        /// </summary>
        private bool _isRunning;

        private readonly Queue<PopUpItem> _queue = new Queue<PopUpItem>();

        private readonly Stack<PopUpItem> _stack = new Stack<PopUpItem>();

        /// <summary>
        /// Runs whose pre-check routine is waiting on a PopWait; Tick polls these.
        /// </summary>
        private readonly List<Running> _running = new List<Running>();

        public PopUpManager(Action<string> defaultShow, Func<string, string, bool> isSubClassOf = null,
            Action<string> hideWindow = null)
        {
            _defaultShow = defaultShow;
            _isSubClassOf = isSubClassOf;
            _hideWindow = hideWindow;
        }

        public string CurWin { get; private set; }

        public bool IsRunning => _isRunning;

        /// <summary>
        /// Incremented by Complete for each item whose show delegate returns null or true; reset by
        /// StartPop.
        /// </summary>
        public int PopCount { get; private set; }

        public int QueueCount => _queue.Count;

        public int StackCount => _stack.Count;

        public bool IsEmpty() => _stack.Count <= 0 && !(_queue.Count > 0);

        public PopUpItem Peek()
        {
            if (_stack.Count > 0)
            {
                return _stack.Peek();
            }

            if (_queue.Count <= 0)
            {
                return null;
            }

            return _queue.Peek();
        }

        public bool ContainsWindow(string window)
        {
            foreach (PopUpItem s in _stack)
            {
                if (s.Window == window)
                {
                    return true;
                }
            }
            foreach (PopUpItem q in _queue)
            {
                if (q.Window == window)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only pending items are dropped; a run already in _running, CurWin and IsRunning stay as
        /// they are.
        /// </summary>
        public void Clear()
        {
            _queue.Clear();
            _stack.Clear();
        }

        public void ResetPopCount() => PopCount = 0;

        public static PopPreRoutine AlwaysShow => Sync(null);

        /// <summary>把同步谓词包成立刻就绪的 routine。</summary>
        public static PopPreRoutine Sync(Func<bool> predicate)
        {
            // The routine sets the result and ends on its first MoveNext, so the scheduler
            // completes it without any Tick; a null predicate counts as passing.
            return (PopPreResult result) => SyncRoutine(predicate, result);
        }

        private static IEnumerator<PopWait> SyncRoutine(Func<bool> predicate, PopPreResult result)
        {
            result.Value = predicate == null || predicate();
            yield break;
        }

        /// <summary>
        /// Fills in defaults: a missing pre-check always passes, and a missing show calls the
        /// constructor's default show and returns null, which counts the pop and then waits for
        /// PushOn.
        /// </summary>
        private PopUpItem MakeItem(string window, PopPreRoutine pre, Func<string, bool?> show)
        {
            var _pre = pre ?? AlwaysShow;
            var _show = show;
            if (_show == null)
            {
                Action<string> def = _defaultShow;
                _show = delegate (string w)
                {
                    def?.Invoke(w);
                    return null;
                };
            }
            return new PopUpItem(window, _pre, _show);
        }

        public void AddWin(string window, PopPreRoutine pre = null, Func<string, bool?> show = null)
        {
            if (string.IsNullOrEmpty(window))
            {
                return;
            }
            _queue.Enqueue(MakeItem(window, pre, show));
            if (!_isRunning)
            {
                ShowNext();
            }
        }

        public void AddWinToNext(string window, PopPreRoutine pre = null, Func<string, bool?> show = null,
            string curWin = null, bool closeCur = false)
        {
            if (string.IsNullOrEmpty(window))
            {
                return;
            }
            // A caller that names a curWin which is not the current window gets a detached,
            // one-shot run instead of a place in the stack.
            if (curWin != null && !IsCurWin(curWin))
            {
                // 非当前窗口触发:本地构 item 同步跑预检,通过即时 show、不入栈、不动调度状态;预检需要等待则丢弃
                PopUpItem tmp = MakeItem(window, pre, show);
                PopPreResult r = new PopPreResult();
                // MoveNext returning true means the routine wants to wait; there is no Running
                // here for Tick to drive, so the item is dropped unshown.
                if (tmp.PreShow(r).MoveNext())
                {
                    return;
                }
                if (r.Value)
                {
                    tmp.Show(window);
                }
                return;
            }
            // Stack items jump ahead of everything queued and are taken last-in, first-out.
            _stack.Push(MakeItem(window, pre, show));
            if (!_isRunning)
            {
                ShowNext();
                return;
            }
            // Hiding the current window is left to the hide delegate; the pushed item starts only
            // once the caller reports that window through PushOn.
            if (closeCur)
            {
                CloseCurWindow();
            }
        }

        public void PushOn(string window)
        {
            // Only the window currently shown (or a subclass of it per _isSubClassOf) can advance
            // the schedule, so reports from other windows are ignored.
            if (CurWin != null && IsCurWin(window))
            {
                ShowNext();
            }
        }

        public bool IsCurWin(string window)
        {
            if (CurWin == null)
            {
                return false;
            }
            bool equal = CurWin == window;
            bool sub = _isSubClassOf != null && _isSubClassOf(window, CurWin);
            return equal || sub;
        }

        public void CloseCurWindow()
        {
            if (!_isRunning || CurWin == null)
            {
                return;
            }
            _hideWindow?.Invoke(CurWin);
        }

        private void ShowNext()
        {
            if (IsEmpty())
            {
                OnPopUpEnd();
                return;
            }
            _isRunning = true;
            // Stack before queue: an item added with AddWinToNext while another is showing comes
            // before anything added by AddWin.
            PopUpItem next = (_stack.Count > 0) ? _stack.Pop() : _queue.Dequeue();
            Running run = new Running { Item = next, Result = new PopPreResult() };
            run.Routine = next.PreShow(run.Result);
            Advance(run);
        }

        private void Advance(Running run)
        {
            // Each yield resets Elapsed, so a seconds wait counts from the moment it was yielded;
            // the run is added to _running once and stays there until the routine ends.
            if (run.Routine.MoveNext())
            {
                run.Waiting = run.Routine.Current;
                run.Elapsed = 0f;
                if (!_running.Contains(run))
                {
                    _running.Add(run);
                }
                return;
            }
            _running.Remove(run);
            Complete(run);
        }

        private void Complete(Running run)
        {
            PopUpItem item = run.Item;
            if (run.Result.Value)
            {
                CurWin = item.Window;
                bool? flag = item.Show(item.Window);
                // null or true counts as shown and leaves the schedule waiting for PushOn; false
                // counts nothing and moves on at once.
                if (!flag.HasValue || flag.Value)
                {
                    PopCount++;
                }
                if (flag.HasValue && !flag.Value)
                {
                    ShowNext();
                }
                return;
            }
            ShowNext();
        }

        private void OnPopUpEnd()
        {
            _isRunning = false;
            CurWin = null;
        }

        /// <summary>每帧调用一次,推进处于等待中的 routine。</summary>
        public void Tick(float deltaSeconds)
        {
            // Iterates a copy because Advance can end runs and ShowNext can add new ones during
            // the loop; the Contains check skips any run no longer listed.
            foreach (Running run in _running.ToArray())
            {
                if (!_running.Contains(run))
                {
                    continue;
                }
                PopWait w = run.Waiting;
                bool ready;
                // Example: a 1.0-second wait with 0.4-second ticks becomes ready on the third
                // Tick, when Elapsed reaches 1.2.
                if (w.IsSeconds)
                {
                    run.Elapsed += deltaSeconds;
                    ready = run.Elapsed >= w.Seconds;
                }
                else if (w.Until != null)
                {
                    ready = w.Until();
                }
                else
                {
                    // A wait that is neither timed nor has an Until predicate is released on the
                    // next Tick.
                    ready = true;
                }
                if (ready)
                {
                    Advance(run);
                }
            }
        }

        public static readonly string[] StartPopHead = new string[]
        {
            "UISimpleChooseWindow",
            "UITexasCustomerServiceWindow"
        };

        public static readonly string[] EnterLobbyOrder = new string[]
        {
            "UIGuideAwardWindow",
            "VipRecoverWindow",
            "UISupremeGiftWindow",
            "UIPlayVipWindow",
            "MailWindow",
            "UIRamadanMainWindow",
            "UIRamadanMainWindow",
            "UIBottomActivityWindow",
            "UIGuideWhatsAppWindow",
            "LuckyWinnerWindow"
        };

        public static readonly string[] ReturnLobbyOrder = new string[]
        {
            "UIAMatchesWindow",
            "UISupremeGiftWindow",
            "UIPlayVipWindow",
            "MailWindow",
            "UIRamadanMainWindow",
            "UIBottomActivityWindow",
            "FiveStarWindow",
            "UIRankWindow",
        };

        /// <summary>
        /// Resets PopCount, then queues the head windows followed by one of the two lobby lists, in
        /// array order. preFor and showFor supply per-name pre-checks and show delegates, and null
        /// results fall back to the MakeItem defaults. If the manager is idle, the first AddWin
        /// starts the run at once.
        /// </summary>
        public void StartPop(bool backFromGame, Func<string, PopPreRoutine> preFor = null,
            Func<string, Func<string, bool?>> showFor = null)
        {
            ResetPopCount();
            foreach (string w in StartPopHead)
            {
                AddWin(w, preFor?.Invoke(w), showFor?.Invoke(w));
            }
            string[] order = backFromGame ? ReturnLobbyOrder : EnterLobbyOrder;
            foreach (string w2 in order)
            {
                AddWin(w2, preFor?.Invoke(w2), showFor?.Invoke(w2));
            }
        }

        /// <summary>单条弹窗运行状态:routine + 结果盒 + 条目 + 当前 wait + 已耗时。</summary>
        private sealed class Running
        {
            public IEnumerator<PopWait> Routine;
            public PopPreResult Result;
            public PopUpItem Item;
            public PopWait Waiting;
            public float Elapsed;
        }
    }
}
