using UnityEngine;


namespace InControl
{
	/// <summary>
	/// Specifies a range of values generic input controls might produce.
	/// </summary>
	public enum InputRangeType
	{
		/// <summary>
		/// Explicitly indicates no range type. Shouldn't ever need this.
		/// </summary>
		None,

		/// <summary>
		/// A full bidirectional range from -1.0 to 1.0.
		/// </summary>
		MinusOneToOne,

		/// <summary>
		/// A unipositive range from 0.0 to 1.0.
		/// </summary>
		ZeroToOne,

		/// <summary>
		/// A unipositive range from 0.0 to -1.0.
		/// </summary>
		ZeroToMinusOne,

		/// <summary>
		/// A unipositive range from 0.0 to negative infinity.
		/// </summary>
		ZeroToNegativeInfinity,

		/// <summary>
		/// A unipositive range from 0.0 to positive infinity.
		/// </summary>
		ZeroToPositiveInfinity,

		/// <summary>
		/// A bidirectional, open range from negative infinity to positive infinity.
		/// </summary>
		Everything
	}


	/// <summary>
	/// An interface for input control sources, capable of supplying the range of possible values or states.
	/// </summary>
	public interface InputControlSource
	{
		/// <summary>
		/// Obtain the value for this input control source.
		/// </summary>
		/// <param name="inputDevice">The device being queried.</param>
		/// <returns>A floating point value.</returns>
		float GetValue( InputDevice inputDevice );


		/// <summary>
		/// Obtain the state for this input control source.
		/// </summary>
		/// <param name="inputDevice">The device being queried.</param>
		bool GetState( InputDevice inputDevice );
	}
}
