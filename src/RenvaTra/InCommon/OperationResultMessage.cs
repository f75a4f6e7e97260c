namespace RenvaTra.InCommon
{
    /// <summary>
    /// The outcome of an operation or a validation, handed to an OperationResultHandler.
    /// </summary>
    public class OperationResultMessage
    {
        public string message;
        public bool success;
        public object source;

        public override string ToString()
        {
            return string.Format("[{0}] {1}: {2}", success ? "OK" : "FAIL", source, message);
        }
    }
}
