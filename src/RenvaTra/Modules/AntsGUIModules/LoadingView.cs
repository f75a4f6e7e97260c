/*
 * A screen View with no members of its own beyond the View base.
 */
using RenvaTra.InCommon;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class LoadingView : View
    {
    }
}
