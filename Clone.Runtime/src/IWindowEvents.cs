/*
 * Hooks a window gets before and after it is shown and hidden.
 */
namespace Clone.Runtime
{
    public interface IWindowEvents
    {
        void BeforeShow();
        void OnShow();
        void BeforeHide();
        void OnHide();
    }
}
