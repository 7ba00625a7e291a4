using System;

namespace Agilent.SignalStudio.N7623
{
	/// <summary>
	/// How the API object is run.
	/// </summary>
	public enum ApplicationMode
	{
		/// <summary>
		/// Publishes the API object through .NET remoting on a TCP port.
		/// </summary>
		ServerMode
	}
}
