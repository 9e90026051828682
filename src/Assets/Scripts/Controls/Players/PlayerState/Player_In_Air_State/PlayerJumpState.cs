/*
 * Normal jump. On entry vertical velocity is set to JumpPower while horizontal speed is kept, and
 * the state hands over to falling as soon as vertical velocity turns negative, or to idle on
 * landing.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class PlayerJumpState : PlayerInAirState
{
	public PlayerJumpState(PlayerController playerScript) : base(playerScript) { }



	#region State Functions
	public override void OnEnter()
	{
		base.OnEnter();

		playerController.RigidBody.velocity = new Vector2(playerController.RigidBody.velocity.x, playerController.JumpPower);
		CheckForTransitions();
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

		// The small positive threshold keeps the takeoff frame, where y velocity is still upward,
		// from counting as a landing.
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
