using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.Modules.AntsSessionModules
{
    /// <summary>
    /// The player's session: the levels in order and their highscores and stars, the ants (the
    /// database's) and which is selected or owned, the audio mute, the ad bonus timers and the
    /// asset's settings. What is kept lives in PlayerPrefs.
    /// </summary>
    public class AntsSessionModule : ApplicationModule
    {
        public List<Level> levelOrder = new List<Level>();
        public Ant baseAnt;
        public Level quickPlayLevel;

        /// <summary>
        /// The scores that earn the first, second and third star.
        /// </summary>
        public int[] starThresholds = new int[3];

        /// <summary>
        /// Seconds an ad bonus lasts from its stamp.
        /// </summary>
        public int adBonusDuration = 900;

        public string urlImage;
        public string urlImageBoughtAnything;
        public string urlInfo;
        public string urlInfoBoughtAnything;

        float? adLifeStamp;
        float? adMagnetStamp;

        public Ant selectedAnt { get; private set; }
        public Level lastPlayedLevel { get; set; }

        public bool audioMuted { get { return PlayerPrefs.GetInt("audioMuted") == 1; } }
        public int remainingExtraLifeTime { get { return Remaining(adLifeStamp); } }
        public int remainingMagnetTime { get { return Remaining(adMagnetStamp); } }

        public override void OnLoadComplete()
        {
            base.OnLoadComplete();

            string antName = PlayerPrefs.GetString("selectedAnt", null);
            selectedAnt = baseAnt;
            foreach (Ant ant in database.GetAll<Ant>())
            {
                if (ant.name == antName) selectedAnt = ant;
            }
            ApplyAudio();
        }

        /// <summary>
        /// The level's best score; -1 for a level never finished.
        /// </summary>
        public int GetHighscore(Level level)
        {
            return PlayerPrefs.GetInt("highscore." + level.name, -1);
        }

        /// <summary>
        /// Keeps the score when it beats the level's highscore.
        /// </summary>
        public void SetHighscore(Level level, int score)
        {
            if (score > GetHighscore(level)) PlayerPrefs.SetInt("highscore." + level.name, score);
        }

        /// <summary>
        /// How many star thresholds the score reaches; a finished run (a score of 0 or more) earns at
        /// least one.
        /// </summary>
        public int GetStars(int score)
        {
            if (score < 0) return 0;
            int stars = 0;
            foreach (int threshold in starThresholds)
            {
                if (score >= threshold) stars++;
            }
            return Mathf.Max(stars, 1);
        }

        /// <summary>
        /// The first level, or one whose previous level is finished.
        /// </summary>
        public bool LevelUnlocked(int index)
        {
            return index == 0 || GetHighscore(levelOrder[index - 1]) >= 0;
        }

        public void SetAnt(Ant ant)
        {
            selectedAnt = ant;
            PlayerPrefs.SetString("selectedAnt", ant.name);
        }

        /// <summary>
        /// An ant with no purchase item, or whose product is owned.
        /// </summary>
        public bool AntUnlocked(Ant ant)
        {
            return ant.purchaseItem == null || PlayerPrefs.GetInt("owned." + ant.purchaseItem.id) == 1;
        }

        public void SetProductOwned(string productId)
        {
            PlayerPrefs.SetInt("owned." + productId, 1);
        }

        public void ToggleAudio()
        {
            PlayerPrefs.SetInt("audioMuted", audioMuted ? 0 : 1);
            ApplyAudio();
        }

        public void StampAdLife()
        {
            adLifeStamp = Time.unscaledTime;
        }

        public void StampAdMagnet()
        {
            adMagnetStamp = Time.unscaledTime;
        }

        void ApplyAudio()
        {
            AudioListener.volume = audioMuted ? 0f : 1f;
        }

        /// <summary>
        /// Whole seconds left of a bonus stamped at the time given; negative when none runs.
        /// </summary>
        int Remaining(float? stamp)
        {
            return stamp.HasValue ? Mathf.FloorToInt(stamp.Value + adBonusDuration - Time.unscaledTime) : -1;
        }
    }
}
