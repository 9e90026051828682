/*
 * Ladder climbing state that finds the climbed tile by a raycast toward the facing side and uses
 * its speed limits while gravity is off and X is frozen. Holding toward the ladder climbs, and
 * holding away or the lowering button descends. The exits are a jump off, a pull-up at the top
 * after holding toward the ladder long enough, and stepping away onto ground.
 */
using Zenvarex.Entites.Player;
using Rumi.Environment.Tilemap;
using UnityEngine;
using UnityEngine.Tilemaps;

public class PlayerLadderState : PlayerHangingState
{
	/// <summary>
	/// Last ClimbableBlock found; it keeps its previous value when a raycast finds none.
	/// </summary>
	private ClimbableBlock lastLadder;
	/// <summary>
	/// Time the top was first reached; positive infinity means the player is not at the top.
	/// </summary>
	private float achievedLadderEndTime = float.PositiveInfinity;
	public PlayerLadderState(PlayerController playerController) : base(playerController) { }

	private void GetLadder()
	{
		Bounds hitboxBounds = playerController.BoxCollider.bounds;
		// The ray starts at the top middle of the hitbox and reaches half the width plus
		// CheckDistance, so it only touches tiles right in front of the player.
		RaycastHit2D raycast = Physics2D.Raycast(hitboxBounds.center + new Vector3(0f, hitboxBounds.extents.y), Vector2.right * playerController.FacingDirection, hitboxBounds.extents.x + CheckDistance, playerController.GroundLayerMask);
		if (!raycast)
			return;

		Tilemap[] tilemaps = raycast.collider.gameObject.GetComponentsInChildren<Tilemap>();
		if (tilemaps == null)
			return;

		foreach (Tilemap tilemap in tilemaps)
		{
			ClimbableBlock tryLadder = tilemap.GetTile<ClimbableBlock>(tilemap.WorldToCell(raycast.point));
			if (tryLadder != null)
			{
				lastLadder = tryLadder;
				return;
			}
		}
	}

	#region State Functions
	public override void OnEnter()
	{
		// Only the shared death check runs on entry, so jump and pull-up are not tested here.
		if (base.CheckForTransitions())
			return;

		GetLadder();

		achievedLadderEndTime = float.PositiveInfinity;
		playerController.RigidBody.velocity = new Vector2(playerController.RigidBody.velocity.x, 0f);
		playerController.RigidBody.gravityScale = 0f;
		playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;

	}

	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();

		Vector2 velocity = playerController.RigidBody.velocity;

		// Speed blends between the tile's min and max by LadderClimbingSpeedPercentage and is
		// negated when lowering; min 1, max 3 and 0.5 give 2. At either end the body stops.
		if (playerController.InputController.LadderLoweringInputData.ActiveNow || playerController.InputController.AxisXData.AxisValue == -playerController.FacingDirection)
		{
			if (LadderBottomEndCheck())
				velocity.y = 0f;
			else
				velocity.y = -((lastLadder.MaxLoweringSpeed - lastLadder.MinLoweringSpeed) * playerController.LadderClimbingSpeedPercentage + lastLadder.MinLoweringSpeed);
		}
		else if (playerController.InputController.AxisXData.AxisValue == playerController.FacingDirection)
		{
			if (LadderTopEndCheck())
				velocity.y = 0f;
			else
				velocity.y = (lastLadder.MaxClimbingSpeed - lastLadder.MinClimbingSpeed) * playerController.LadderClimbingSpeedPercentage + lastLadder.MinClimbingSpeed;
		}
		else
		{
			velocity.y = 0;
		}

		playerController.RigidBody.velocity = velocity;
	}

	public override void OnUpdate()
	{
		if (CheckForTransitions())
			return;

		base.OnUpdate();

		// Refreshed each frame so the speeds follow the tile currently in front.
		GetLadder();
	}
	#endregion

	#region Transitions
	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		PlayerInputController.AxisInputInfo axis = playerController.InputController.AxisXData;

		// Jump
		if (playerController.InputController.JumpInputData.ActivatedInBuffor(playerController.InputController.JumpInputBuforTime, true))
		{
			playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
			playerController.RigidBody.gravityScale = playerController.StandardGravityScale;
			playerController.HangingIdleState.LedgeDropTime = Time.time;
			playerController.ChangeState(playerController.LedgeJumpState);
			return true;
		}

		// Pull up
		if (LadderTopEndCheck())
		{
			// Stamped once on reaching the top and cleared on leaving it, so the wait counts from
			// arrival.
			if (achievedLadderEndTime == float.PositiveInfinity)
				achievedLadderEndTime = Time.time;

			if
			(
				axis.AxisValue == playerController.FacingDirection &&
				Time.time > achievedLadderEndTime + playerController.MatchingAxisXDurationToPullUp &&
				Time.time > axis.GetStartTimeOf(playerController.FacingDirection) + playerController.MatchingAxisXDurationToPullUp &&
				LadderDismountCheck()
			)
			{
				Vector2 position = playerController.RigidBody.position;
				Bounds bounds = playerController.BoxCollider.bounds;
				// Moves the body one collider size forward and up onto the ledge. Size (1,2)
				// facing -1 gives an offset of (-1,2).
				playerController.RigidBody.position = position + new Vector2(bounds.size.x * playerController.FacingDirection, bounds.size.y);
				playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
				playerController.RigidBody.gravityScale = playerController.StandardGravityScale;

				playerController.ChangeState(playerController.IdleState);
			}
		}
		else
		{
			achievedLadderEndTime = float.PositiveInfinity;
		}

		// If press opposite and touch the ground
		if (axis.AxisValue == playerController.FacingDirection * -1 && GroundCheck())
		{
			playerController.RigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
			playerController.RigidBody.gravityScale = playerController.StandardGravityScale;
			playerController.ConditionalFlip();
			playerController.ChangeState(playerController.IdleState);
		}
		return false;
	}
	#endregion
}
