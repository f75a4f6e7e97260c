/*
 * Binds an ant-purchase button to its Unity Button and an optional lock overlay, and carries the
 * serialized Ant that the button stands for.
 */
using UnityEngine;
using UnityEngine.UI;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.Modules.AntsSessionModules;

namespace RenvaTra.Modules.AntsGUIModules
{
    public class AntButton : PVMonoBehaviour
    {
        public Button button { get; private set; }
        public GameObject groupLock { get; private set; }

        public Ant ant;

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            button = GetElement<Button>();
            Transform lockGroup;
            if ((lockGroup = GetElement<Transform>("*/Lock")) != null)
            {
                groupLock = lockGroup.gameObject;
            }
        }
    }
}
