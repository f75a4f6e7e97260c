/*
 * An ApplicationModule subclass with no members of its own, so whatever it does comes from the
 * ApplicationModule base.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.ChainReactions;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AntsGameModules;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class AntsGUIModule : ApplicationModule
    {
    }
}
