/*
 * Grapple swing state that ties the player to a hook point's rigidbody with a distance joint at
 * the hook's range. A line renderer draws the rope growing from the player to the hook over
 * RopeUnfoldTime. Horizontal input steers the swing. Death, a jump press or touching ground ends
 * it, and each exit disables the joint and the rope.
 */
using Zenvarex.Entites.Player;
using UnityEngine;

public class PlayerSwingingState : PlayerState
{
	/// <summary>
	/// Set by the airborne grapple check before this state is entered.
	/// </summary>
	public HookPointController HookPoint;
	private readonly DistanceJoint2D grappleHookJoint;
	private readonly LineRenderer grappleRopeRenderer;

	private float enterTime;

	public PlayerSwingingState(PlayerController playerController, DistanceJoint2D grappleHookJoint, LineRenderer grappleRopeRenderer) : base(playerController)
	{
		this.grappleHookJoint = grappleHookJoint;
		this.grappleRopeRenderer = grappleRopeRenderer;
	}

	public override void OnEnter()
	{
		if (CheckForTransitions())
			return;

		enterTime = Time.time;

		// On entry the elapsed time is zero, so the far end starts at the player's position.
		grappleRopeRenderer.SetPosition(0, playerController.RigidBody.position);
		if (Time.time > enterTime + playerController.RopeUnfoldTime)
			grappleRopeRenderer.SetPosition(1, HookPoint.RigidBody.position);
		else
			grappleRopeRenderer.SetPosition(1, Vector2.Lerp(playerController.RigidBody.position, HookPoint.RigidBody.position, (Time.time - enterTime) / playerController.RopeUnfoldTime));

		grappleRopeRenderer.enabled = true;

		grappleHookJoint.connectedBody = HookPoint.RigidBody;
		grappleHookJoint.distance = HookPoint.GrappleRange;
		grappleHookJoint.enabled = true;
	}

	public override void OnFixedUpdate()
	{
		playerController.AproachVelocityX(playerController.InputController.AxisXData.AxisValue * playerController.SwingingMovement.MoveSpeed, playerController.SwingingMovement);
		playerController.ApplyHunger();
	}

	public override void OnLateUpdate()
	{
		base.OnLateUpdate();

		grappleRopeRenderer.SetPosition(0, playerController.RigidBody.position);
		// After 0.25 s with a 0.5 s unfold time, the rope end is halfway to the hook.
		if (Time.time > enterTime + playerController.RopeUnfoldTime)
			grappleRopeRenderer.SetPosition(1, HookPoint.RigidBody.position);
		else
			grappleRopeRenderer.SetPosition(1, Vector2.Lerp(playerController.RigidBody.position, HookPoint.RigidBody.position, (Time.time - enterTime) / playerController.RopeUnfoldTime));
	}

	public override void OnUpdate()
	{
		CheckForTransitions();
	}


	protected override bool CheckForTransitions()
	{
		if (base.CheckForTransitions())
			return true;

		if (playerController.CurrentHealth <= 0)
		{
			playerController.ChangeState(playerController.DeathState);
			grappleHookJoint.enabled = false;
			grappleRopeRenderer.enabled = false;
			return true;
		}

		// A zero buffer accepts only a press in the current frame. The press that started the
		// swing was already consumed.
		if (playerController.InputController.JumpInputData.ActivatedInBuffor(0f, true))
		{
			playerController.ChangeState(playerController.GrappleJumpState);
			grappleHookJoint.enabled = false;
			grappleRopeRenderer.enabled = false;
			return true;
		}

		if (GroundCheck())
		{
			playerController.ChangeState(playerController.IdleState);
			grappleHookJoint.enabled = false;
			grappleRopeRenderer.enabled = false;
			return true;
		}

		return false;
	}
}
