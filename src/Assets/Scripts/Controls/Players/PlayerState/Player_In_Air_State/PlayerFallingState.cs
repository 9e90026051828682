/*
 * Falling state that remembers the height where the fall began and passes the dropped distance to
 * fall damage on landing or on catching a ledge. A ladder or ledge grab is only tried when all of
 * these hold: the player is not falling too fast, the ledge-grab cooldown has passed, drop is not
 * held, and the axis points toward the facing side.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class PlayerFallingState : PlayerInAirState
{
	private Vector2 fallingStartPosition;

	public PlayerFallingState(PlayerController playerScript) : base(playerScript) { }


	#region State Functions
	public override void OnEnter()
	{
		base.OnEnter();
		if (CheckForTransitions())
			return;

		// The start is recorded only when no transition fired on entry. Starting at y 10 and
		// landing at y 4 gives a fall distance of 6.
		fallingStartPosition = playerController.RigidBody.position;
	}

	public override void OnUpdate()
	{
		if (CheckForTransitions())
			return;

		base.OnUpdate();
	}
	#endregion


	#region Transitions
	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		if (GroundCheck() && playerController.RigidBody.velocity.y < 0.001f)
		{
			playerController.ApplyFallDamage(fallingStartPosition.y - playerController.RigidBody.position.y);
			playerController.ChangeState(playerController.IdleState);
			return true;
		}

		// The axis counts if it is held toward the facing side now, or was released from that side
		// within the buffer. For example, a release at 3.0 checked at 3.4 with a 0.6 buffer still
		// counts.
		if
		(
			playerController.RigidBody.velocity.y > -playerController.MaximumVelocityToHang &&
			Time.time - playerController.HangingIdleState.LedgeDropTime > playerController.LedgeGrabRecoveryTime &&
			!playerController.InputController.LedgeDropInputData.ActiveNow &&
			(
				Time.time - playerController.InputController.AxisXData.GetEndTimeOf(playerController.FacingDirection) < playerController.InputController.MatchingXAxisLedgeHangBuforTime ||
				playerController.InputController.AxisXData.AxisValue == playerController.FacingDirection
			)
		)
		{
			if (LadderMountCheck())
			{
				playerController.ChangeState(playerController.LadderState);
				return true;
			}

			// LedgeCheck writes the grab point straight into the hanging state, which uses it on
			// entry to place the body.
			if (LedgeCheck(out playerController.HangingIdleState.LedgePosition))
			{
				playerController.ApplyFallDamage(fallingStartPosition.y - playerController.RigidBody.position.y);
				playerController.ChangeState(playerController.HangingIdleState);
				return true;
			}
		}

		return false;
	}
	#endregion
}
