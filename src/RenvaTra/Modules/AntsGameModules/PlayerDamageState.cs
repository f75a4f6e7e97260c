/*
 * Drives the knockback after the player takes damage as a frame-stepped iterator. It launches the
 * player with damageJumpVelocity, mirrored by the run direction, lets gravity bend the arc, and
 * hands control to another state through the controller's transition methods. One local countdown,
 * noControllTime, spans both phases, so wall jumps and wall slides are possible only once it
 * reaches zero, and it also ends the descent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerDamageState : PlayerState
	{
		public PlayerDamageState() { }

		/// <summary>
		/// Two phases: the rising knockback arc, which ends at the apex or on a ceiling, or leaves
		/// the state for a wall jump or slide, then a descent, which ends on landing or when the
		/// no-control time runs out.
		/// </summary>
		protected override IEnumerable Sequence()
		{
			float noControllTime = controller.noControllAfterDamageTime;
			// Direction sets the sign: run direction -1 and damageJumpVelocity.x 4 give -4, so the
			// left collision flag is the one checked below.
			float baseVelocityX = controller.currentRunDirection * controller.damageJumpVelocity.x;

			controller.velocity.x = baseVelocityX;
			controller.velocity.y = controller.damageJumpVelocity.y;

			float targetVelocityX = baseVelocityX;
			while (controller.velocity.y > 0 && !controller.controller.collisions.above) {
				noControllTime -= Time.deltaTime;

				bool collisionRunDirection = baseVelocityX < 0
					? controller.controller.collisions.left 
					: controller.controller.collisions.right;

				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeAirborne);
				controller.velocity.y += controller.gravity * Time.deltaTime;
				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(controller.damageJumpVelocity.x, 0), false);

				if (noControllTime <= 0) {
					if (controller.wallSliding && collisionRunDirection && !controller.controller.collisions.below) {
						bool bufferedRecently = Time.time - controller.externalInputBufferedAt < controller.wallJumpBufferTime;
						bool jump = controller.input.Action.WasPressed || controller.externalInput && !controller.previousExternalInput;

						if (bufferedRecently || jump) {
							controller.externalInputBufferedAt = 0;

							// Uses the run direction before the flip below: direction 1 and
							// wallLeap (6, 10) give velocity (-6, 10), then the direction becomes
							// -1.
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
				}

				yield return null;
			}

			// Mathf.Sign returns 1 for zero, so a zero base velocity drifts to the positive side
			// during the descent.
			targetVelocityX = Mathf.Sign(baseVelocityX) * controller.fallSpeedX;

			while (true) {
				noControllTime -= Time.deltaTime;
				bool collisionRunDirection = baseVelocityX < 0
					? controller.controller.collisions.left
					: controller.controller.collisions.right;

				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeAirborne);
				controller.velocity.y += controller.gravity * Time.deltaTime;
				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(controller.velocity.x, 0), false);
				// Landing is tested before the timer, so touching ground on the frame the time
				// runs out still leads to Run.
				if (controller.controller.collisions.below) {
					controller.Run();
					yield break;
				}
				if (noControllTime <= 0) {
					controller.Fall();
					yield break;
				}
				yield return null;
			}
		}
	}
}
