/*
 * Ledge-hang state that snaps the body under the ledge point and freezes it. A buffered jump
 * launches a ledge jump and the drop button lets go. Both exits record LedgeDropTime, which the
 * falling state uses to delay the next grab.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class PlayerHangingIdleState : PlayerHangingState
{
	public Vector2 LedgePosition;
	public float LedgeDropTime = Mathf.NegativeInfinity;

	protected float enterTime;



	public PlayerHangingIdleState(PlayerController playerScript) : base(playerScript) { }


	#region State Functions
	public override void OnEnter()
	{
		base.OnEnter();
		if (CheckForTransitions())
			return;

		// Offsets the center by the collider's half size back from the ledge and down. Ledge
		// (5,3), extents (0.5,1) and facing 1 give (4.5,2), which puts the top corner on the
		// ledge.
		playerController.RigidBody.position = playerController.HangingIdleState.LedgePosition - (Vector2)playerController.BoxCollider.bounds.extents * new Vector2(playerController.FacingDirection, 1);
		playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeAll;
		enterTime = Time.time;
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

		// Jump
		if (playerController.InputController.JumpInputData.ActivatedInBuffor(playerController.InputController.JumpInputBuforTime, true))
		{
			playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
			playerController.HangingIdleState.LedgeDropTime = Time.time;
			playerController.ChangeState(playerController.LedgeJumpState);
			return true;
		}

		// Drop
		if (playerController.InputController.LedgeDropInputData.ActiveNow)
		{
			// Constraints are loosened before leaving because FreezeAll would keep the body stuck.
			// Idle then moves to falling if no ground is found.
			playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
			playerController.HangingIdleState.LedgeDropTime = Time.time;
			playerController.ChangeState(playerController.IdleState);
			return true;
		}

		return false;
	}
	#endregion
}
