/*
 * Standing state that slows horizontal velocity to zero using the ground drag settings and
 * switches to running when any horizontal input is held.
 */
using UnityEngine;
using Zenvarex.Entites.Player;

public class PlayerIdleState : PlayerGroundedState
{
	public PlayerIdleState(PlayerController playerScript) : base(playerScript) { }

	public override void OnEnter()
	{
		base.OnEnter();
		CheckForTransitions();
	}

	public override void OnUpdate()
	{
		// Transitions run before the base update, so no flip happens in a frame where the state is
		// left.
		if (CheckForTransitions())
			return;

		base.OnUpdate();
	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		playerController.AproachVelocityX(0f, playerController.OnGroundMovementInfo.Drag);
	}


	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		if (playerController.InputController.AxisXData.AxisValue != 0)
		{
			playerController.ChangeState(playerController.RunState);
			return true;
		}

		return false;
	}
}
