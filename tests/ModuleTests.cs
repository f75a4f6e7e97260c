/*
 * Covers the audio, session and store modules from the set Build.Modules prepares. Audio tests
 * read clip times after counted frames: 30 frames move a playing clip on by 0.5, so each frame is
 * 1/60 second of audio time. Session tests check highscores, stars and level unlocks, ad bonuses
 * that count down from a stamp, and settings that survive rebuilding the modules. Store tests run
 * purchase initialisation with the session and expect purchases to fail until
 * UnityPurchasing.ApprovePurchase has been called for the product.
 */
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AntsStoreModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Ants.Tests
{
    public class ModuleTests : WorldTest
    {
        IAudioProvider audio;

        public ModuleTests()
        {
            Build.Modules();
        }

        void LoadAudio()
        {
            Build.Load<AudioModule>();
            // The provider is read only after AudioModule has loaded.
            audio = AudioModule.AudioProvider;
        }

        [Fact]
        public void AudioPlaysPausesResumesAndStopsByName()
        {
            LoadAudio();
            // Known names return true. Pausing holds Music at 0.5 and resuming carries it on to
            // 1.0. Stopping Music leaves ButtonClick playing, and unknown names return false.
            Assert.True(audio.Play("ButtonClick"));
            Assert.True(audio.PlaySingleInstance("Music"));
            StandIn.Frames(30);
            Assert.Equal(0.5f, audio.GetSingleInstanceTime("Music"), 3);
            Assert.True(audio.Pause("Music"));
            StandIn.Frames(30);
            Assert.False(audio.IsInstancePlaying("Music"));
            Assert.True(audio.Resume("Music"));
            StandIn.Frames(30);
            Assert.Equal(1f, audio.GetSingleInstanceTime("Music"), 3);
            Assert.True(audio.Stop("Music"));
            Assert.False(audio.IsInstancePlaying("Music"));
            Assert.True(audio.IsInstancePlaying("ButtonClick"));
            Assert.False(audio.Play("Unknown"));
            Assert.False(audio.Stop("Unknown"));
        }

        [Fact]
        public void SingleInstanceRestartsOnlyOnInterruptAndEndsWithItsClip()
        {
            LoadAudio();
            audio.PlaySingleInstance("Music");
            StandIn.Frames(30);
            // A repeat call without interrupting leaves the time at 0.5. Interrupting with a start
            // time of 0.25 restarts at 0.25. By 120 frames later the clip has ended, and a new
            // call starts it again.
            audio.PlaySingleInstance("Music");
            Assert.Equal(0.5f, audio.GetSingleInstanceTime("Music"), 3);
            audio.PlaySingleInstance("Music", true, 0f, 0.25f);
            Assert.Equal(0.25f, audio.GetSingleInstanceTime("Music"), 3);
            StandIn.Frames(120);
            Assert.False(audio.IsInstancePlaying("Music"));
            audio.PlaySingleInstance("Music");
            Assert.True(audio.IsInstancePlaying("Music"));
        }

        [Fact]
        public void FadesScheduleAndPoolReuse()
        {
            LoadAudio();
            // ButtonClick is over after 130 frames, so Voice reuses its pooled AudioObject and
            // only one exists.
            audio.Play("ButtonClick");
            StandIn.Frames(130);
            audio.Play("Voice", 1f);
            Assert.Single(Object.FindObjectsOfType(typeof(AudioObject)));
            StandIn.Frames(30);
            // A 1-second fade-out takes 60 frames: Voice is still playing at 59 frames and stopped
            // by 61.
            audio.Stop("Voice", 1f);
            StandIn.Frames(59);
            Assert.True(audio.IsInstancePlaying("Voice"));
            StandIn.Frames(2);
            Assert.False(audio.IsInstancePlaying("Voice"));
            // Scheduled 0.5 seconds (30 frames) ahead on the DSP clock, Music is silent at 29
            // frames and playing by 31.
            audio.PlayScheduled("Music", AudioSettings.dspTime + 0.5);
            StandIn.Frames(29);
            Assert.False(audio.IsInstancePlaying("Music"));
            StandIn.Frames(2);
            Assert.True(audio.IsInstancePlaying("Music"));
        }

        [Fact]
        public void SessionStarsAndLevelUnlocking()
        {
            var s = Build.Load<AntsSessionModule>();
            Assert.True(s.LevelUnlocked(0));
            Assert.False(s.LevelUnlocked(1));
            // The lower score of 50 must not replace 250. GetStars maps 250 to 2 stars and 0 to 1
            // star, so the stars sum to 3; had 50 been kept, the sum would be 2. That total
            // unlocks level 2.
            s.SetHighscore(s.levelOrder[0], 250);
            s.SetHighscore(s.levelOrder[0], 50);
            s.SetHighscore(s.levelOrder[1], 0);
            int stars = 0;
            foreach (Level level in s.levelOrder) stars += s.GetStars(s.GetHighscore(level));
            Assert.Equal(3, stars);
            Assert.True(s.LevelUnlocked(2));
            // The scores -1, 0, 100, 200 and 900 give 0, 1, 1, 2 and 3 stars.
            Assert.Equal(new[] { 0, 1, 1, 2, 3 }, System.Array.ConvertAll(new[] { -1, 0, 100, 200, 900 }, s.GetStars));
        }

        [Fact]
        public void AdBonusCountsDownFromItsStampToNegative()
        {
            var s = Build.Load<AntsSessionModule>();
            // Before any stamp the remaining time is negative. Half a second after stamping a
            // 2-second bonus it reads 1, while the extra-life bonus stays unset. About 2 seconds
            // after the stamp it is negative again.
            s.adBonusDuration = 2;
            Assert.True(s.remainingMagnetTime < 0);
            StandIn.Frames(60);
            s.StampAdMagnet();
            StandIn.Frames(30);
            Assert.Equal(1, s.remainingMagnetTime);
            Assert.True(s.remainingExtraLifeTime < 0);
            StandIn.Frames(91);
            Assert.True(s.remainingMagnetTime < 0);
        }

        [Fact]
        public void SelectedAntAndMuteAreKeptAcrossReload()
        {
            var s = Build.Load<AntsSessionModule>();
            Assert.Same(s.baseAnt, s.selectedAnt);
            // The red ant is chosen and audio is muted. The volume is then set back by hand, so
            // after the rebuild the mute must be reapplied from the saved state.
            s.SetAnt((Ant)s.database.items[1]);
            s.ToggleAudio();
            Assert.Equal(0f, AudioListener.volume);
            AudioListener.volume = 1f;
            Build.Modules();
            s = Build.Load<AntsSessionModule>();
            Assert.Equal("Red", s.selectedAnt.name);
            Assert.True(s.audioMuted);
            Assert.Equal(0f, AudioListener.volume);
            s.ToggleAudio();
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void StoreDeclinesUnlessApprovedThenUnlocksTheAnt()
        {
            var s = Build.Load<AntsSessionModule>();
            var store = Build.Load<AntsStoreModule>();
            // Initialisation is run to completion before any purchase is attempted.
            Build.Run(store.InitializePurchasing(s, 1f));
            Assert.True(store.IsInitialized());
            Ant red = (Ant)s.database.items[1];
            PurchaseFailureReason? failed = null;
            bool bought = false;
            // A second purchase while the first is still pending fails with Unknown at once. On
            // the next frame the first fails with PaymentDeclined, because the product has not
            // been approved, and the ant stays locked.
            store.BuyProductID("ant.red", x => bought = true, x => failed = x);
            store.BuyProductID("ant.red", x => bought = true, x => failed = x);
            Assert.Equal(PurchaseFailureReason.Unknown, failed);
            StandIn.Frame();
            Assert.Equal(PurchaseFailureReason.PaymentDeclined, failed);
            Assert.False(s.AntUnlocked(red));
            // Once approved, the purchase succeeds on the next frame and unlocks the ant.
            // Restoring purchases then reports false.
            UnityPurchasing.ApprovePurchase("ant.red");
            store.BuyProductID("ant.red", x => bought = true, x => failed = x);
            StandIn.Frame();
            Assert.True(bought);
            Assert.True(s.AntUnlocked(red));
            bool? restored = null;
            store.RestorePurchases(x => restored = x);
            Assert.False(restored);
        }

        [Fact]
        public void BuyingFailsWithUnknownBeforeInitialisingAndForAnUnknownProduct()
        {
            var store = Build.Load<AntsStoreModule>();
            var failures = new System.Collections.Generic.List<PurchaseFailureReason>();
            // A purchase before initialising and a purchase of a product the store does not have
            // both fail with Unknown.
            store.BuyProductID("ant.red", null, failures.Add);
            Build.Run(store.InitializePurchasing(Build.Load<AntsSessionModule>(), 1f));
            store.BuyProductID("ant.blue", null, failures.Add);
            Assert.Equal(new[] { PurchaseFailureReason.Unknown, PurchaseFailureReason.Unknown }, failures);
        }
    }
}
