using Clone.Core.App.Windows;
using Clone.Runtime;
using UnityEngine;
using Xunit;

namespace Clone.Tests.Runtime
{
    /// <summary>The engine stand-in is one static world, so its tests run one at a time.</summary>
    [Collection("Engine")]
    public class WindowSystemTests
    {
        [Fact]
        public void ShownWindowIsBoundAndShowingInItsLayerThenHides()
        {
            var canvas = new GameObject("WindowCanvas", typeof(RectTransform)).AddComponent<Canvas>();
            WindowSystem ws = WindowSystem.Create(canvas, null, new GameObject[0]);
            // A blank layout, kept inactive like a stored prefab.
            var layout = new GameObject("LoginWindowPc", typeof(RectTransform));
            layout.SetActive(false);
            var layoutHost = layout.AddComponent<WindowHost>();
            layoutHost.windowName = "LoginWindowPc";
            layoutHost.windowType = EWindowType.Lowest;
            ws.Register(layout);

            WindowHost shown = ws.Show("LoginWindowPc");
            EngineHost.Tick(1f / 30f);

            Assert.NotNull(shown);
            // Show must return a new instance built from the registered layout, not the layout
            // itself.
            Assert.NotSame(layoutHost, shown);
            Assert.Equal("LoginWindowPc", shown.Model.WindowName);
            Assert.True(shown.IsShowing);
            Assert.True(shown.gameObject.activeInHierarchy);
            Assert.Same(ws.Layer(EWindowType.Lowest), shown.transform.parent);
            Assert.Same(shown.Model, ws.UI.Windows.GetStack(EWindowType.Lowest)[0]);

            shown.Hide();
            EngineHost.Tick(1f / 30f);

            Assert.False(shown.IsShowing);
            // activeSelf shows the window itself was deactivated, not merely hidden through a
            // parent.
            Assert.False(shown.gameObject.activeSelf);
            Assert.Empty(ws.UI.Windows.GetStack(EWindowType.Lowest));
            Object.Destroy(canvas.gameObject);
            Object.Destroy(layout);
            // Destroy takes effect only when a frame ends, so this tick removes both objects
            // before the next test runs in the shared world.
            EngineHost.Tick(1f / 30f);
        }
    }
}
