using System;
using System.IO;

namespace Agilent.SignalStudio.DTV.Config
{
	/// <summary>
	/// Settings shared by the whole application.
	/// </summary>
	public class CommonSetup
	{
		private const string m_AppTempFolder = "SignalStudio";

		/// <summary>
		/// The application's own temporary folder; it is only computed here, not created.
		/// </summary>
		public static string GetAppTempPath()
		{
			return Path.Combine(Path.GetTempPath(), m_AppTempFolder);
		}
	}
}
