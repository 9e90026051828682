/*
 * Turns Input System callbacks into polled state for the player states. The horizontal axis is
 * reduced to -1, 0 or 1, with timestamps of when each value started and ended. Buttons record
 * their press and release times plus per-frame flags. States read these through the properties and
 * ask for buffered presses, optionally consuming them. LateUpdate clears the per-frame flags after
 * the frame's Update calls have read them.
 */
using UnityEngine;

public class PlayerInputController : MonoBehaviour
{
	/// <summary>
	/// Window after the axis leaves the facing direction during which a ledge grab still counts;
	/// the falling state reads it.
	/// </summary>
	[SerializeField]
	private float matchingXAxisLedgeHangBuforTime = 0.6f;
	[SerializeField]
	private float jumpInputBuforTime = 0.1f;
	[SerializeField]
	private float grappleBuforTime = 0.1f;
	[SerializeField]
	private float xAxisDeadzone = 0.2f;
	/// <summary>
	/// Timestamps start at negative infinity, so every time-since or buffer test fails until the
	/// first real input.
	/// </summary>
	private AxisInputInfo axisXData = new AxisInputInfo(float.NegativeInfinity);
	private ButtonInputInfo jumpInputData = new ButtonInputInfo(float.NegativeInfinity);
	private ButtonInputInfo ledgeDropInputData = new ButtonInputInfo(float.NegativeInfinity);
	private ButtonInputInfo interactionInputData = new ButtonInputInfo(float.NegativeInfinity);
	private ButtonInputInfo ladderLoweringInputData = new ButtonInputInfo(float.NegativeInfinity);


	public float MatchingXAxisLedgeHangBuforTime => matchingXAxisLedgeHangBuforTime;
	public float JumpInputBuforTime => jumpInputBuforTime;
	public float GrappleBuforTime => grappleBuforTime;
	public AxisInputInfo AxisXData => axisXData;
	public ButtonInputInfo JumpInputData => jumpInputData;
	public ButtonInputInfo LedgeDropInputData => ledgeDropInputData;
	public ButtonInputInfo InteractionInputData => interactionInputData;
	public ButtonInputInfo LadderLoweringInputData => ladderLoweringInputData;

	public void SetHorizontalInput(UnityEngine.InputSystem.InputAction.CallbackContext context)
	{
		float inputAxis = context.ReadValue<float>();

		// Values under the dead zone become 0 and others become their sign. With a 0.2 dead zone,
		// 0.15 gives 0 and -0.7 gives -1.
		int axisValue = 0;
		if (Mathf.Abs(inputAxis) >= xAxisDeadzone)
			axisValue = Mathf.RoundToInt(Mathf.Sign(inputAxis));


		// Repeated callbacks with the same value are ignored, so the timestamps mark only real
		// changes.
		if (axisValue == axisXData.AxisValue)
			return;


		// Entering a value starts its timer and ends the other two at the same moment.
		if (axisValue == 1)
		{
			axisXData.PositiveAxisStartTime = Time.time;
			axisXData.NeutralAxisEndTime = Time.time;
			axisXData.NegativeAxisEndTime = Time.time;
		}
		else if (axisValue == 0)
		{
			axisXData.PositiveAxisEndTime = Time.time;
			axisXData.NeutralAxisStartTime = Time.time;
			axisXData.NegativeAxisEndTime = Time.time;
		}
		else if (axisValue == -1)
		{
			axisXData.PositiveAxisEndTime = Time.time;
			axisXData.NeutralAxisEndTime = Time.time;
			axisXData.NegativeAxisStartTime = Time.time;
		}
		else
		{
			throw new System.Exception("Axis x can't have value other than 0, 1, and -1");
		}

		axisXData.AxisValue = axisValue;
	}
	public void SetDroppingLedgeInput(UnityEngine.InputSystem.InputAction.CallbackContext context)
	{
		if (context.started)
			ledgeDropInputData.OnStarted();
		else if (context.canceled)
			ledgeDropInputData.OnCanceled();

	}
	public void SetJumpInput(UnityEngine.InputSystem.InputAction.CallbackContext context)
	{
		if (context.started)
			jumpInputData.OnStarted();
		else if (context.canceled)
			jumpInputData.OnCanceled();
	}
	public void SetInteractionInput(UnityEngine.InputSystem.InputAction.CallbackContext context)
	{
		if (context.started)
			interactionInputData.OnStarted();
		else if (context.canceled)
			interactionInputData.OnCanceled();
	}

	public void SetLadderLoweringInput(UnityEngine.InputSystem.InputAction.CallbackContext context)
	{
		if (context.started)
			ladderLoweringInputData.OnStarted();
		else if (context.canceled)
			ladderLoweringInputData.OnCanceled();
	}

	private void LateUpdate()
	{
		jumpInputData.OnLateUpdate();
		ledgeDropInputData.OnLateUpdate();
		interactionInputData.OnLateUpdate();
	}

	/// <summary>
	/// Holds the current axis value and, for each of the three values, when it was last entered and
	/// last left.
	/// </summary>
	public class AxisInputInfo
	{
		public int AxisValue;
		public float NegativeAxisEndTime;
		public float NeutralAxisEndTime;
		public float PositiveAxisEndTime;
		public float NegativeAxisStartTime;
		public float NeutralAxisStartTime;
		public float PositiveAxisStartTime;
		public AxisInputInfo(float defaultTime)
		{
			NegativeAxisEndTime = defaultTime;
			NeutralAxisEndTime = defaultTime;
			PositiveAxisEndTime = defaultTime;
			NegativeAxisStartTime = defaultTime;
			NeutralAxisStartTime = defaultTime;
			PositiveAxisStartTime = defaultTime;
		}

		public float GetStartTimeOf(int axisValue)
		{
			if (axisValue == 1)
				return PositiveAxisStartTime;
			else if (axisValue == 0)
				return NeutralAxisStartTime;
			else if (axisValue == -1)
				return NegativeAxisStartTime;
			else
				throw new System.Exception("Axis cannot have value other than 1, 0 and -1");
		}

		/// <summary>
		/// Used to ask how long ago the player stopped holding a direction. It throws for any value
		/// other than -1, 0 and 1.
		/// </summary>
		public float GetEndTimeOf(int axisValue)
		{
			if (axisValue == 1)
				return PositiveAxisEndTime;
			else if (axisValue == 0)
				return NeutralAxisEndTime;
			else if (axisValue == -1)
				return NegativeAxisEndTime;
			else
				throw new System.Exception("Axis cannot have value other than 1, 0 and -1");
		}
	}

	/// <summary>
	/// Tracks one button: whether it is held, when it was last pressed and released, and whether
	/// either happened in the current frame.
	/// </summary>
	public class ButtonInputInfo
	{
		private bool pressedThisFrame = false;
		private bool canceledThisFrame = false;
		public float activationTime;
		private float cancelationTime;

		public bool ActiveNow { get; private set; }

		public ButtonInputInfo(float defaultTime)
		{
			activationTime = defaultTime;
			cancelationTime = defaultTime;
		}

		public bool CancelledInBuffor(float bufforTime, bool expireAfter)
		{
			bool countsInBuffor = Time.time <= cancelationTime + bufforTime || canceledThisFrame;
			// Consuming resets the time to negative infinity so the same release cannot trigger
			// twice.
			if (expireAfter && countsInBuffor)
			{
				canceledThisFrame = false;
				cancelationTime = float.NegativeInfinity;
			}

			return countsInBuffor;
		}

		/// <summary>
		/// Returns true if the press happened this frame or within bufforTime of now; a press at
		/// 5.00 with a 0.1 buffer counts until 5.10. With expireAfter the press is consumed, so a
		/// second query returns false.
		/// </summary>
		public bool ActivatedInBuffor(float bufforTime, bool expireAfter)
		{
			bool countsInBuffor = Time.time <= activationTime + bufforTime || pressedThisFrame;
			if (expireAfter && countsInBuffor)
			{
				pressedThisFrame = false;
				activationTime = float.NegativeInfinity;
			}

			return countsInBuffor;
		}

		public void OnStarted()
		{
			pressedThisFrame = true;
			activationTime = Time.time;
			ActiveNow = true;
		}

		public void OnCanceled()
		{
			canceledThisFrame = true;
			cancelationTime = Time.time;
			ActiveNow = false;
		}

		public void OnLateUpdate()
		{
			pressedThisFrame = false;
			canceledThisFrame = false;
		}
	}
}
