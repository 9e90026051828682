/*
 * Runs the player as a state machine. Awake caches the sibling components, fills health and hunger
 * to their maximums and creates one object per state. Start then enters IdleState, and each
 * Update, FixedUpdate and LateUpdate forwards to CurrentState. States call back into the movement,
 * damage and hunger helpers and read tuning through the read-only properties. Damage taken during
 * a frame is recorded in WasHurtThisFrame and ThisFrameHitsSource until LateUpdate clears them.
 * Instance points at the player that woke last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenvarex.Entites.Player
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// AproachVelocityX uses Acceleration while speeding up in the current direction and
        /// Deceleration otherwise. Both are changes of velocity per second.
        /// </summary>
        [Serializable]
        public class MovementInfo
        {
            public float MoveSpeed;
            public float Acceleration;
            public float Deceleration;
            public float Drag;
        }

        [Header("References")]
        [SerializeField] private InventoryGUIController inventoryGUIController;

        [Header("Movement")]
        [SerializeField] private MovementInfo onGroundMovementInfo = new MovementInfo { MoveSpeed = 5f, Acceleration = 40f, Deceleration = 60f, Drag = 40f };
        [SerializeField] private MovementInfo inAirMovementInfo = new MovementInfo { MoveSpeed = 5f, Acceleration = 20f, Deceleration = 20f, Drag = 5f };
        [SerializeField] private MovementInfo swingingMovement = new MovementInfo { MoveSpeed = 6f, Acceleration = 5f, Deceleration = 0f };
        /// <summary>
        /// MoveSpeed is 0 here, so the player is always braked. With a fixed step of 0.02 s,
        /// Deceleration 60 removes 1.2 per step, so a run at 5 stops within five steps.
        /// </summary>
        [SerializeField] private MovementInfo forcedStandstillMovement = new MovementInfo { Deceleration = 60f, Drag = 60f };
        [SerializeField] private float standardGravityScale = 1f;
        /// <summary>
        /// All world checks in PlayerState probe with this mask.
        /// </summary>
        [SerializeField] private LayerMask groundLayerMask;

        [Header("Jumping and hanging")]
        [SerializeField] private float jumpPower = 8f;
        [SerializeField] private float swingJumpPower = 4f;
        [SerializeField] private Vector2 ledgeJumpVector = new Vector2(4f, 7f);
        [SerializeField] private float ropeUnfoldTime = 0.2f;
        [SerializeField] private float maximumVelocityToHang = 12f;
        [SerializeField] private float ledgeGrabRecoveryTime = 0.3f;
        [SerializeField] private float ladderClimbingSpeedPercentage = 0.5f;
        [SerializeField] private float matchingAxisXDurationToPullUp = 0.2f;

        [Header("Health and hunger")]
        [SerializeField] private float maxHealth = 100f;
        [SerializeField] private float maxHunger = 100f;
        /// <summary>
        /// ApplyHunger uses these per fixed step: 100 hunger lasts 100 s of calls, then starving at
        /// 5 per second takes full health in 20 s. A 6-unit fall deals (6 - 4) × 10 = 20 damage.
        /// </summary>
        [SerializeField] private float hungerPerSecond = 1f;
        [SerializeField] private float starvingDamagePerSecond = 5f;
        [SerializeField] private float safeFallHeight = 4f;
        [SerializeField] private float fallDamagePerUnit = 10f;

        public static PlayerController Instance { get; private set; }

        public Rigidbody2D RigidBody { get; private set; }
        public BoxCollider2D BoxCollider { get; private set; }
        public PlayerInputController InputController { get; private set; }
        public PlayerInventoryController InventoryController { get; private set; }
        public InventoryGUIController InventoryGUIController => inventoryGUIController;

        public MovementInfo OnGroundMovementInfo => onGroundMovementInfo;
        public MovementInfo InAirMovementInfo => inAirMovementInfo;
        public MovementInfo SwingingMovement => swingingMovement;
        public MovementInfo ForcedStandstillMovement => forcedStandstillMovement;
        public float StandardGravityScale => standardGravityScale;
        public LayerMask GroundLayerMask => groundLayerMask;
        public float JumpPower => jumpPower;
        public float SwingJumpPower => swingJumpPower;
        public Vector2 LedgeJumpVector => ledgeJumpVector;
        public float RopeUnfoldTime => ropeUnfoldTime;
        public float MaximumVelocityToHang => maximumVelocityToHang;
        public float LedgeGrabRecoveryTime => ledgeGrabRecoveryTime;
        public float LadderClimbingSpeedPercentage => ladderClimbingSpeedPercentage;
        public float MatchingAxisXDurationToPullUp => matchingAxisXDurationToPullUp;
        public float MaxHealth => maxHealth;
        public float MaxHunger => maxHunger;

        public float CurrentHealth { get; private set; }
        public float CurrentHunger { get; private set; }
        /// <summary>
        /// Starts at 1 and is changed only by ConditionalFlip, which copies a nonzero horizontal
        /// axis value.
        /// </summary>
        public int FacingDirection { get; private set; } = 1;
        /// <summary>
        /// Both are reset in LateUpdate, after the state's OnLateUpdate, so states can see every
        /// hit of the current frame. Several hits in one frame add several sources, duplicates
        /// included.
        /// </summary>
        public bool WasHurtThisFrame { get; private set; }
        public List<string> ThisFrameHitsSource { get; } = new List<string>();
        public bool IsMidDadventure { get; set; }
        public bool IsAtCamp { get; set; }

        #region States
        public PlayerState CurrentState { get; private set; }
        public PlayerIdleState IdleState { get; private set; }
        public PlayerRunState RunState { get; private set; }
        public PlayerJumpState JumpState { get; private set; }
        public PlayerFallingState FallingState { get; private set; }
        public PlayerLedgeJumpState LedgeJumpState { get; private set; }
        public PlayerGrappleJumpState GrappleJumpState { get; private set; }
        public PlayerHangingIdleState HangingIdleState { get; private set; }
        public PlayerLadderState LadderState { get; private set; }
        public PlayerSwingingState SwingingState { get; private set; }
        public PlayerDeathState DeathState { get; private set; }
        public PlayerSleepingState SleepingState { get; private set; }
        #endregion

        private void Awake()
        {
            Instance = this;

            RigidBody = GetComponent<Rigidbody2D>();
            BoxCollider = GetComponent<BoxCollider2D>();
            InputController = GetComponent<PlayerInputController>();
            InventoryController = GetComponent<PlayerInventoryController>();

            CurrentHealth = maxHealth;
            CurrentHunger = maxHunger;

            IdleState = new PlayerIdleState(this);
            RunState = new PlayerRunState(this);
            JumpState = new PlayerJumpState(this);
            FallingState = new PlayerFallingState(this);
            LedgeJumpState = new PlayerLedgeJumpState(this);
            GrappleJumpState = new PlayerGrappleJumpState(this);
            HangingIdleState = new PlayerHangingIdleState(this);
            LadderState = new PlayerLadderState(this);
            SwingingState = new PlayerSwingingState(this, GetComponent<DistanceJoint2D>(), GetComponent<LineRenderer>());
            DeathState = new PlayerDeathState(this);
            SleepingState = new PlayerSleepingState(this);
        }

        /// <summary>
        /// CurrentState stays null until Start enters IdleState.
        /// </summary>
        private void Start() => ChangeState(IdleState);

        private void Update() => CurrentState.OnUpdate();

        private void FixedUpdate() => CurrentState.OnFixedUpdate();

        /// <summary>
        /// The state's late update runs before the per-frame damage record is cleared, so it still
        /// sees this frame's hits.
        /// </summary>
        private void LateUpdate()
        {
            CurrentState.OnLateUpdate();

            WasHurtThisFrame = false;
            ThisFrameHitsSource.Clear();
        }

        /// <summary>
        /// Sets the state and calls its OnEnter. Changing to the current state runs OnEnter again.
        /// </summary>
        public void ChangeState(PlayerState state)
        {
            CurrentState = state;
            CurrentState.OnEnter();
        }

        #region Movement
        /// <summary>
        /// Speeding up means a larger target magnitude in the same direction, or starting from
        /// zero. On the ground at 0.02 s steps, vx 2 toward 5 uses Acceleration 40 and becomes 2.8.
        /// Toward -5 it uses Deceleration 60: 0.8, then -0.4. After that the signs match, so
        /// Acceleration takes over.
        /// </summary>
        public void AproachVelocityX(float targetVelocityX, MovementInfo movementInfo)
        {
            float velocityX = RigidBody.velocity.x;
            bool speedingUp = Mathf.Abs(targetVelocityX) > Mathf.Abs(velocityX) && targetVelocityX * velocityX >= 0f;

            AproachVelocityX(targetVelocityX, speedingUp ? movementInfo.Acceleration : movementInfo.Deceleration);
        }

        /// <summary>
        /// MoveTowards never overshoots the target. The step is always scaled by fixedDeltaTime,
        /// whichever update calls it.
        /// </summary>
        public void AproachVelocityX(float targetVelocityX, float rate)
        {
            Vector2 velocity = RigidBody.velocity;
            velocity.x = Mathf.MoveTowards(velocity.x, targetVelocityX, rate * Time.fixedDeltaTime);
            RigidBody.velocity = velocity;
        }

        public void ConditionalFlip()
        {
            int axisValue = InputController.AxisXData.AxisValue;

            if (axisValue != 0)
                FacingDirection = axisValue;
        }
        #endregion

        #region Health and hunger
        /// <summary>
        /// Health is clamped at 0 and no state change happens here. The hit is recorded even when
        /// damage is 0.
        /// </summary>
        public void ApplyDamage(float damage, string source)
        {
            CurrentHealth = Mathf.Max(0f, CurrentHealth - damage);
            WasHurtThisFrame = true;
            ThisFrameHitsSource.Add(source);
        }

        public void ApplyFallDamage(float height)
        {
            if (height > safeFallHeight)
                ApplyDamage((height - safeFallHeight) * fallDamagePerUnit, "Fall");
        }

        public void ApplyHeal(float heal) => CurrentHealth = Mathf.Min(maxHealth, CurrentHealth + heal);

        public void AddHunger(float hunger) => CurrentHunger = Mathf.Min(maxHunger, CurrentHunger + hunger);

        /// <summary>
        /// Each call is one fixed step of hunger. When hunger reaches 0, starvation damage applies
        /// in the same call, tagged Hunger.
        /// </summary>
        public void ApplyHunger()
        {
            CurrentHunger = Mathf.Max(0f, CurrentHunger - hungerPerSecond * Time.fixedDeltaTime);

            if (CurrentHunger <= 0f)
                ApplyDamage(starvingDamagePerSecond * Time.fixedDeltaTime, "Hunger");
        }
        #endregion
    }
}
