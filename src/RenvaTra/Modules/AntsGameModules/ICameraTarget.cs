/*
 * Declares a target that supplies a 2D position and a 2D offset multiplier.
 */
using UnityEngine;

namespace RenvaTra.Modules.AntsGameModules
{
    public interface ICameraTarget
    {
        Vector2 GetPosition();
        Vector2 GetOffsetMultiplier();
    }
}
