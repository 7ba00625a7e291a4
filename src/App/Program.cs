using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Agilent.SignalStudio.DTV;
using Agilent.SignalStudio.DTV.Config;

namespace Agilent.SignalStudio.App
{
	/// <summary>
	/// Entry point; must stay STAThread because Windows Forms requires a single-threaded apartment.
	/// </summary>
	public class Program
	{
		[STAThread]
		private static void Main()
		{
			//lock language/country is English/United States always
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			// The UI culture is fixed too, so resource lookup and formatting match the culture set
			// above.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

			try
			{
				//
				// Clean up temporary files only when no other instance is running
				//
				using (Mutex mutex = new Mutex(false, "SIGNAL_STUDIO_SINGLE_INSTANCE"))
				{
					System.Diagnostics.Debug.WriteLine("Start to check the running instance.");
					// A zero timeout makes this a non-blocking test; only the first instance owns
					// the mutex, and it releases ownership after the main window closes.
					bool ownsMutex = mutex.WaitOne(0, false);
					if (ownsMutex)
					{
						System.Diagnostics.Debug.WriteLine("--> No one running.");
						//
						// Clean up application temporary directory
						//
						string tempDirectory = CommonSetup.GetAppTempPath();
						if (true == System.IO.Directory.Exists(tempDirectory))
						{
							try
							{
								// Recursive delete; an IOException from a locked file is ignored
								// so the application still starts.
								System.IO.Directory.Delete(tempDirectory, true);
							}
							catch(System.IO.IOException)
							{
								//not care this error
								System.Diagnostics.Debug.WriteLine("Can't delete the directory that "+ tempDirectory);
							}
						}
					}

					System.Windows.Forms.Application.Run(new MainForm());
					if (ownsMutex)
					{
						mutex.ReleaseMutex();
					}

				} //end of "using (Mutex mutex = new Mutex(bool, string))"
			}
			catch(System.Security.SecurityException securityException)
			{
				// A SecurityException raised anywhere in startup or in the message loop ends here,
				// and the application exits after the box is closed.
				String message	= securityException.Message + "\n\nRefer to the Signal Studio Installation Guide "
					+ "for further details.";
				
					MessageBox.Show(message, "Security Exception", MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
			}

		}
		
	}
}
