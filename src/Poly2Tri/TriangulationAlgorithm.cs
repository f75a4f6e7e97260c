/*
 * Enumerates triangulation algorithms; DTSweep is the only member, with value zero.
 */
namespace Poly2Tri
{
    public enum TriangulationAlgorithm
    {
        DTSweep
    }
}
