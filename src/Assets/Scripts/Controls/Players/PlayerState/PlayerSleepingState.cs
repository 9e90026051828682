/*
 * Holds the player still while sleeping. Each fixed step brakes horizontal velocity toward zero
 * with ForcedStandstillMovement, and FinishSleeping returns the player to IdleState.
 */
using Zenvarex.Entites.Player;

public class PlayerSleepingState : PlayerState
{
	public PlayerSleepingState(PlayerController playerScript) : base(playerScript) { }

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		playerController.AproachVelocityX(0f, playerController.ForcedStandstillMovement);
	}

	public void FinishSleeping() => playerController.ChangeState(playerController.IdleState);
}
