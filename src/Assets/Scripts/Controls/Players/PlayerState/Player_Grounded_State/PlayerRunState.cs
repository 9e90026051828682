/*
 * Ground movement state that pushes horizontal velocity toward the held direction at ground speed
 * and returns to idle once the axis reads zero.
 */
using Zenvarex.Entites.Player;

public class PlayerRunState : PlayerGroundedState
{
	public PlayerRunState(PlayerController playerScript) : base(playerScript) { }

	public override void OnEnter()
	{
		base.OnEnter();
		CheckForTransitions();
	}

	public override void OnUpdate()
	{
		if (CheckForTransitions())
			return;

		base.OnUpdate();
	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		// The target speed is axis times MoveSpeed, so -1 * 5 gives -5. The approach rate comes
		// from the same ground movement settings.
		playerController.AproachVelocityX
			(
				playerController.InputController.AxisXData.AxisValue * playerController.OnGroundMovementInfo.MoveSpeed,
				playerController.OnGroundMovementInfo
			);
	}


	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;


		if (playerController.InputController.AxisXData.AxisValue == 0)
		{
			playerController.ChangeState(playerController.IdleState);
			return true;
		}

		return false;
	}
}
