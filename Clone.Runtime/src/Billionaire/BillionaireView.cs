/*
 * Runs the Billionaire scene entrance each time the view is enabled. It drives a cover timeline
 * frame by frame, showing the loading cover with its sound and animation when the timeline raises
 * it and hiding the cover when the timeline lowers it. When the timeline reaches Done, it starts
 * the base music and sets BillionaireGame.SceneInitComplete, which lets bet-change handlers start
 * reacting. Each step is logged to BillionaireEvents.
 */
using System.Collections;
using Clone.Core.Billionaire;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("BillionaireView.lua")]
    public class BillionaireView : MonoBehaviour
    {
        public GameObject loadingEff;
        public Animation animLoading;

        public static BillionaireView Instance { get; private set; }

        public const string MainBgm = "billionaire_bgm_base";

        private void Awake()
        {
            // Set before the LuaHost check, so the most recently awakened view becomes Instance
            // even when no host exists.
            Instance = this;
            LuaHost h = LuaHost.Of(this);
            if (h == null)
            {
                return;
            }
            // References assigned in the Inspector take priority; the name lookup only fills
            // fields left empty.
            if (loadingEff == null)
            {
                loadingEff = h.Go("loadingEff");
            }
            if (animLoading == null)
            {
                GameObject ani = h.Go("animLoading");
                if (ani != null)
                {
                    animLoading = ani.GetComponent<Animation>();
                }
            }
        }

        private void OnDestroy()
        {
            // Clears only when this view is still the registered one, so destroying an older view
            // doesn't unset a newer one.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void OnEnable()
        {
            StartCoroutine(Enter());
        }

        private IEnumerator Enter()
        {
            BillionaireEvents.Add("E01.enable");
            BillionaireEntrance.CoverTimeline tl = new BillionaireEntrance.CoverTimeline();
            // Ticks once per frame using the loading window flag until the timeline reaches
            // Done.
            while (tl.Phase != BillionaireEntrance.Phase.Done)
            {
                tl.Tick(BillionaireBattleMgr.LoadingWindowActive, Time.deltaTime);
                if (tl.CoverShownThisTick)
                {
                    if (loadingEff != null)
                    {
                        loadingEff.SetActive(true);
                    }
                    Sound.Play("Billionaire_loading", 1f, 0f, 0f);
                    if (animLoading != null)
                    {
                        animLoading.Play("ani_loading3D_start");
                    }
                    BillionaireEvents.Add("E01.cover_up");
                }
                if (tl.CoverHiddenThisTick)
                {
                    if (loadingEff != null)
                    {
                        loadingEff.SetActive(false);
                    }
                    BillionaireEvents.Add("E01.cover_down");
                }
                // Skipping the yield after the final tick lets completion run in the same frame.
                if (tl.Phase != BillionaireEntrance.Phase.Done)
                {
                    yield return null;
                }
            }
            Sound.PlayMusic(MainBgm, 1f, 0f, 0f);
            BillionaireGame.SceneInitComplete = true;
            BillionaireEvents.Add("E01.scene_init_complete");
        }

        public bool CoverUp
        {
            get { return loadingEff != null && loadingEff.activeSelf; }
        }
    }
}
