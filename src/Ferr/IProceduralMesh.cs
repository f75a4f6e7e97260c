/*
 * Declares a contract for objects exposing a mesh, its filter, and rebuilding.
 */
using UnityEngine;

namespace Ferr {

	public interface IProceduralMesh {

		Mesh MeshData { get; }
		MeshFilter MeshFilter { get;  }

		void Build(bool aFullBuild);
	}
}
