/*
 * Plays the death sequence: flags the controller as dying, hides the visuals, plays the death
 * voice, waits about one second of frame time, then raises onDeath.
 */
using RenvaTra.Modules.AudioModules;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerDeathState : PlayerState
	{
		public PlayerDeathState() { }

		protected override IEnumerable Sequence()
		{
			controller.dying = true;

			float time = 1.0f;
			controller.SetVisualContentActive(false);
			AudioModule.AudioProvider.Play(controller.ant.voiceDie.name, 0.0f, 0.0f, 1.0f);

			while (time > 0.0f) {
				time -= Time.deltaTime;

				yield return null;
			}

			controller.onDeath.Invoke();
		}
	}
}
