namespace InControl
{
	/// <summary>
	/// Represents the type of log message.
	/// </summary>
	public enum LogMessageType
	{
		/// <summary>
		/// A message representing information.
		/// </summary>
		Info,

		/// <summary>
		/// A message representing a warning.
		/// </summary>
		Warning,

		/// <summary>
		/// A message representing an error.
		/// </summary>
		Error
	}


	/// <summary>
	/// A structure representing a log message.
	/// </summary>
	public struct LogMessage
	{
		/// <summary>
		/// The message text.
		/// </summary>
		public string text;

		/// <summary>
		/// The <see cref="LogMessageType">type of message</see>.
		/// </summary>
		public LogMessageType type;
	}
}
