using System;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsSessionModules;
using RenvaTra.Modules.AudioModules;
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
    /// <summary>
    /// The game scene's root: runs the player through the current level. While running it collects
    /// the pickups the player touches, takes a life on a hazard, kills a player who falls out of the
    /// level, sets the wind zones' hold on the player and wins at the goal; the player's death loses.
    /// While paused nothing moves.
    /// </summary>
    public class GameController : SceneRoot
    {
        public float magnetRadius = 4;
        public float magnetSpeed = 10;

        /// <summary>
        /// How far below the level's lowest piece a player is out of the level.
        /// </summary>
        public float fallOutDepth = 5;

        /// <summary>
        /// From the level's theme.
        /// </summary>
        public Color backgroundColor;

        public PlayerController player { get; private set; }
        public bool running { get; private set; }
        public bool won { get; private set; }
        public bool lost { get; private set; }
        public int pickupsCollected { get; private set; }
        public int lives { get; private set; }

        public bool paused
        {
            get { return isPaused; }
            set { isPaused = value; UpdatePlayerEnabled(); }
        }

        bool isPaused, magnet, onHazard;
        int startLives;
        string musicName;
        BoxCollider2D playerBox;
        LevelRoot level;
        BoxCollider2D[] pieces, pickups;
        Vector3[] pickupStarts;
        float bottom;

        protected override void Awake()
        {
            base.Awake();
            player.onDeath.AddListener(() => { lost = true; running = false; UpdatePlayerEnabled(); });
        }

        protected override void OnValidateSceneRoot(OperationResultHandler resultHandler)
        {
            player = GetElement<PlayerController>("*/Player");
            playerBox = player.GetComponent<BoxCollider2D>();
        }

        public void Setup(int lives, bool magnet, ThemeSettings themeSettings, string musicName, bool glidingEnabled, Ant ant)
        {
            startLives = lives;
            this.magnet = magnet;
            backgroundColor = themeSettings.backgroundColor;
            this.musicName = musicName;
            player.glidingEnabled = glidingEnabled;
            player.ant = ant;
        }

        /// <summary>
        /// Starts the run afresh on the current level: the player idle at its start with all lives,
        /// the pickups back, the music restarted and the level synched to it.
        /// </summary>
        public void ResetGame()
        {
            if (level != LevelRoot.current)
            {
                level = LevelRoot.current;
                pieces = level.GetComponentsInChildren<BoxCollider2D>(true);
                pickups = Array.FindAll(pieces, x => x.CompareTag("Pickup"));
                pickupStarts = Array.ConvertAll(pickups, x => x.transform.position);
                bottom = Mathf.Infinity;
                foreach (BoxCollider2D piece in pieces)
                {
                    bottom = Mathf.Min(bottom, piece.bounds.min.y);
                }
            }
            for (int i = 0; i < pickups.Length; i++)
            {
                pickups[i].transform.position = pickupStarts[i];
                pickups[i].gameObject.SetActive(true);
            }

            lives = startLives;
            pickupsCollected = 0;
            won = lost = onHazard = false;
            running = true;
            player.ResetPlayer(level.GetElement<Transform>("*/PlayerStart").position);
            AudioModule.AudioProvider.PlaySingleInstance(musicName, true);
            level.Synch(AudioModule.AudioProvider.GetSingleInstanceTime(musicName));
            UpdatePlayerEnabled();
        }

        void Update()
        {
            if (!running || paused)
            {
                return;
            }

            Bounds bounds = playerBox.bounds;
            bool hazard = false;
            player.inWindZone = false;
            foreach (BoxCollider2D piece in pieces)
            {
                if (!piece.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (magnet && piece.CompareTag("Pickup") && Vector2.Distance(piece.transform.position, bounds.center) < magnetRadius)
                {
                    piece.transform.position = Vector2.MoveTowards(piece.transform.position, bounds.center, magnetSpeed * Time.deltaTime);
                }
                if (!bounds.Intersects(piece.bounds))
                {
                    continue;
                }
                if (piece.CompareTag("Pickup"))
                {
                    pickupsCollected++;
                    piece.gameObject.SetActive(false);
                }
                hazard |= piece.CompareTag("Hazard");
                player.inWindZone |= piece.CompareTag("WindZone");
                if (piece.CompareTag("Goal"))
                {
                    won = true;
                    running = false;
                }
            }

            // A life goes as a hazard is first touched: knocked back while lives remain, else dead.
            if (hazard && !onHazard && !player.dying)
            {
                lives--;
                player.ChangeState(lives > 0 ? (PlayerState)new PlayerDamageState() : new PlayerDeathState());
            }
            onHazard = hazard;

            if (bounds.max.y < bottom - fallOutDepth && !player.dying)
            {
                lives = 0;
                player.ChangeState(new PlayerDeathState());
            }
            UpdatePlayerEnabled();
        }

        void UpdatePlayerEnabled()
        {
            player.enabled = running && !paused;
        }
    }
}
