/*
 * Carries a jump arc: the caller sets the launch velocity before entering, and the constructor's
 * force only fixes the horizontal target speed and which wall side to watch. Each frame it smooths
 * x, applies gravity and moves. It leaves for a wall jump, a wall slide, a fall at the apex, or a
 * fall on hitting a ceiling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerJumpState : PlayerState
	{
		Vector2 initialForce;

		public PlayerJumpState(Vector2 force) { initialForce = force; }

		protected override IEnumerable Sequence()
		{
			while (true) {
				bool collisionRunDirection = initialForce.x < 0
					? controller.controller.collisions.left
					: controller.controller.collisions.right;

				float targetVelocityX = initialForce.x;
				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeAirborne);
				controller.velocity.y += controller.gravity * Time.deltaTime;
				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(initialForce.x, 0), false);


				// The wall check comes before the apex check, so reaching the apex against a wall
				// slides instead of falling.
				if (controller.wallSliding && collisionRunDirection && !controller.controller.collisions.below) {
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

					if (controller.velocity.y <= 0) {
						controller.WallSlide();
						yield break;
					}
				}

				if (controller.velocity.y <= 0) {
					controller.Fall();
					yield break;
				}

				if (controller.controller.collisions.above) {
					// Zeroing vertical speed makes the fall start from rest instead of still
					// rising into the ceiling.
					controller.velocity.y = 0;
					controller.Fall();
					yield break;
				}

				yield return null;
			}
		}
	}
}
