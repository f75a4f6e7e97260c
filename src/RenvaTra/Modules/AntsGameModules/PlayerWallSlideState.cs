using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerWallSlideState : PlayerState
	{
		public PlayerWallSlideState() { }

		/// <summary>
		/// Slides down the wall in the run direction, no faster than wallSlideSpeedMax.
		/// </summary>
		protected override IEnumerable Sequence()
		{
			while (true) {
				// Pushing toward the wall keeps the contact on that side.
				controller.velocity.x = controller.currentRunDirection * controller.fallSpeedX;
				controller.velocity.y += controller.gravity * Time.deltaTime;
				if (controller.velocity.y < -controller.wallSlideSpeedMax)
					controller.velocity.y = -controller.wallSlideSpeedMax;
				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(controller.currentRunDirection, 0), false);

				bool collisionRunDirection = controller.currentRunDirection < 0
					? controller.controller.collisions.left
					: controller.controller.collisions.right;

				if (controller.controller.collisions.below) {
					controller.Run();
					yield break;
				}

				if (!collisionRunDirection) {
					controller.Fall();
					yield break;
				}

				// A fresh or buffered press leaps off the other way, as from PlayerJumpState.
				bool bufferedRecently = Time.time - controller.externalInputBufferedAt < controller.wallJumpBufferTime;
				bool jump = controller.input.Action.WasPressed || controller.externalInput && !controller.previousExternalInput;

				if (bufferedRecently || jump) {
					controller.externalInputBufferedAt = 0;
					controller.velocity.x = -controller.currentRunDirection * controller.wallLeap.x;
					controller.velocity.y = controller.wallLeap.y;
					controller.SetCurrentRunDirection(-controller.currentRunDirection, animated: false);
					controller.WallJump(controller.velocity);
					yield break;
				}

				yield return null;
			}
		}
	}
}
