using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerRunState : PlayerState
	{
		public PlayerRunState() { }

		protected override IEnumerable Sequence()
		{
			while (true) {
				float targetVelocityX = controller.currentRunDirection * controller.runSpeed;
				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeGrounded);
				controller.velocity.y += controller.gravity * Time.deltaTime;
				controller.controller.Move(controller.velocity * Time.deltaTime, new Vector2(controller.currentRunDirection, 0), false);

				// On the ground the fall speed does not build up.
				if (controller.controller.collisions.below)
					controller.velocity.y = 0;

				// A press buffered within jumpBufferTime, such as one just before landing, jumps.
				bool bufferedRecently = Time.time - controller.externalInputBufferedAt < controller.jumpBufferTime;
				bool jump = controller.input.Action.WasPressed || controller.externalInput && !controller.previousExternalInput;

				if (bufferedRecently || jump) {
					controller.externalInputBufferedAt = 0;
					controller.velocity.y = controller.jumpVelocity;
					controller.Jump(controller.velocity);
					yield break;
				}

				// Running off an edge falls, and the fall allows a grace jump for a short time.
				if (!controller.controller.collisions.below) {
					controller.Fall();
					yield break;
				}

				yield return null;
			}
		}
	}
}
