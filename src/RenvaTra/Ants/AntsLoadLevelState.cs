using System.Collections;

using RenvaTra.Applications;
using RenvaTra.Modules.AntsGameModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Loads the resources for the next level and sets game state.
	/// </summary>
	class AntsLoadLevelState : AntsState
	{
		readonly Level level;

		public AntsLoadLevelState(Level level)
		{
			this.level = level;
		}

		protected override IEnumerable Sequence()
		{
			// Activate loading G.U.I.
			yield return gui.InTarget_OutRest(gui.loading, true, false, true);

			// Disable backdrop.
			gui.backdrop.gameObject.SetActive(false);

			LevelRoot levelRoot = null;
			// The callback sets the local, but the next line reads the static LevelRoot.current.
			yield return this.LoadOrGetScene<LevelRoot>(level.sceneName, true, (x) => { levelRoot = x; }); // Load level scene.

			// The level is synced to the music's current playback time so that it lines up with
			// audio that is already playing.
			LevelRoot.current.Synch(AudioModule.AudioProvider.GetSingleInstanceTime(session.selectedAnt.music.name));

			GameController gameController = null;
			yield return this.LoadOrGetScene<GameController>("SceneGame", true, (x) => { gameController = x; }); // Load game code scene.

			// An active extra-life bonus gives 2 lives instead of 1, and an active magnet timer
			// turns the magnet on for this run.
			gameController.Setup(session.remainingExtraLifeTime > 0 ? 2 : 1,
								 session.remainingMagnetTime > 0,
								 levelRoot.themeSettings,
								 session.selectedAnt.music.name,
								 level.glidingEnabled,
								 session.selectedAnt);

			gameController.ResetGame();

			// Recorded only after setup succeeds; the pause screen reads this value for its title.
			session.lastPlayedLevel = level;

			// Change to game state.
			base.ChangeState(new AntsGameState());
		}
	}
}
