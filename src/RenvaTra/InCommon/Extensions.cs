using System;
using UnityEngine;

namespace RenvaTra.InCommon
{
    /// <summary>
    /// Small helpers on engine and system types.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The names from the root down to this transform, joined by '/'.
        /// </summary>
        public static string FullName(this Transform transform)
        {
            return transform.parent == null ? transform.name : transform.parent.FullName() + "/" + transform.name;
        }

        /// <summary>
        /// The first element that matches, or the default.
        /// </summary>
        public static T Find<T>(this T[] array, Predicate<T> match)
        {
            return Array.Find(array, match);
        }

        /// <summary>
        /// Logs an error naming the field and its owner when the field's value is null.
        /// </summary>
        public static void AssertNotNull<T>(this Component owner, T value, string fieldName) where T : UnityEngine.Object
        {
            if (value == null)
            {
                Debug.LogError(owner.transform.FullName() + ": " + fieldName + " is null", owner);
            }
        }
    }
}
