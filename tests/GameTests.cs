/*
 * Plays the built Level1 through the game controller and its player, with StandIn frames as time
 * and the space key as the only input. The constructor loads the modules and audio, builds the
 * level and game scenes, and starts a run with one life, no magnet and no gliding. Tests needing
 * other settings call Start again, which sets up and resets the same controller. Positions are set
 * directly through At, plus Fall, to put the player next to level features. The asserted
 * coordinates are those of the built level.
 */
using System;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;
using Xunit;

namespace Ants.Tests
{
    public class GameTests : WorldTest
    {
        readonly GameController game;
        /// <summary>
        /// Shorthands for the controller's player and its position; assigning At moves the player
        /// instantly.
        /// </summary>
        PlayerController P { get { return game.player; } }
        Vector3 At { get { return P.transform.position; } set { P.transform.position = value; } }

        public GameTests()
        {
            Build.Modules();
            Build.Load<AudioModule>();
            Build.Level("Level1");
            Build.Game();
            Build.Scene<LevelRoot>("Level1");
            game = Build.Scene<GameController>("SceneGame");
            Start(1, false, false);
        }

        void Start(int lives, bool magnet, bool gliding)
        {
            // Setup passes lives, magnet, the current level's theme, the "Music" track, gliding
            // and an ant from Build. ResetGame afterwards puts the player at the start position
            // (0, .5) that several tests assert.
            game.Setup(lives, magnet, LevelRoot.current.themeSettings, "Music", gliding, Build.Ant());
            game.ResetGame();
        }

        /// <summary>
        /// Space is held for the given number of frames and released only after them, so frames is
        /// how long the key is held.
        /// </summary>
        static void Press(int frames = 1)
        {
            StandIn.PressKey(KeyCode.Space);
            StandIn.Frames(frames);
            StandIn.ReleaseKey(KeyCode.Space);
        }

        static void Until(Func<bool> done)
        {
            // Stops after 600 frames, so a condition that never holds ends the wait; the caller's
            // assertion then fails instead of the test hanging.
            for (int i = 0; i < 600 && !done(); i++) StandIn.Frame();
        }

        [Fact]
        public void Movement_IdleUntilPress_ThenJumpsLandsRunsAndFallsOffTheLedge()
        {
            // Without a press the player stays put, even after 20 frames.
            StandIn.Frames(20);
            Assert.Equal(new Vector3(0, .5f), At);
            // A 20-frame hold lifts the player above 2.5. Forty frames later the player is back on
            // the ground at .5 and running right faster than 5. A hundred frames after that the
            // player has run past x 9 and come to rest at y -3.5.
            Press(20);
            Assert.True(At.y > 2.5f);
            StandIn.Frames(40);
            Assert.True(At.y == .5f && P.velocity.x > 5);
            StandIn.Frames(100);
            Assert.True(At.x > 9 && At.y == -3.5f);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(12, false)]
        public void Movement_PressAfterRunningOffTheEdge_JumpsOnlyWithinGrace(int frames, bool jumps)
        {
            Press();
            // x > 6.5 is past the ledge. Waiting 1 frame before pressing still jumps, while
            // waiting 12 frames is outside the grace period.
            Until(() => At.x > 6.5f);
            StandIn.Frames(frames);
            Press(5);
            Assert.Equal(jumps, P.velocity.y > 0);
        }

        [Theory]
        [InlineData(1.2f, true)]
        [InlineData(2.5f, false)]
        public void Movement_PressBeforeLanding_JumpsOnLandingOnlyWithinBuffer(float height, bool jumps)
        {
            Press();
            // The press starts while the player is falling: from below 1.2 it is close enough to
            // land within the 12-frame hold and jump, while from below 2.5 it is not.
            Until(() => P.velocity.y < 0 && At.y < height);
            Press(12);
            Assert.Equal(jumps, P.velocity.y > 0);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Movement_HoldingWhileFalling_GlidesWithWingsOnlyWhenEnabled(bool gliding)
        {
            Start(1, false, gliding);
            At = new Vector3(0, 10);
            P.Fall();
            StandIn.PressKey(KeyCode.Space);
            StandIn.Frames(30);
            // With gliding on, holding space caps the fall at maxJumpGlideDescent and shows the
            // wings found under the visual's clone.
            Assert.Equal(gliding, P.velocity.y == P.maxJumpGlideDescent);
            Assert.Equal(gliding, P.transform.Find("Visual(Clone)/Wings").gameObject.activeSelf);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Movement_AgainstAWallInTheAir_SlidesWhenOnAndLeapsOffTheOtherWay(bool sliding)
        {
            // Dropped next to the wall: with sliding on, the player falls at -wallSlideSpeedMax
            // and stays at x 19.5. A press then leaps up and to the left, turning the run
            // direction to -1.
            P.wallSliding = sliding;
            At = new Vector3(18, 6);
            P.Fall();
            StandIn.Frames(60);
            Assert.Equal(sliding, P.velocity.y == -P.wallSlideSpeedMax && At.x == 19.5f);
            Press(3);
            Assert.Equal(sliding, P.velocity.x < 0 && P.velocity.y > 0 && P.currentRunDirection == -1);
        }

        [Fact]
        public void Hazard_WithTwoLives_KnocksBackThenControlComesBack()
        {
            // With two lives, touching the hazard near x -6 costs one life and knocks the player
            // back left and upward.
            Start(2, false, false);
            At = new Vector3(-6, .5f);
            StandIn.Frames(5);
            Assert.True(game.lives == 1 && P.velocity.x < 0 && P.velocity.y > 0);
            // A press right after the hit does nothing: the player is still falling and no further
            // life is lost. Once 25 more frames have passed, a press jumps again.
            Press(20);
            Assert.True(P.velocity.y < 0 && game.lives == 1);
            StandIn.Frames(25);
            Press(3);
            Assert.True(P.velocity.y > 0 && game.running);

            // Knocked back right into the wall while running left, once control is back: a press leaps.
            P.noControllAfterDamageTime = .1f;
            P.SetCurrentRunDirection(-1, false);
            At = new Vector3(18.5f, 0);
            P.ChangeState(new PlayerDamageState());
            StandIn.Frames(8);
            Press();
            StandIn.Frames(5);
            // Running left into the wall, the press turns into a jump off the wall to the right.
            Assert.True(P.state is PlayerJumpState && P.currentRunDirection == 1);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Hazard_OnTheLastLifeOrFallingOut_DiesHiddenWithVoiceAndLoses(bool fallOut)
        {
            // Both the hazard and falling far out of the level end the last life.
            At = fallOut ? new Vector3(-30, 0) : new Vector3(-6, .5f);
            if (fallOut) P.Fall();
            StandIn.Frames(56);
            // After 56 frames the player is dying and lives are 0, but the game is not lost yet.
            // The visual is hidden and "Voice" is playing. Sixty frames later the game counts as
            // lost and stops.
            Assert.True(P.dying && !game.lost && game.lives == 0);
            Assert.False(P.GetComponentInChildren<AntVisual>(true).gameObject.activeSelf);
            Assert.True(AudioModule.AudioProvider.IsInstancePlaying("Voice"));
            StandIn.Frames(60);
            Assert.True(game.lost && !game.running && !game.won);
        }

        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 1)]
        public void Game_PickupsCountOnce_AndTheMagnetBringsThoseInRange(bool magnet, int drawn)
        {
            Start(1, magnet, false);
            StandIn.Frames(30);
            // Only the magnet draws the pickup in from the start position within 30 frames.
            Assert.Equal(drawn, game.pickupsCollected);
            At = new Vector3(-3, .5f);
            StandIn.Frames(10);
            // Standing on the pickup leaves the count at 1 in both cases, so a pickup already
            // drawn in is not counted twice.
            Assert.Equal(1, game.pickupsCollected);
        }

        [Fact]
        public void Game_WhilePaused_NothingMoves()
        {
            Start(1, true, false);
            game.paused = true;
            // While paused, neither a 30-frame press nor the magnet changes anything; after
            // unpausing, the same press both jumps and collects.
            Press(30);
            Assert.True(At.y == .5f && game.pickupsCollected == 0);
            game.paused = false;
            Press(30);
            Assert.True(At.y > .5f && game.pickupsCollected == 1);
        }

        [Fact]
        public void Game_AWindZone_SlowsTheFall()
        {
            // Falling through the wind zone near (-19, 15), the fall speed ends equal to
            // windZoneFallSpeedY.
            At = new Vector3(-19, 15);
            P.Fall();
            StandIn.Frames(60);
            Assert.True(P.inWindZone);
            Assert.Equal(P.windZoneFallSpeedY, P.velocity.y);
        }

        [Fact]
        public void Game_TheGoalWins_AndResetGamePutsEverythingBack()
        {
            Start(2, false, false);
            Assert.Equal(Color.white, game.backgroundColor);
            // The pickup at -3, the hazard at -6 (two lives become one) and the goal at (-25, 30)
            // are visited in turn, two frames each.
            At = new Vector3(-3, .5f);
            StandIn.Frames(2);
            At = new Vector3(-6, .5f);
            StandIn.Frames(2);
            At = new Vector3(-25, 30);
            StandIn.Frames(2);
            Assert.True(game.won && !game.running && game.lives == 1 && game.pickupsCollected == 1);
            // ResetGame restores lives, the pickup count, the start position and the collected
            // pickup object. The player then stays idle at the start for 30 frames without a
            // press.
            game.ResetGame();
            Assert.True(!game.won && game.running && game.lives == 2 && game.pickupsCollected == 0);
            Assert.Equal(new Vector3(0, .5f), At);
            StandIn.Frames(30);
            Assert.Equal(new Vector3(0, .5f), At);
            Assert.True(LevelRoot.current.transform.Find("Pickup").gameObject.activeSelf);
        }

        [Fact]
        public void Level_SynchReachesItsSynchables_AndASecondLevelReplacesTheFirst()
        {
            LevelRoot first = LevelRoot.current;
            Synched synched = first.GetComponentInChildren<Synched>();
            Assert.Equal(0, synched.time);
            // Synch passes its time to the Synched component under the level.
            first.Synch(2.5f);
            Assert.Equal(2.5f, synched.time);
            // Building Level2 makes it the current level and disposes Level1. first == null holds
            // through Unity's overloaded equality for destroyed objects, while the reference
            // itself still reads isDisposed.
            Build.Level("Level2");
            Assert.Same(Build.Scene<LevelRoot>("Level2"), LevelRoot.current);
            Assert.True(first == null && first.isDisposed);
            Assert.Equal(8, UnityEngine.Object.FindObjectsOfType(typeof(BoxCollider2D)).Length);
        }
    }
}
