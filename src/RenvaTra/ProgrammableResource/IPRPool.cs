/*
 * Declares a pool lifecycle: creating under a Transform, existence check, teardown and home
 * destruction.
 */
using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
    public interface IPRPool {
        void CreatePool(Transform pPlaceToLive);
        void DestroyHome();
        bool exists { get; }
        void Teardown();
    }
}
