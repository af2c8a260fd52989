/*
 * Drives one window's show and hide lifecycle against a WindowManager, an IWindowView that does
 * the visual work, and optional IWindowHooks callbacks. Show runs the hooks, activates the view,
 * pushes the window on the manager's stack and starts the enter animation and audio. Hide turns
 * the backgrounds off and either finishes at once or waits for FinishHide after a hide animation
 * or tween, and HideWindow then pops and deactivates the window. Windows that hide the lobby also
 * coordinate the manager's shared blur flag, the lobby grab and a deferred lobby background, while
 * GlobalBackgroundWindow lets a BlockBehind window switch another window's background off.
 */
namespace Clone.Core.App.Windows
{
    public sealed class BaseWindow
    {
        private readonly WindowManager _manager;

        private readonly WindowSpec _spec;

        private bool _activeSelf;

        private bool _hasBackground;

        private bool _hasLobbyBackground;

        private bool _hasWaitArea;

        private bool _isBlockOpen;

        private bool _isBlur;

        private bool _isHiding;

        /// <summary>
        /// HideWindow sets this and Show clears it at its start, which lets Show notice that the
        /// window was hidden while it was being shown.
        /// </summary>
        private bool _isOnShowHide;

        private bool _isShowing;

        private bool _hideLobby;

        /// <summary>
        /// Hooks can clear this in BeforeShow or OnEnable to stop the window from showing.
        /// </summary>
        private bool _showPrecondition = true;

        internal BaseWindow(WindowManager manager, string windowName, WindowSpec spec, IWindowView view, IWindowHooks hooks, bool initiallyActive)
        {
            _manager = manager;
            WindowName = windowName;
            _spec = spec.Clone();
            // Seeded from the spec but kept separately, because Show clears it when the render
            // pipeline is active while Spec keeps the configured value.
            _hideLobby = spec.HideLobby;
            View = view;
            Hooks = hooks;
            RootSorter = new WindowChildSorter();
            _activeSelf = initiallyActive;
            // Hooks are attached before Awake, so they are in place before the view creates the
            // wait area and the background.
            hooks?.Attach(this);
            Awake();
        }

        public string WindowName { get; }

        public IWindowView View { get; }

        public IWindowHooks Hooks { get; }

        public WindowChildSorter RootSorter { get; }

        public WindowManager Manager => _manager;

        public EWindowType WindowType => _spec.WindowType;

        public bool BlockBehind => _spec.BlockBehind;

        public bool NeedBG => _spec.NeedBG;

        public bool TransparentBG => _spec.TransparentBG;

        public bool ClickHide => _spec.ClickHide;

        public bool HideLobby => _hideLobby;

        public WindowSpec Spec => _spec;

        public bool ShowPrecondition
        {
            get { return _showPrecondition; }
            set { _showPrecondition = value; }
        }

        public bool ActiveSelf => _activeSelf;

        public bool IsActive()
        {
            return _activeSelf;
        }

        public bool IsShowing()
        {
            return _isShowing;
        }

        public bool HasBackground => _hasBackground;

        public bool BackgroundActive { get; private set; }

        public bool HasLobbyBackground => _hasLobbyBackground;

        public bool LobbyBackgroundActive { get; private set; }

        public bool IsBlockOpen => _isBlockOpen;

        public bool IsBlur => _isBlur;

        public bool WaitActive { get; private set; }

        private void Awake()
        {
            if (_spec.NeedWait)
            {
                _hasWaitArea = true;
                View.CreateWaitArea(_spec.WaitNeedBg);
            }
            if (NeedBG)
            {
                LoadBG();
            }
        }

        private void LoadBG()
        {
            _hasBackground = true;
            BackgroundActive = false;
            View.CreateBackground(TransparentBG, ClickHide, Hide);
        }

        public void SetActive(bool active)
        {
            // A repeated value does nothing, so hooks fire only on real changes. Activating while
            // ShowPrecondition is false deactivates again at once, so the view and the hooks see
            // an enable followed by a disable.
            if (_activeSelf == active)
            {
                return;
            }
            _activeSelf = active;
            View.SetActive(active);
            if (active)
            {
                Hooks?.OnEnable();
                if (!ShowPrecondition)
                {
                    SetActive(false);
                }
            }
            else
            {
                Hooks?.OnDisable();
            }
        }

        public void Show()
        {
            // Clearing the flag left by an earlier HideWindow means only a hide during this call
            // triggers the early return below.
            _isOnShowHide = false;
            Hooks?.BeforeShow();
            if (!ShowPrecondition)
            {
                SetActive(false);
                return;
            }
            // Nothing in this class sets _hideLobby back, so later shows behave as windows that do
            // not hide the lobby.
            if (_manager.RenderPipelineActive)
            {
                _hideLobby = false;
            }
            SetActive(true);
            if (BlockBehind && _manager.GlobalBackgroundWindow != null)
            {
                _manager.GlobalBackgroundWindow.SetBackgroundActiveRaw(false);
            }
            _isShowing = true;
            // A lobby-hiding window is pushed here only if the blur is already up; otherwise its
            // push waits for the RemoveCommandBuffer callback below.
            if (!_hideLobby || _manager.IsBlur)
            {
                _manager.PushWindow(this);
                Hooks?.OnAfterPushWindow();
            }
            if (_hasBackground)
            {
                View.PlayBackgroundAnimation();
            }
            if (_spec.NeedEnterAnim)
            {
                LoadAnim(true);
            }
            else if (_spec.UseDGEnterTween)
            {
                LoadTween(true);
            }
            PlayAudio(true);
            Hooks?.OnShow();
            // If OnShow or an animation hid the window, stop here: no blur is taken and no shown
            // state is reported.
            if (_isOnShowHide || _isHiding)
            {
                return;
            }
            if (_hideLobby && !_manager.IsBlur)
            {
                // This window takes the shared blur, and Hide releases it only when _isBlur marks
                // this window as its owner.
                _manager.IsBlur = true;
                _isBlur = true;
                _isBlockOpen = false;
                // A snapshot of whether a blocking window is already open; the callback ORs in its
                // own report, so either source keeps the background suppressed in ShowBG.
                _isBlockOpen = _manager.IsBlockWindowOpen();
                _manager.BeginLobbyGrab();
                _manager.RemoveCommandBuffer(delegate(bool isBlockOpen)
                {
                    // A window hidden before this callback runs is neither pushed nor given its
                    // lobby background.
                    if (!_isShowing)
                    {
                        return;
                    }
                    _manager.PushWindow(this);
                    LoadLobbyBG();
                    _isBlockOpen = (isBlockOpen || _isBlockOpen);
                    Hooks?.OnAfterPushWindow();
                });
            }
            else if (_hideLobby)
            {
                // Another window already holds the blur, so the lobby background is retried next
                // frame and is only created if that blur has been released by then.
                _manager.ScheduleNextFrame(WaitShowLobbyBG);
            }
            _manager.ReportWindowState(WindowName, true);
        }

        private void WaitShowLobbyBG()
        {
            if (_isShowing && _hideLobby && !_manager.IsBlur)
            {
                LoadLobbyBG();
                _manager.IsBlur = true;
                _isBlur = true;
            }
        }

        public void Hide()
        {
            // Only the first Hide starts the hide transition. When the animation or tween returns
            // false, the window finishes hiding at once; otherwise FinishHide is expected to
            // complete it.
            if (!_isHiding)
            {
                _isHiding = true;
                ShowBG(false);
                ShowLobbyBG(false);
                if (_spec.NeedHideAnim)
                {
                    if (!LoadAnim(false))
                    {
                        HideWindow();
                    }
                }
                else if (_spec.UseDGHideTween)
                {
                    if (!LoadTween(false))
                    {
                        HideWindow();
                    }
                }
                else
                {
                    HideWindow();
                }
            }
            // These steps run on every Hide call, even while a transition is still under way.
            if (_hideLobby && _isBlur)
            {
                _manager.IsBlur = false;
                _isBlur = false;
            }
            _isShowing = false;
            _manager.ReportWindowState(WindowName, false);
        }

        public void FinishHide()
        {
            // Ignored unless a hide transition is pending, so a late animation-end call after
            // hiding has finished does nothing.
            if (_isHiding)
            {
                HideWindow();
            }
        }

        private void HideWindow()
        {
            Hooks?.BeforeHide();
            _manager.PopWindow(this);
            SetActive(false);
            PlayAudio(false);
            Hooks?.OnHide();
            // Clearing _isHiding lets the next Hide start a new transition, and setting
            // _isOnShowHide triggers Show's early return.
            _isHiding = false;
            _isOnShowHide = true;
        }

        public void ShowBG(bool show)
        {
            if (!_hasBackground)
            {
                return;
            }
            // While a blocking window is open the background is forced off, even when show is
            // true, and this window does not become the global background.
            if (_isBlockOpen)
            {
                SetBackgroundActiveRaw(false);
                return;
            }
            SetBackgroundActiveRaw(show);
            if (show)
            {
                // Recorded so that a later BlockBehind window can turn this background off in
                // Show.
                _manager.GlobalBackgroundWindow = this;
            }
        }

        /// <summary>
        /// Unlike ShowBG, this skips the block check and leaves GlobalBackgroundWindow untouched.
        /// </summary>
        internal void SetBackgroundActiveRaw(bool active)
        {
            if (!_hasBackground)
            {
                return;
            }
            BackgroundActive = active;
            View.SetBackgroundActive(active);
        }

        public void ShowLobbyBG(bool show)
        {
            if (_hasLobbyBackground)
            {
                LobbyBackgroundActive = show;
                View.SetLobbyBackgroundActive(show);
            }
        }

        private void LoadLobbyBG()
        {
            // The lobby background is created on first use and afterwards only toggled.
            if (!_hasLobbyBackground)
            {
                _hasLobbyBackground = true;
                LobbyBackgroundActive = true;
                View.CreateLobbyBackground();
            }
            else
            {
                ShowLobbyBG(true);
            }
        }

        public void ShowWait()
        {
            // ShowWait and HideWait do nothing for windows whose spec did not request a wait area.
            if (_hasWaitArea)
            {
                WaitActive = true;
                View.SetWaitActive(true);
            }
        }

        public void HideWait()
        {
            if (_hasWaitArea)
            {
                WaitActive = false;
                View.SetWaitActive(false);
            }
        }

        private bool LoadAnim(bool isEnter)
        {
            string clip = isEnter ? _spec.EnterAnimClip : _spec.HideAnimClip;
            return View.PlayAnimation(clip, isEnter);
        }

        private bool LoadTween(bool isEnter)
        {
            return View.PlayTween(isEnter);
        }

        private void PlayAudio(bool isEnter)
        {
            // Enter audio defaults to "Default_Slide_M" and hide audio to "Default_Window_Hide"; a
            // custom name that is null or empty plays nothing.
            string audio = "";
            if (isEnter)
            {
                if (_spec.UseShowAudio)
                {
                    audio = ((!_spec.UseOtherShowAudio) ? "Default_Slide_M" : _spec.OtherShowAudio);
                }
            }
            else if (_spec.UseHideAudio)
            {
                audio = (_spec.UseOtherHideAudio ? _spec.OtherHideAudio : "Default_Window_Hide");
            }
            if (!string.IsNullOrEmpty(audio))
            {
                View.PlayAudio(audio);
            }
        }

        internal void OnDestroyed()
        {
            // Casting to object compares references, so the global slot is cleared only when it
            // holds this exact instance.
            if ((object)_manager.GlobalBackgroundWindow == (object)this)
            {
                _manager.GlobalBackgroundWindow = null;
            }
        }

        public override string ToString()
        {
            return WindowName;
        }
    }
}
