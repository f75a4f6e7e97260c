using System.Collections;
using RenvaTra.ChainReactions;

namespace RenvaTra.Modules.AntsGameModules
{
	/// <summary>
	/// One state of the player. Its sequence runs in the controller's chain reaction, one step a
	/// frame, until another state replaces it; End is called then.
	/// </summary>
	public abstract class PlayerState
	{
		public PlayerController controller { get; private set; }

		protected abstract IEnumerable Sequence();

		public virtual void End()
		{
		}

		public void Begin(PlayerController controller, ChainReaction chainReaction)
		{
			this.controller = controller;
			chainReaction.AddEnumerable(Sequence());
		}
	}
}
