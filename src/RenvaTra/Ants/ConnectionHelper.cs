using UnityEngine;

namespace RenvaTra.Ants
{
	/// <summary>
	/// Whether the engine reports a network.
	/// </summary>
	public static class ConnectionHelper
	{
		public static bool CheckConnection()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
