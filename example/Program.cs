using System;
using UnityEngine;

namespace Ants.Example
{
    /// <summary>
    /// The host's part: creates the object with Main and runs frames until the game quits or the
    /// frame count (the first argument, 600 by default) runs out. The scenes and assets are engine
    /// content that the project does not hold, so the host registers none.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 600;

            new GameObject("Main", typeof(RenvaTra.Ants.Main));

            int frame = 0;
            while (frame < frames && !Application.quitRequested)
            {
                StandIn.Frame();
                frame++;
            }

            Console.WriteLine(Application.quitRequested ? "Quit after " + frame + " frames." : "Stopped after " + frame + " frames.");
        }
    }
}
