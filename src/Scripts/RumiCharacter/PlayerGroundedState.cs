/*
 * Shared base for ground states: it drains hunger each physics step and calls ConditionalFlip each
 * frame. It checks death, loss of ground, a buffered jump and ladder mounting in that order, so
 * earlier checks win.
 */
using UnityEngine;
using Zenvarex.Entites.Player;

public abstract class PlayerGroundedState : PlayerState
{
	public PlayerGroundedState(PlayerController playerScript) : base(playerScript)
	{

	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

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

		if (!GroundCheck())
		{
			playerController.ChangeState(playerController.FallingState);
			return true;
		}

		// The jump press is consumed here so it cannot fire again in the jump state.
		if (playerController.InputController.JumpInputData.ActivatedInBuffor(playerController.InputController.JumpInputBuforTime, true))
		{
			playerController.ChangeState(playerController.JumpState);
			return true;
		}

		if (LadderMountCheck())
		{
			playerController.ChangeState(playerController.LadderState);
			return true;
		}

		return false;
	}
}
