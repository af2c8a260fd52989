/*
 * Hooks for a pointer entering, leaving and clicking, with no event data passed.
 */
namespace Clone.Runtime
{
    public interface ILuaPointerHandler
    {
        void OnPointerEnter();
        void OnPointerExit();
        void OnPointerClick();
    }
}
