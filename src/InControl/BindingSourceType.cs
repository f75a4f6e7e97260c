namespace InControl
{
	/// <summary>
	/// Specifies types of binding sources.
	/// </summary>
	public enum BindingSourceType
	{
		/// <summary>
		/// No binding source.
		/// </summary>
		None,

		/// <summary>
		/// Indicates a device binding source.
		/// This is a control on a device, such as a button or stick axis.
		/// </summary>
		DeviceBindingSource,

		/// <summary>
		/// Indicates a keyboard key binding source.
		/// This is a key on a keyboard.
		/// </summary>
		KeyBindingSource,

		/// <summary>
		/// Indicates a mouse binding source.
		/// This is a button on a mouse, or an axis of mouse movement.
		/// </summary>
		MouseBindingSource,

		/// <summary>
		/// Indicates an unknown device binding source.
		/// This is a control on an unknown device, such as a button or stick axis.
		/// </summary>
		UnknownDeviceBindingSource
	}
}
