using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AudioModules;
using RenvaTra.Modules.StoreModules;
using UnityEngine;

namespace RenvaTra.Modules.AntsSessionModules
{
    /// <summary>
    /// A playable ant: its look, its sounds, its music, and the product that unlocks it (none for a
    /// free ant), with the strings its purchase prompt shows.
    /// </summary>
    public class Ant : ScriptableObject
    {
        public AntVisual visual;

        public AudioItem music;
        public AudioItem voiceToggle;
        public AudioItem voiceDie;
        public AudioItem soundGlide;

        public PurchasableItem purchaseItem;

        public string title;
        public string description;
        public string trackTitle;
    }
}
