/*
 * Receives a button click as a string, together with the LuaHost it targets.
 */
namespace Clone.Runtime
{
    public interface IClickHandler
    {
        void OnButtonClick(string clicked, LuaHost target);
    }
}
