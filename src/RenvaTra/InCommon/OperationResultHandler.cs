/*
 * Defines a callback type that receives a single OperationResultMessage argument.
 */
namespace RenvaTra.InCommon
{
    public delegate void OperationResultHandler(OperationResultMessage pMessage);
}
