/*
 * Base of the player's states. PlayerController calls the four hooks, which do nothing unless
 * overridden, and CheckForTransitions returns false by default. The world checks probe colliders
 * on GroundLayerMask from the player's box bounds. Most of them probe toward FacingDirection, so
 * turning changes what they see.
 */
using Rumi.Environment.Tilemap;
using UnityEngine;
using UnityEngine.Tilemaps;
using Zenvarex.Entites.Player;

public abstract class PlayerState
{
	protected const float CheckDistance = 0.05f;
	private const float LedgeReach = 0.5f;

	protected readonly PlayerController playerController;

	protected PlayerState(PlayerController playerController) => this.playerController = playerController;


	#region State Functions
	public virtual void OnEnter() { }

	public virtual void OnUpdate() { }

	public virtual void OnFixedUpdate() { }

	public virtual void OnLateUpdate() { }
	#endregion


	#region Transitions
	protected virtual bool CheckForTransitions() => false;
	#endregion


	#region World Checks
	protected bool GroundCheck()
	{
		Bounds bounds = playerController.BoxCollider.bounds;

		// A box 0.05 tall just under the feet, at 90% of the width (0.72 for a 0.8-wide player),
		// so colliders that only touch the sides don't count.
		return Physics2D.OverlapBox(new Vector2(bounds.center.x, bounds.min.y - CheckDistance / 2f), new Vector2(bounds.size.x * 0.9f, CheckDistance), 0f, playerController.GroundLayerMask) != null;
	}

	/// <summary>
	/// Needs a wall at head height but none 0.5 higher, then a downward ray just past the wall face
	/// to find its top. For the level's wall, a left-facing player centred at x -13.6 with its head
	/// at 4.8 hits x -14. The ray at 5.3 misses, and the ray from (-14.05, 5.3) finds y 5, so the
	/// ledge is (-14, 5).
	/// </summary>
	protected bool LedgeCheck(out Vector2 ledgePosition)
	{
		ledgePosition = Vector2.zero;

		Bounds bounds = playerController.BoxCollider.bounds;
		Vector2 top = new Vector2(bounds.center.x, bounds.max.y);
		Vector2 direction = Vector2.right * playerController.FacingDirection;
		float distance = bounds.extents.x + CheckDistance;

		RaycastHit2D wall = Physics2D.Raycast(top, direction, distance, playerController.GroundLayerMask);
		if (!wall || Physics2D.Raycast(top + Vector2.up * LedgeReach, direction, distance, playerController.GroundLayerMask))
			return false;

		RaycastHit2D corner = Physics2D.Raycast(new Vector2(wall.point.x + playerController.FacingDirection * CheckDistance, top.y + LedgeReach), Vector2.down, LedgeReach, playerController.GroundLayerMask);
		if (!corner)
			return false;

		ledgePosition = new Vector2(wall.point.x, corner.point.y);
		return true;
	}

	/// <summary>
	/// Mounting needs a ladder cell at head height. A top end is no ladder at head height, and a
	/// bottom end is none at the feet.
	/// </summary>
	protected bool LadderMountCheck() => GetLadderAhead(playerController.BoxCollider.bounds.max.y) != null;

	protected bool LadderTopEndCheck() => GetLadderAhead(playerController.BoxCollider.bounds.max.y) == null;

	protected bool LadderBottomEndCheck() => GetLadderAhead(playerController.BoxCollider.bounds.min.y) == null;

	protected bool LadderDismountCheck()
	{
		Bounds bounds = playerController.BoxCollider.bounds;
		// The spot one box-width ahead and one box-height up must be free of ground colliders for
		// a dismount.
		Vector2 pulledUpCenter = (Vector2)bounds.center + new Vector2(bounds.size.x * playerController.FacingDirection, bounds.size.y);

		return Physics2D.OverlapBox(pulledUpCenter, bounds.size, 0f, playerController.GroundLayerMask) == null;
	}

	protected bool HookPointCheck(out HookPointController hookPoint)
	{
		hookPoint = null;

		// Any point in range may be chosen: the last one found in range wins, not the nearest.
		foreach (HookPointController candidate in Object.FindObjectsOfType<HookPointController>())
		{
			if (Vector2.Distance(candidate.RigidBody.position, playerController.RigidBody.position) <= candidate.GrappleRange)
				hookPoint = candidate;
		}

		return hookPoint != null;
	}

	// Finds the ladder the way PlayerLadderState.GetLadder does, at the given height of the hitbox
	private ClimbableBlock GetLadderAhead(float height)
	{
		Bounds bounds = playerController.BoxCollider.bounds;
		RaycastHit2D raycast = Physics2D.Raycast(new Vector2(bounds.center.x, height), Vector2.right * playerController.FacingDirection, bounds.extents.x + CheckDistance, playerController.GroundLayerMask);
		if (!raycast)
			return null;

		// Searches the tilemaps on the hit collider's object and its children, using the cell at
		// the hit point.
		foreach (Tilemap tilemap in raycast.collider.gameObject.GetComponentsInChildren<Tilemap>())
		{
			ClimbableBlock ladder = tilemap.GetTile<ClimbableBlock>(tilemap.WorldToCell(raycast.point));
			if (ladder != null)
				return ladder;
		}

		return null;
	}
	#endregion
}
