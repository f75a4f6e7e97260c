using UnityEngine;

namespace Ferr
{
    /// <summary>
    /// Implemented by objects a blend brush can paint on; brush points arrive already in local
    /// space.
    /// </summary>
    public interface IBlendPaintable
    {

        bool OverridePainting { get; }

        // this point is already transformed into local space.
        void OnPaint(Vector3 aBrushPoint, float aBrushSize, float aBrushStrength, Color aColor);


        // return true if this object is valid to be painting on.
        bool OnSetPaintObject();

        // called after OnSetPaintObject returns true, when clicking first.
        void OnBeginPaint();

        void OnEndPaint();
    }
}
