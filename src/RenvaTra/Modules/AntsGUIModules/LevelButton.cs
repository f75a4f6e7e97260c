/*
 * Level-select entry that keeps its Button, title text and three star objects, and shows a level's
 * star score by switching those stars on or off.
 */
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class LevelButton : PVMonoBehaviour
    {
        /// <summary>
        /// A public field, unlike the other members, so other code can assign it too; validation
        /// overwrites it with the Button on this object.
        /// </summary>
        public Button button;

        public Text textTitle { get; private set; }
        public GameObject star1 { get; private set; }
        public GameObject star2 { get; private set; }
        public GameObject star3 { get; private set; }

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            button = GetElement<Button>();
            textTitle = GetElement<Text>("*/LevelTitle");
            Transform child;
            if ((child = GetElement<Transform>("*/Star1")) != null)
            {
                star1 = child.gameObject;
            }
            if ((child = GetElement<Transform>("*/Star2")) != null)
            {
                star2 = child.gameObject;
            }
            if ((child = GetElement<Transform>("*/Star3")) != null)
            {
                star3 = child.gameObject;
            }
        }

        /// <summary>
        /// Each star lights when the score reaches its rank. A score of 2 shows star1 and star2 and
        /// hides star3; 0 or less hides all three, and 3 or more shows all three.
        /// </summary>
        public void SetStars(int stars)
        {
            star1.SetActive(stars >= 1);
            star2.SetActive(stars >= 2);
            star3.SetActive(stars >= 3);
        }
    }
}
