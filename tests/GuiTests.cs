/*
 * Checks the GUI scene's view transitions and widgets, with each test getting a fresh GUIRoot from
 * Build.Gui. Run drives a transition routine through a ChainReaction one frame at a time and
 * returns the frame count: 0 means it finished within its first Update, larger values mean it
 * waited for animation. Screens lists the active views other than the backdrop, which is how tests
 * see what is left on screen. Widget tests call public setters or pointer handlers and then read
 * which child objects are active or what text is shown.
 */
using System;
using System.Collections;
using System.Linq;
using RenvaTra.ChainReactions;
using RenvaTra.Modules.AntsGUIModules;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Ants.Tests
{
    public class GuiTests : WorldTest
    {
        readonly GUIRoot gui;

        public GuiTests()
        {
            gui = Build.Gui();
        }

        /// <summary>
        /// The frames a routine takes, run by a chain.
        /// </summary>
        static int Run(IEnumerator routine)
        {
            // Wrapping the routine in a chain event lets nested routines be stepped the same way
            // the game runs them.
            var chain = new ChainReaction();
            chain.Add(new EnumeratorChainReactionEvent(routine, null));
            int frames = 0;
            // The Update before the loop is not counted, so a routine that ends at once returns 0.
            // The 900 cap ends a routine that never finishes.
            for (chain.Update(); chain.Count > 0 && frames < 900; chain.Update(), frames++)
            {
                StandIn.Frame();
            }
            return frames;
        }

        /// <summary>
        /// The active screens, the backdrop left aside.
        /// </summary>
        View[] Screens()
        {
            // GetComponentsInChildren leaves out inactive views, so a view that has played out and
            // been switched off no longer counts.
            return gui.GetComponentsInChildren<View>().Where(view => view != gui.backdrop).ToArray();
        }

        [Fact]
        public void InTargetBringsTheViewAndBackdropInAndPlaysTheRestOut()
        {
            // The backdrop starts switched off, so the transition must also bring it back.
            gui.backdrop.gameObject.SetActive(false);
            // Without waiting, the routine returns within its first Update, while the animations
            // keep playing over the following frames.
            Assert.Equal(0, Run(gui.InTarget_OutRest(gui.mainMenu, false, false)));
            StandIn.Frames(30);
            Assert.True(new View[] { gui.mainMenu, gui.backdrop }.All(view => view.gameObject.activeSelf && view.animatorStateMachine.IsInState("#in")));
            // The pause view is still active while it plays "#out". Thirty-two frames later only
            // the main menu remains, so a view that has played out is switched off.
            Assert.True(gui.pause.gameObject.activeSelf && gui.pause.animatorStateMachine.IsInState("#out"));
            StandIn.Frames(32);
            Assert.Equal(new View[] { gui.mainMenu }, Screens());
        }

        [Fact]
        public void YieldWaitsAViewInIsLeftAsIsAndHideAllViewsHidesScreens()
        {
            // With the last flag set, the routine waits for the transition, taking 60 to 62
            // frames.
            Assert.InRange(Run(gui.InTarget_OutRest(gui.mainMenu, false, true)), 60, 62);
            Assert.Equal(new View[] { gui.mainMenu }, Screens());
            float time = gui.mainMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
            // For a view that is already in, the routine ends at once and the animator's
            // normalized time is left unchanged, so the "#in" animation is not restarted.
            Assert.Equal(0, Run(gui.InTarget_OutRest(gui.mainMenu, true, true)));
            Assert.Equal(time, gui.mainMenu.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
            // HideAllViews switches off every screen but leaves the backdrop active.
            gui.HideAllViews();
            Assert.True(Screens().Length == 0 && gui.backdrop.gameObject.activeSelf);
            // Hidden at once, it rests in "#in" yet comes back.
            Run(gui.InTarget_OutRest(gui.mainMenu, false, false, false));
            Assert.Equal(new View[] { gui.mainMenu }, Screens());
        }

        [Fact]
        public void TimerButtonCountsDownDisabledAndIsReadyWhenNegative()
        {
            // 125 seconds is 2 minutes 5, shown as "02:05". While it counts down, the button is
            // not interactable and "Inactive" is hidden; once the time is negative the button is
            // interactable and "Active" is hidden.
            TimerButton timer = gui.levelSelect.buttonAdLife;
            timer.UpdateTimer(125);
            Assert.False(timer.button.interactable || timer.transform.Find("Inactive").gameObject.activeSelf);
            Assert.Equal("02:05", timer.textRemainingTime.text);
            timer.UpdateTimer(-1);
            Assert.True(timer.button.interactable && !timer.transform.Find("Active").gameObject.activeSelf);
        }

        [Fact]
        public void TickingTextCountsToItsTargetAndSkipLandsAtOnce()
        {
            TickingText ticking = gui.gameHeader.tickingTextPickups;
            Text text = ticking.GetComponent<Text>();
            // After 30 frames the count is somewhere between 40 and 60 and the text matches the
            // value. After 62 frames it shows 100. A skip predicate that returns true jumps
            // straight to the target after one frame.
            ticking.Tick(0, 100, () => false);
            StandIn.Frames(30);
            Assert.Equal(ticking.value.ToString(), text.text);
            Assert.InRange(ticking.value, 40, 60);
            StandIn.Frames(32);
            Assert.Equal("100", text.text);
            ticking.Tick(0, 50, () => true);
            StandIn.Frame();
            Assert.Equal("50", text.text);
        }

        [Fact]
        public void TickingTextDropsTheCountItReplaces()
        {
            TickingText ticking = gui.gameHeader.tickingTextPickups;
            ticking.Tick(0, 100, null);
            StandIn.Frames(30);
            // A TickTo in the middle of a count replaces that count, so after it would have ended
            // the value is 10, not 100.
            ticking.TickTo(10);
            StandIn.Frames(62);
            Assert.Equal(10, ticking.value);
        }

        [Fact]
        public void ToggleGroupShowsOnOrOff()
        {
            foreach (bool on in new[] { true, false })
            {
                gui.mainMenu.toggleAudio.Toggle(on);
                // Exactly one of the "On" and "Off" children is active, matching the toggle.
                Assert.Equal(new[] { on, !on }, new[] { "On", "Off" }.Select(name => gui.mainMenu.toggleAudio.transform.Find(name).gameObject.activeSelf));
            }
        }

        [Fact]
        public void LevelButtonShowsNoneToThreeStars()
        {
            LevelButton level = gui.levelSelect.buttonsLevel[0];
            // Values from -1 to 4 are clamped to 0 to 3 visible stars; for example, -1 shows none
            // and 4 shows three.
            for (int stars = -1; stars <= 4; stars++)
            {
                level.SetStars(stars);
                Assert.Equal(Math.Clamp(stars, 0, 3), new[] { level.star1, level.star2, level.star3 }.Count(star => star.activeSelf));
            }
        }

        [Fact]
        public void HoldButtonReportsPressLeaveReenterAndReleaseButNotHover()
        {
            HoldButton hold = gui.gameHeader.holdButtonBackground;
            string log = "";
            hold.onDown = () => log += "d";
            hold.onUp = () => log += "u";
            // Tracing the sequence gives "duduu": Enter and Exit report nothing before a press.
            // Down gives d, leaving while held gives u, re-entering while held gives d, and
            // leaving again gives u. Up then gives u, and the last Enter after release gives
            // nothing.
            foreach (string name in "Enter Exit Down Exit Enter Exit Up Enter".Split(' '))
            {
                typeof(HoldButton).GetMethod("OnPointer" + name).Invoke(hold, new object[] { new PointerEventData() });
            }
            Assert.Equal("duduu", log);
        }

        [Fact]
        public void AntAndTrackButtonsTakeTheirOptionalGroupsWhenPresent()
        {
            // The optional groups are found when present and left null otherwise: the first
            // buy-ant button has a lock and the second has none. A track named "Bare" has no
            // groups, while every other track has all four, named as listed.
            Assert.True(gui.mainMenu.buttonsBuyAnt[0].groupLock != null && gui.mainMenu.buttonsBuyAnt[1].groupLock == null);
            foreach (TrackButton track in gui.disco.buttonsTrack)
            {
                GameObject[] groups = { track.groupLock, track.groupPlay, track.groupPlaying, track.groupGlow };
                Assert.Equal(track.name == "Bare" ? "" : "LockIcon Play Playing Glow", string.Join(" ", groups.Where(g => g != null).Select(g => g.name)));
            }
        }
    }
}
