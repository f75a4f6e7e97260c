using RenvaTra.ChainReactions;
using RenvaTra.Modules.AntsSessionModules;
using UnityEngine;
using UnityEngine.Events;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// The player: the movement settings and values that the player states read and write, and the
    /// state whose sequence runs, one at a time, in a chain reaction. Each call below ends the
    /// current state and starts its own. Shows the ant's visual, turned with the run direction.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public float gravity = -31.25f;
        public float jumpVelocity = 12.5f;
        public float runSpeed = 6;
        public float accelerationTimeAirborne = 0.2f;
        public float accelerationTimeGrounded = 0.1f;
        public float fallSpeedX = 6;
        public float glideSpeedX = 6;
        public float maxJumpGlideDescent = -2;
        public float wallSlideSpeedMax = 3;
        public Vector2 damageJumpVelocity = new Vector2(-5, 10);
        public float noControllAfterDamageTime = 0.5f;
        public Vector2 wallLeap = new Vector2(6, 12);
        public bool wallSliding = true;
        public float jumpBufferTime = 0.1f;
        public float wallJumpBufferTime = 0.2f;
        public float graceJumpTime = 0.1f;
        public float windZoneStrenght = 2;
        public float windZoneFallSpeedY = -1.5f;
        public float windZoneGlideSpeedY = -0.5f;
        public UnityEvent onDeath = new UnityEvent();

        public Vector2 velocity;
        public float velocitySmoothingX;
        public bool externalInput;
        public bool previousExternalInput;
        public float externalInputBufferedAt;
        public bool glidingEnabled;
        public bool inWindZone;
        public bool dying;
        public Ant ant;

        public PlayerActions input { get; private set; }
        public Controller2D controller { get; private set; }
        public float currentRunDirection { get; private set; }

        /// <summary>
        /// The state whose sequence runs; idle only from a reset until the first press.
        /// </summary>
        public PlayerState state { get; private set; }

        /// <summary>
        /// For graceJumpTime after running off an edge.
        /// </summary>
        public bool graceJumpAllowed { get { return Time.time - leftGroundAt < graceJumpTime; } }

        readonly ChainReaction chainReaction = new ChainReaction();
        AntVisual visual;
        AntVisual visualPrefab;
        float leftGroundAt;

        void Awake()
        {
            controller = GetComponent<Controller2D>();
            input = new PlayerActions();
        }

        /// <summary>
        /// A fresh press is stamped before the state runs, so the state may take it as buffered;
        /// the external input is kept as the previous one after.
        /// </summary>
        void Update()
        {
            if (input.Action.WasPressed || externalInput && !previousExternalInput)
            {
                externalInputBufferedAt = Time.time;
            }
            chainReaction.Update();
            previousExternalInput = externalInput;
        }

        /// <summary>
        /// Puts the player idle and shown at the position, facing right, with the ant's visual.
        /// </summary>
        public void ResetPlayer(Vector3 position)
        {
            if (visualPrefab != ant.visual)
            {
                if (visual != null)
                {
                    Destroy(visual.gameObject);
                }
                visualPrefab = ant.visual;
                visual = Instantiate(ant.visual);
                visual.transform.SetParent(transform);
            }
            transform.position = position;
            velocity = Vector2.zero;
            velocitySmoothingX = 0;
            dying = inWindZone = false;
            externalInputBufferedAt = leftGroundAt = float.NegativeInfinity;
            SetVisualContentActive(true);
            SetCurrentRunDirection(1, false);
            ChangeState(new PlayerIdleState());
        }

        /// <summary>
        /// Ends the current state and starts the next, with the animator trigger named like it
        /// ("Run" for PlayerRunState); the wings show in the glide only.
        /// </summary>
        public void ChangeState(PlayerState next)
        {
            if (state != null)
            {
                state.End();
            }
            chainReaction.Clear();
            state = next;
            visual.SetWingsActive(next is PlayerGlideState);
            visual.SetAnimatorTrigger(next.GetType().Name.Replace("Player", "").Replace("State", ""));
            next.Begin(this, chainReaction);
        }

        public void Run() { ChangeState(new PlayerRunState()); }

        /// <summary>
        /// A fall from running allows the grace jump; any other does not.
        /// </summary>
        public void Fall()
        {
            leftGroundAt = state is PlayerRunState ? Time.time : float.NegativeInfinity;
            ChangeState(new PlayerFallState());
        }

        public void Jump(Vector2 velocity) { ChangeState(new PlayerJumpState(velocity)); }

        public void WallJump(Vector2 velocity) { ChangeState(new PlayerJumpState(velocity)); }

        public void Glide() { ChangeState(new PlayerGlideState()); }

        public void EndGlide() { visual.SetWingsActive(false); }

        public void WallSlide() { ChangeState(new PlayerWallSlideState()); }

        public void SetCurrentRunDirection(float direction, bool animated)
        {
            currentRunDirection = direction;
            visual.transform.localScale = new Vector3(direction, 1, 1);
            if (animated)
            {
                visual.SetAnimatorTrigger("Turn");
            }
        }

        public void SetVisualContentActive(bool active)
        {
            visual.gameObject.SetActive(active);
        }
    }
}
