/*
 * Holds the player still on the ground: it eases horizontal speed to zero with grounded smoothing
 * and waits for a jump, either a fresh press or one buffered within jumpBufferTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
	public class PlayerIdleState : PlayerState
	{
		public PlayerIdleState() { }

		protected override IEnumerable Sequence()
		{
			while (true) {
				float targetVelocityX = 0;
				controller.velocity.x = Mathf.SmoothDamp(controller.velocity.x, targetVelocityX,
					ref controller.velocitySmoothingX, controller.accelerationTimeGrounded);

				controller.velocity.y += controller.gravity * Time.deltaTime;
				controller.controller.Move(Vector3.zero, Vector2.zero, false);

				// Buffered example: stamped at 10.00 with jumpBufferTime 0.1, a check at 10.05
				// gives 0.05 < 0.1 and jumps.
				bool bufferedRecently = Time.time - controller.externalInputBufferedAt < controller.jumpBufferTime;
				bool jump = controller.input.Action.WasPressed || controller.externalInput && !controller.previousExternalInput;

				if (bufferedRecently || jump) {
					controller.externalInputBufferedAt = 0;
					controller.velocity.y = controller.jumpVelocity;
					controller.Jump(controller.velocity);
					yield break;
				}
				else {
					yield return null;
				}
			}
		}
	}
}
