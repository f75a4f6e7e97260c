/*
 * Runs a glide. It starts the glide sound, then each frame eases horizontal speed toward
 * glideSpeedX and holds the descent at maxJumpGlideDescent with optional wind-zone lift. It keeps
 * going while the action input or external input is held.
 */
using RenvaTra.Modules.AudioModules;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerGlideState : PlayerState
	{
		float windZoneProgress;

		public PlayerGlideState() { }

		protected override IEnumerable Sequence()
		{
			AudioModule.AudioProvider.Play(controller.ant.soundGlide.name, 0.15f, 0f, 1f);

			while (true) {
				bool collisionRunDirection = controller.currentRunDirection < 0
					? controller.controller.collisions.left
					: controller.controller.collisions.right;

				float targetVelocityX = controller.currentRunDirection * controller.glideSpeedX;
				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeAirborne);
				controller.velocity.y += controller.gravity * Time.deltaTime;
				controller.velocity.y = controller.maxJumpGlideDescent;

				if (controller.inWindZone) {
					windZoneProgress += controller.windZoneStrenght * Time.deltaTime;
					if (controller.velocity.y < controller.windZoneGlideSpeedY)
						controller.velocity.y = Mathf.Lerp(controller.velocity.y, controller.windZoneGlideSpeedY, windZoneProgress);
				}
				else {
					windZoneProgress = 0f;
				}

				// Unlike the fall state, the second argument carries the run direction itself
				// rather than the velocity.
				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(controller.currentRunDirection, 0), false);

				if (controller.controller.collisions.below) {
					controller.Run();
					// Leaving with break rather than yield break lets EndGlide below run on both
					// exits, landing and release.
					break;
				}

				if (!controller.input.Action.IsPressed && !controller.externalInput) {
					controller.Fall();
					break;
				}

				yield return null;
			}

			controller.EndGlide();
		}

		/// <summary>
		/// Stops the glide sound started at the top of Sequence.
		/// </summary>
		public override void End()
		{
			AudioModule.AudioProvider.Stop(controller.ant.soundGlide.name, 0.15f);
		}
	}
}
