namespace InControl
{
	/// <summary>
	/// Specifies why a binding source was rejected.
	/// </summary>
	public enum BindingSourceRejectionType
	{
		/// <summary>
		/// The binding source was not rejected.
		/// </summary>
		None,

		/// <summary>
		/// The binding source is already bound on the same action.
		/// </summary>
		DuplicateBindingOnAction,

		/// <summary>
		/// The binding source is already bound on another action in the same action set.
		/// </summary>
		DuplicateBindingOnActionSet
	}
}
