/*
 * Base for airborne states: horizontal velocity approaches the input direction times the air move
 * speed, and hunger drains. Death and a grapple are checked before each derived state's own
 * transitions.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public abstract class PlayerInAirState : PlayerState
{
	public PlayerInAirState(PlayerController playerScript) : base(playerScript)
	{

	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		playerController.AproachVelocityX(playerController.InputController.AxisXData.AxisValue * playerController.InAirMovementInfo.MoveSpeed, playerController.InAirMovementInfo);
		playerController.ApplyHunger();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		playerController.ConditionalFlip();
	}

	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		if (playerController.CurrentHealth <= 0)
		{
			playerController.ChangeState(playerController.DeathState);
			return true;
		}

		// HookPointCheck runs first and writes the swing state's hook point. The jump press is
		// only consumed when a hook point was found.
		if
		(
			HookPointCheck(out playerController.SwingingState.HookPoint) && playerController.InputController.JumpInputData.ActivatedInBuffor(playerController.InputController.GrappleBuforTime, true)
		)
		{
			playerController.ChangeState(playerController.SwingingState);
			return true;
		}

		return false;
	}
}
