using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ants.Tests
{
    /// <summary>
    /// The tests' one builder: the objects and data the code looks up, made with the engine stand-in.
    /// Each part lives in a file of its own (Build.*.cs).
    /// </summary>
    public static partial class Build
    {
    }

    /// <summary>
    /// Every test starts from a reset of the stand-in's world.
    /// </summary>
    public abstract class WorldTest
    {
        protected WorldTest()
        {
            StandIn.Reset();
        }
    }
}
