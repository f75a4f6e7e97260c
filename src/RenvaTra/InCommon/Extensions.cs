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
    }
}
