/*
 * Base for hanging states: it drains hunger during physics and switches to the death state when
 * health runs out.
 */
using UnityEngine;
using Zenvarex.Entites.Player;

public abstract class PlayerHangingState : PlayerState
{
	protected PlayerHangingState(PlayerController playerScript) : base(playerScript) { }

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		playerController.ApplyHunger();
	}

	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		if (playerController.CurrentHealth <= 0)
		{
			playerController.ChangeState(playerController.DeathState);
			// Rotation-only constraints and standard gravity are restored, since ledge hangs
			// freeze the body and ladders zero the gravity.
			playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
			playerController.RigidBody.gravityScale = playerController.StandardGravityScale;
			return true;
		}

		return false;
	}
}
