/*
 * Declares validation that reports its outcome through an OperationResultHandler callback.
 */
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableValidation
{
    public interface IProgrammableValidatable
    {
        void Validate(OperationResultHandler pHandler);
    }
}
