/*
 * Jump away from a ledge or ladder. Entry sets velocity to LedgeJumpVector mirrored away from the
 * facing side, then the state lands to idle or turns into falling once moving down.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class PlayerLedgeJumpState : PlayerInAirState
{
	public PlayerLedgeJumpState(PlayerController playerScript) : base(playerScript) { }



	#region State Functions
	public override void OnEnter()
	{
		base.OnEnter();

		// This is a component-wise product, so vector (4,6) with facing 1 gives (-4,6).
		playerController.RigidBody.velocity = playerController.LedgeJumpVector * new Vector2(-playerController.FacingDirection, 1f);
		CheckForTransitions();
	}

	public override void OnUpdate()
	{
		if(CheckForTransitions())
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
			playerController.ChangeState(playerController.IdleState);
			return true;
		}

		if (playerController.RigidBody.velocity.y < 0)
		{
			playerController.ChangeState(playerController.FallingState);
			return true;
		}

		return false;
	}
	#endregion
}
