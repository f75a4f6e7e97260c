using System.Collections;

using RenvaTra.Applications;
using RenvaTra.ChainReactions;
using RenvaTra.Modules.AntsGUIModules;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;

namespace RenvaTra.Ants
{
	/// <summary>
	/// The base of every Ants state: it preloads the G.U.I. scene, the session and the audio, and runs
	/// its sequence in its chain reaction while it is the current state.
	/// </summary>
	public abstract class AntsState : ApplicationState
	{
		/// <summary>
		/// The name of the music playing as its single instance.
		/// </summary>
		static string music;

		protected GUIRoot gui;
		protected AntsSessionModule session;
		protected ChainReaction chainReaction = new ChainReaction();

		protected abstract IEnumerable Sequence();

		public override IEnumerable PreloadRoutine()
		{
			yield return this.LoadOrGetScene<GUIRoot>("SceneGUI", true, (x) => { gui = x; });
			yield return this.LoadOrGetModule<AntsSessionModule>((x) => { session = x; });
			yield return this.LoadOrGetModule<AudioModule>((x) => { });
		}

		public override void Begin()
		{
			// The menus play the selected ant's music; the level is synched to it when it loads.
			PlayMusic(session.selectedAnt.music.name);

			chainReaction.AddEnumerable(Sequence());
		}

		public override void Update()
		{
			chainReaction.Update();
		}

		public override void End()
		{
			chainReaction.Clear();
		}

		/// <summary>
		/// The stars of every level's highscore, added up.
		/// </summary>
		protected int StarsCollected()
		{
			int stars = 0;
			for(int index = 0; index < session.levelOrder.Count; ++index)
			{
				stars += session.GetStars(session.GetHighscore(session.levelOrder[index]));
			}

			return stars;
		}

		/// <summary>
		/// Plays the music as its single instance, stopping the one before; music already playing goes
		/// on.
		/// </summary>
		protected void PlayMusic(string name)
		{
			if (music != null && music != name)
			{
				AudioModule.AudioProvider.Stop(music);
			}

			music = name;
			AudioModule.AudioProvider.PlaySingleInstance(name);
		}
	}
}
