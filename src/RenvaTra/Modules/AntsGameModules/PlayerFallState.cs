/*
 * Steers the airborne fall each frame. It eases horizontal speed toward fallSpeedX in the run
 * direction and adds gravity and wind-zone lift. It then moves and checks exits in a fixed order:
 * wall slide, landing, grace jump, glide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerFallState : PlayerState
	{
		/// <summary>
		/// Blend weight for the wind lift; it grows while inside a wind zone and resets to zero on
		/// the first frame outside.
		/// </summary>
		float windZoneProgress;

		public PlayerFallState() { }

		protected override IEnumerable Sequence()
		{
			while (true) {
				bool collisionRunDirection = controller.currentRunDirection < 0
					? controller.controller.collisions.left
					: controller.controller.collisions.right;

				float targetVelocityX = controller.currentRunDirection * controller.fallSpeedX;
				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeAirborne);
				controller.velocity.y += controller.gravity * Time.deltaTime;

				if (controller.inWindZone) {
					windZoneProgress += controller.windZoneStrenght * Time.deltaTime;
					// Only slows a fall faster than the wind target: with velocity.y -10, target
					// -2 and progress 0.5, Lerp gives -6; Lerp clamps progress at 1.
					if (controller.velocity.y < controller.windZoneFallSpeedY)
						controller.velocity.y = Mathf.Lerp(controller.velocity.y, controller.windZoneFallSpeedY, windZoneProgress);
				}
				else {
					windZoneProgress = 0f;
				}

				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(controller.velocity.x, 0), false);

				if (controller.wallSliding && collisionRunDirection && !controller.controller.collisions.below) {
					controller.WallSlide();
					yield break;
				}

				if (controller.controller.collisions.below) {
					controller.Run();
					yield break;
				}

				if (controller.graceJumpAllowed) {
					bool bufferedRecently = Time.time - controller.externalInputBufferedAt < controller.jumpBufferTime;
					bool jump = controller.input.Action.WasPressed || controller.externalInput && !controller.previousExternalInput;

					if (bufferedRecently || jump) {
						// Resetting the timestamp to 0 consumes the buffered press, as Time.time
						// minus 0 is then normally past the window.
						controller.externalInputBufferedAt = 0;
						controller.velocity.y = controller.jumpVelocity;
						controller.Jump(controller.velocity);
						yield break;
					}
				}

				if (controller.glidingEnabled) {
					if (controller.input.Action.IsPressed || controller.externalInput) {
						controller.Glide();
						yield break;
					}
				}

				yield return null;
			}
		}
	}
}
