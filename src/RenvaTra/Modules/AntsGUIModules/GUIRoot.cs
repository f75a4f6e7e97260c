/*
 * Owns the scene's GUI screens and switches between them with animated transitions. Validation
 * collects fourteen screen views into allViews, keeps the backdrop apart, and lays the views out
 * on a grid. InTargets_OutRest animates the requested views to "#in" and other active screens to
 * "#out". It then waits on a shared animating counter that the state-change callbacks decrement.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.ProgrammableValidation;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using RenvaTra.ChainReactions;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;


namespace RenvaTra.Modules.AntsGUIModules
{
    public class GUIRoot : SceneRoot
    {
        #region Properties

        public SplashView splash { get; private set; }
        public MainMenuView mainMenu { get; private set; }
        public MessageView message { get; private set; }
        public AskBuyAntView askBuyAnt { get; private set; }
        public WaitingForConnectionView waitingForConnection { get; private set; }
        public LevelSelectView levelSelect { get; private set; }
        public GameHeaderView gameHeader { get; private set; }
        public PreGameView preGame { get; private set; }
        public GameTutorialView gameTutorial { get; private set; }
        public PauseView pause { get; private set; }
        public DiscoView disco { get; private set; }
        public ResultView result { get; private set; }
        public EndingView ending { get; private set; }
        public LoadingView loading { get; private set; }
        public BackdropView backdrop { get; private set; }

        #endregion

        #region Variables

        /// <summary>
        /// Fixed screen order used by both the layout grid and the transition walk; the backdrop is
        /// left out, so it is placed and toggled separately.
        /// </summary>
        List<View> allViews = new List<View>() { };

        /// <summary>
        /// Counts transitions that callers chose to wait for. It is shared across calls, so a
        /// waiting routine also waits on an overlapping call's animations.
        /// </summary>
        int animating = 0;

        #endregion

        #region EditorFields

        /// <summary>
        /// Grid cell distance used by SpreadOutViews. Validation sets it to 0 while playing, so at
        /// runtime every view sits at the origin.
        /// </summary>
        [SerializeField]
        float spacing = 1000;

        [SerializeField]
        string buttonPressName = "ButtonPress";

        #endregion

        #region Unity3DCallbacks

        #endregion

        #region IPVMonoBehaviour
        protected override void OnValidateSceneRoot(OperationResultHandler resultHandler)
        {
            allViews.Clear();

            allViews.Add(splash = GetElement<SplashView>("SplashView"));
            allViews.Add(mainMenu = GetElement<MainMenuView>("MainMenuView"));
            allViews.Add(message = GetElement<MessageView>("MessageView"));
            allViews.Add(askBuyAnt = GetElement<AskBuyAntView>("AskBuyAntView"));
            allViews.Add(waitingForConnection = GetElement<WaitingForConnectionView>("WaitingForConnectionView"));
            allViews.Add(levelSelect = GetElement<LevelSelectView>("LevelSelectView"));
            allViews.Add(gameHeader = GetElement<GameHeaderView>("GameHeaderView"));
            allViews.Add(preGame = GetElement<PreGameView>("PreGameView"));
            allViews.Add(gameTutorial = GetElement<GameTutorialView>("GameTutorialView"));
            allViews.Add(pause = GetElement<PauseView>("PauseView"));
            allViews.Add(disco = GetElement<DiscoView>("DiscoView"));
            allViews.Add(result = GetElement<ResultView>("ResultView"));
            allViews.Add(ending = GetElement<EndingView>("EndingView"));
            allViews.Add(loading = GetElement<LoadingView>("LoadingView"));
            // The backdrop is fetched but not added to allViews, so HideAllViews and the grid loop
            // skip it.
            backdrop = GetElement<BackdropView>("BackdropView");

            if (Application.isPlaying)
            {
                spacing = 0;
            }
            SpreadOutViews();
        }
        protected override void OnDisposeSceneRoot()
        {
        }

        /// <summary>
        /// Deactivates the fourteen screens directly, with no animation and no change to animating;
        /// the backdrop is not touched.
        /// </summary>
        public void HideAllViews()
        {
            for (int i = 0; i < allViews.Count; i++)
            {
                 allViews[i].gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// Single-screen form: builds the target list, appending the backdrop unless showBackdrop
        /// is false, then yields InTargets_OutRest as a nested routine.
        /// </summary>
        public IEnumerator InTarget_OutRest(View view, bool yieldIn, bool yieldOut, bool showBackdrop = true)
        {
            List<View> views = new List<View>() { view };
            // With showBackdrop false the backdrop is neither shown nor hidden, because
            // InTargets_OutRest only visits views in allViews or in the target list.
            if (showBackdrop)
            {
                views.Add(backdrop);
            }
            yield return InTargets_OutRest(views, yieldIn, yieldOut);
        }

        public IEnumerator InTargets_OutRest(List<View> views, bool yieldIn, bool yieldOut)
        {
            // A target kept out of allViews (the backdrop) is visited after the screens.
            List<View> visited = new List<View>(allViews);
            visited.AddRange(views.FindAll(target => target != null && allViews.Contains(target) == false));
            for (int i = 0; i < visited.Count; i++)
            {
                View view = visited[i];

                if (views.Contains(view))
                {
                    // A requested view is restarted only when it is inactive or not already in
                    // "#in", so asking again for a visible screen leaves it alone.
                    if (view.gameObject.activeInHierarchy == false || view.animatorStateMachine.IsInState("#in") == false)
                    {
                        if (yieldIn)
                        {
                            animating++;
                        }
                        view.gameObject.SetActive(true);
                        view.animatorStateMachine.ChangeState("#in", () => { if (yieldIn) { animating--; } });
                    }
                }
                else
                {
                    // Only active views that are not already in "#out" are sent out, so hidden or
                    // leaving screens are skipped.
                    if (view.gameObject.activeInHierarchy == true && view.animatorStateMachine.IsInState("#out") == false)
                    {
                        if (yieldOut)
                        {
                            animating++;
                        }
                        view.animatorStateMachine.ChangeState("#out", OnViewOut(view, yieldOut));
                    }
                }
            }

            // With both yield flags false nothing is counted, and the loop ends at once unless
            // another call left transitions pending.
            while (animating > 0)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Builds each view's "#out" completion callback: it deactivates the view, and it
        /// decrements the counter only when the caller waited on it.
        /// </summary>
        Action OnViewOut(View view, bool yieldOut)
        {
            return () =>
            {
                view.gameObject.SetActive(false);
                if (yieldOut)
                {
                    animating--;
                }
            };
        }

        public void UnityEventButtonPressSound()
        {
            AudioModule.AudioProvider.Play(buttonPressName);
        }

        /// <summary>
        /// Screen i goes in grid cell i + 1, which leaves cell 0 at the origin for the backdrop.
        /// With 14 screens the width is ceil(sqrt(14)) = 4. Screen 3 lands at column 0, row 1, and
        /// screen 13 at column 2, row 3, which is (2000, 3000, 0) at spacing 1000.
        /// </summary>
        public void SpreadOutViews()
        {
            float gridLength = Mathf.Sqrt(allViews.Count);
            int width = Mathf.CeilToInt(gridLength);

            backdrop.transform.position = Vector3.zero;
            for (int i = 0; i < allViews.Count; i++)
            {
                int col =(i + 1) % width;
                int row = (i + 1) / width;
                allViews[i].transform.position = new Vector3(col * spacing, row * spacing, 0);
            }
        }
    }
}
