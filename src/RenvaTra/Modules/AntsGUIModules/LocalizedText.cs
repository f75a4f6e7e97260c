using UnityEngine;
using UnityEngine.UI;

namespace RenvaTra.Modules.AntsGUIModules
{
    /// <summary>
    /// Holds the key of the string that the Text beside it shows. The project has no string table,
    /// so a key is its own string.
    /// </summary>
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField]
        string localizationKey;

        /// <summary>
        /// Setting it writes the key's string into the Text.
        /// </summary>
        public string key
        {
            get { return localizationKey; }
            set
            {
                localizationKey = value;
                GetComponent<Text>().text = value;
            }
        }
    }
}
