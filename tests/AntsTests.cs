/*
 * Each test but the last calls Boot first: it builds the world, adds a Main object, steps 90
 * frames, then keeps the GUI root and the session module in the gui and session fields. From there
 * a test drives the program as a player would, clicking buttons through their onClick listeners
 * and pressing keys, with a number of frames stepped after each action so transitions and loads
 * finish. It then asserts on which views are active and on the session's state. The last test
 * instead exercises SceneAutoLoader on its own, with a counting scene builder.
 */
using System.IO;
using RenvaTra.Ants;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using WelriLin;
using Xunit;

namespace Ants.Tests
{
    /// <summary>
    /// The program from its start: Main on the built GUI scene, modules and levels.
    /// </summary>
    public class AntsTests : WorldTest
    {
        GUIRoot gui;
        AntsSessionModule session;

        /// <summary>
        /// The GUI root is looked up only after the 90 frames have run, so whatever Main sets up
        /// during them is in place; looking it up earlier could find nothing.
        /// </summary>
        void Boot()
        {
            Build.World();
            new GameObject("Main", typeof(Main));
            StandIn.Frames(90);
            gui = Object.FindObjectOfType<GUIRoot>();
            session = Build.Load<AntsSessionModule>();
        }

        /// <summary>
        /// Invoke runs the listeners whether or not the button is interactable, so a click here
        /// also reaches disabled buttons. The default of 150 frames gives view transitions time to
        /// end.
        /// </summary>
        static void Click(Button button, int frames = 150)
        {
            button.onClick.Invoke();
            StandIn.Frames(frames);
        }

        /// <summary>
        /// The key stays down for every stepped frame and is released afterwards; with frames = 1
        /// it is down for exactly one frame.
        /// </summary>
        static void Press(KeyCode key, int frames = 90)
        {
            StandIn.PressKey(key);
            StandIn.Frames(frames);
            StandIn.ReleaseKey(key);
        }

        /// <summary>
        /// This checks the object's own active flag, so a view counts as shown even while a parent
        /// is inactive.
        /// </summary>
        static bool Shown(Component view)
        {
            return view.gameObject.activeSelf;
        }

        [Fact]
        public void StartBootsIntoTheMainMenuAndEscapeQuits()
        {
            Boot();
            Assert.True(Shown(gui.mainMenu) && Shown(gui.backdrop) && !Shown(gui.loading));
            // Exactly one ant is expected under the backdrop's ant root after boot.
            Assert.Equal(1, gui.backdrop.antRoot.childCount);
            Assert.True(AudioModule.AudioProvider.IsInstancePlaying("Music"));
            Press(KeyCode.Escape, 1);
            Assert.True(Application.quitRequested);
        }
    
        [Fact]
        public void MainMenuTogglesAudioPreviewsAntsAndOpensLevelSelectOrThePrompt()
        {
            Boot();
            Click(gui.mainMenu.buttonAudio, 1);
            Assert.True(session.audioMuted && gui.mainMenu.toggleAudio.transform.Find("Off").gameObject.activeSelf);
            // Index 1 is the locked "Red" ant; clicking it only selects and previews the ant and
            // does not unlock it.
            AntButton red = gui.mainMenu.buttonsBuyAnt[1];
            Assert.True(red.groupLock.activeSelf);
            Click(red.button, 1);
            Assert.Equal("Red", session.selectedAnt.name);
            Assert.Equal("Red(Clone)", gui.backdrop.currentAnt.name);
            Assert.True(AudioModule.AudioProvider.IsInstancePlaying("Song"));
            // While a locked ant is selected, level select opens the buy prompt instead of the
            // level list.
            Click(gui.mainMenu.buttonLevelSelect);
            Assert.True(Shown(gui.askBuyAnt) && !Shown(gui.mainMenu));
            Click(gui.askBuyAnt.buttonNo);
            // Selecting the first, unlocked ant lets the next level-select click go through.
            Click(gui.mainMenu.buttonsBuyAnt[0].button, 1);
            Click(gui.mainMenu.buttonLevelSelect);
            Assert.True(Shown(gui.levelSelect) && !Shown(gui.mainMenu));
        }
    
        /// <summary>
        /// A file URL of a PNG image's header of the size.
        /// </summary>
        static string Png(int size)
        {
            // WriteAllBytes writes a 24-byte PNG header. LoadImageIntoTexture reads the width
            // big-endian at offset 16 and the height at offset 20, so setting bytes 19 and 23
            // makes both equal to size, which must stay below 256. For example, size 16 gives
            // bytes 16..19 = 0,0,0,16, so the width is 16.
            byte[] png = new byte[24];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
            png[19] = png[23] = (byte)size;
            string path = Path.Combine(Path.GetTempPath(), "ants" + size + ".png");
            File.WriteAllBytes(path, png);
            // A file URL makes WWW read the bytes at once, without a server.
            return "file://" + path;
        }

        [Fact]
        public void MainMenuShowsTheDynamicPictureOpensTheWebAndQuickPlays()
        {
            Boot();
            Assert.Equal("QUICK PLAY\nN/A", gui.mainMenu.textQuickPlay.text);
            session.urlInfo = "info";
            Click(gui.mainMenu.buttonDynamicWeb);
            Assert.Equal("info", Application.openedURL);
            // Once a product is owned, the dynamic button opens the bought-anything URL instead of
            // the plain info URL.
            session.urlInfoBoughtAnything = "bought";
            session.SetProductOwned("ant.red");
            Click(gui.mainMenu.buttonDynamicWeb);
            Assert.Equal("bought", Application.openedURL);
            session.quickPlayLevel = session.levelOrder[1];
            // The round trip through level select brings the main menu back with the new image
            // URL. An 8-pixel image matches the 8x8 texture WWW gives for anything that is not a
            // PNG, and only the 16-pixel one is expected to show the dynamic image.
            foreach (int size in new[] { 8, 16 })
            {
                session.urlImageBoughtAnything = Png(size);
                Click(gui.mainMenu.buttonLevelSelect);
                Click(gui.levelSelect.buttonBack);
                Assert.Equal(size == 16, Shown(gui.mainMenu.imageDynamicContent) && !Shown(gui.mainMenu.imagePredefinedContent));
            }
            Assert.Equal("QUICK PLAY\nLevel1", gui.mainMenu.textQuickPlay.text);
            // 400 frames leave time for the level and game scenes to load.
            Click(gui.mainMenu.buttonQuickPlay, 400);
            Assert.True(Shown(gui.gameHeader) && LevelRoot.current.name == "Level1");
        }
    
        [Fact]
        public void PurchaseIsDeclinedUnlessApprovedAndRestoreFails()
        {
            Boot();
            AntButton red = gui.mainMenu.buttonsBuyAnt[1];
            Click(red.button, 1);
            Click(gui.mainMenu.buttonLevelSelect);
            Assert.True(Shown(gui.askBuyAnt) && Shown(gui.askBuyAnt.textPrice) && !Shown(gui.askBuyAnt.localizedUnavailable));
            // The purchase is not approved yet, so buying ends in the failure message and the ant
            // stays locked.
            Click(gui.askBuyAnt.buttonYes);
            Assert.Equal("PurchaseFailed", gui.message.textMessage.text);
            Click(gui.message.buttonOK);
            Assert.True(Shown(gui.mainMenu) && !session.AntUnlocked(red.ant) && !gui.mainMenu.particleUnlockAnt.isPlaying);
            UnityPurchasing.ApprovePurchase("ant.red");
            Click(gui.mainMenu.buttonLevelSelect);
            // After ApprovePurchase the same purchase succeeds; 200 frames cover the unlock and
            // its particle effect.
            Click(gui.askBuyAnt.buttonYes, 200);
            Assert.True(Shown(gui.mainMenu) && session.AntUnlocked(red.ant) && gui.mainMenu.particleUnlockAnt.isPlaying);
            Click(gui.mainMenu.buttonRestorePurchases);
            Assert.Equal("RestorePurchasesFailed", gui.message.textMessage.text);
        }
    
        [Fact]
        public void LevelSelectCountsStarsLocksLevelsAndGrantsFinishedAds()
        {
            Boot();
            Click(gui.mainMenu.buttonLevelSelect);
            LevelSelectView view = gui.levelSelect;
            // The collected and total texts are concatenated, so "0/6" means none of six stars
            // collected.
            Assert.Equal("0/6", view.textStarsCollected.text + view.textStarsTotal.text);
            Assert.True(view.buttonsLevel[0].button.interactable && !view.buttonsLevel[1].button.interactable);
            // A skipped ad and then an unreachable network each grant nothing, so both remaining
            // times stay negative.
            Advertisement.SetAnswer(Result.Skipped);
            Click(view.buttonAdLife.button);
            Application.internetReachability = NetworkReachability.NotReachable;
            Advertisement.SetAnswer(Result.Finished);
            Click(view.buttonAdMagnet.button);
            Assert.True(session.remainingExtraLifeTime < 0 && session.remainingMagnetTime < 0 && Shown(view));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Reachable again with the default Finished answer, the ad grants the extra life and
            // disables its button while the timer runs.
            Click(view.buttonAdLife.button);
            Assert.True(session.remainingExtraLifeTime > 0 && !view.buttonAdLife.button.interactable);
            Assert.Equal("14:58", view.buttonAdLife.textRemainingTime.text);
            Click(view.buttonsLevel[0].button, 400);
            // The granted extra life shows up as two lives in the game.
            Assert.Equal(2, Object.FindObjectOfType<GameController>().lives);
            Click(gui.gameHeader.buttonPause);
            Click(gui.pause.buttonLevelSelect);
            Click(view.buttonDisco);
            Assert.True(Shown(gui.disco));
            Click(gui.disco.buttonExit);
            Click(view.buttonBack);
            Assert.True(Shown(gui.mainMenu));
        }
    
        /// <summary>
        /// Puts the player on the level's piece of that name and lets the game take it.
        /// </summary>
        static void Touch(GameController game, string piece, int frames = 150)
        {
            // Teleporting is the only way to reach the piece, since Build.Level puts every piece
            // left of the start, off the player's path.
            game.player.transform.position = LevelRoot.current.transform.Find(piece).position;
            StandIn.Frames(frames);
        }

        [Fact]
        public void LevelLoadsIntoTheGamePausesRestartsAndEndsWonOrLost()
        {
            Boot();
            Click(gui.mainMenu.buttonLevelSelect);
            // Zero frames here, then one frame at a time until the header shows, so the wait lasts
            // only as long as the load.
            Click(gui.levelSelect.buttonsLevel[0].button, 0);
            while (!Shown(gui.gameHeader)) StandIn.Frame();
            Press(KeyCode.Escape);
            Click(gui.pause.buttonResume);
            GameController game = Object.FindObjectOfType<GameController>();
            Assert.True(Shown(gui.gameHeader) && Shown(gui.gameTutorial) && !Shown(gui.backdrop) && !Shown(gui.preGame));
            Assert.True(game.running && game.player.state is PlayerIdleState);
            Click(gui.gameTutorial.buttonInteract);
            Assert.True(!(game.player.state is PlayerIdleState) && !Shown(gui.gameTutorial));
            Press(KeyCode.Escape);
            Assert.True(Shown(gui.pause) && game.paused && gui.pause.textLevelTitle.text == "Level0");
            Click(gui.pause.buttonResume);
            Assert.True(!game.paused && !Shown(gui.pause) && !Shown(gui.gameTutorial));
            Click(gui.gameHeader.buttonRestart);
            Assert.True(game.player.state is PlayerIdleState && Shown(gui.gameTutorial));
            // Reaching the goal without taking the pickup wins with one star and leaves the
            // highscore at 0.
            Touch(game, "Goal");
            Assert.True(game.won && Shown(gui.result) && gui.result.star1.activeSelf && !gui.result.star2.activeSelf);
            Assert.Equal(0, session.GetHighscore(session.levelOrder[0]));
            Click(gui.result.buttonContinue);
            Click(gui.levelSelect.buttonsLevel[1].button, 400);
            Assert.True(Shown(gui.preGame) && !Shown(gui.gameTutorial));
            // Touching the hazard loses the game, which offers retry but not continue.
            Touch(game, "Hazard");
            Assert.True(game.lost && Shown(gui.result) && Shown(gui.result.buttonRetry) && !Shown(gui.result.buttonContinue));
            Click(gui.result.buttonRetry);
            // After a retry one life is left.
            Assert.True(game.running && game.lives == 1 && Shown(gui.gameHeader) && Shown(gui.preGame) && !Shown(gui.backdrop));
            Touch(game, "Goal");
            Click(gui.result.buttonContinue);
            // Finishing the last level in the order leads to the ending view.
            Assert.True(Shown(gui.ending));
            Click(gui.ending.buttonSkip);
            Assert.True(Shown(gui.mainMenu));
        }
    
        [Fact]
        public void JukeboxPlaysTheDefaultTrackUnlockedTracksAndReturns()
        {
            Boot();
            Click(gui.mainMenu.buttonPlaylist);
            // Index 1 is the "Red" track, locked until "ant.red" is owned.
            TrackButton red = gui.disco.buttonsTrack[1];
            Assert.True(Shown(gui.disco) && AudioModule.AudioProvider.IsInstancePlaying("Music") && gui.disco.songTitleText.text == "Black");
            Assert.True(red.groupLock.activeSelf && !red.button.interactable && gui.disco.buttonsTrack[0].groupPlaying.activeSelf);
            Click(gui.disco.buttonPlaylistToggle, 1);
            Assert.Equal("HIDE PLAYLIST", gui.disco.playlistToggleText.text);
            Click(gui.disco.buttonExit);
            session.SetProductOwned("ant.red");
            Click(gui.mainMenu.buttonPlaylist);
            Assert.True(!red.groupLock.activeSelf && red.button.interactable);
            Click(red.button, 1);
            Assert.True(AudioModule.AudioProvider.IsInstancePlaying("Song") && !AudioModule.AudioProvider.IsInstancePlaying("Music"));
            Assert.True(!gui.disco.buttonsTrack[0].groupPlaying.activeSelf && gui.disco.songTitleText.text == "Red");
            // Escape leaves the jukebox and brings the menu music back.
            Press(KeyCode.Escape);
            Assert.True(Shown(gui.mainMenu) && AudioModule.AudioProvider.IsInstancePlaying("Music"));
        }
    
        [Fact]
        public void SceneAutoLoaderLoadsMainOnlyInTheEditorWithoutOne()
        {
            // The counter records each time the "Main" scene builder runs.
            int loads = 0;
            StandIn.RegisterScene("Main", () => loads++);
            // Outside the editor the loader destroys its own object, so the Unity null check
            // passes.
            GameObject player = new GameObject("Player", typeof(SceneAutoLoader));
            Application.isEditor = true;
            new GameObject("Editor", typeof(SceneAutoLoader));
            Assert.True(player == null && loads == 1);
            // Once a Main exists, a new loader in the editor destroys itself again and loads
            // nothing, so the count stays at 1.
            new GameObject("Main", typeof(Main));
            Assert.True(new GameObject("Editor", typeof(SceneAutoLoader)) == null && loads == 1);
        }
    }
}
