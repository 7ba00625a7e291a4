/*
 * Drives the program as a user would: Program.Main is invoked through reflection on an STA thread
 * of its own. The test thread polls Application.OpenForms until a window has a handle, then clicks
 * and closes windows through BeginInvoke so the UI thread does the work. Tests run one at a time
 * because they share a named mutex, the application's temp folder and a fixed TCP port. The last
 * test exercises PropertyBag directly.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Agilent.SignalStudio;
using Agilent.SignalStudio.App;
using Agilent.SignalStudio.DTV;
using Agilent.SignalStudio.DTV.Config;
using Agilent.SignalStudio.N7623;
using Agilent.SignalStudio.PropertySupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Agilent.SignalStudio.Tests
{
	/// <summary>
	/// Runs Program.Main as the program does, on a thread of its own, and drives its windows.
	/// </summary>
	public class ProgramTests
	{
		private const int ServerPort = 47623;
		/// <summary>
		/// The Main thread writes this after Main returns, and the test reads it only after Join,
		/// so the culture checked is the one Main left on its own thread.
		/// </summary>
		private static string s_MainCulture;

		private static Thread StartMain()
		{
			MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			Thread thread = new Thread(() =>
			{
				main.Invoke(null, null);
				s_MainCulture = Thread.CurrentThread.CurrentCulture.Name;
			});
			// Windows Forms needs a single-threaded apartment on its UI thread.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			return thread;
		}

		private static T WaitForForm<T>() where T : Form
		{
			// 200 polls of 50 ms give a window about ten seconds to appear.
			for(int i = 0; i < 200; i++)
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault();
				if(form != null && form.IsHandleCreated)
				{
					return form;
				}
				Thread.Sleep(50);
			}
			throw new TimeoutException(typeof(T).Name + " did not open");
		}

		private static void Click(Form form)
		{
			Button button = (Button)form.Controls.Find("m_Button", true).Single();
			// BeginInvoke rather than Invoke, because the main window's click opens a modal
			// dialog, and Invoke would hold the test thread until that dialog closed.
			form.BeginInvoke(new MethodInvoker(button.PerformClick));
		}

		private static string CreateTempFile()
		{
			string tempDirectory = CommonSetup.GetAppTempPath();
			Directory.CreateDirectory(tempDirectory);
			// The file makes the folder non-empty, so the removal check covers a folder that has
			// content.
			File.WriteAllText(Path.Combine(tempDirectory, "left.tmp"), "left over");
			return tempDirectory;
		}

		[Fact]
		public void FirstInstanceDeletesTempFolderAndOpensMainWindowInEnglish()
		{
			string tempDirectory = CreateTempFile();
			Thread thread = StartMain();

			MainForm mainForm = WaitForForm<MainForm>();
			// The folder is expected to be gone by the time the main window is up.
			Assert.False(Directory.Exists(tempDirectory));

			mainForm.BeginInvoke(new MethodInvoker(mainForm.Close));
			Assert.True(thread.Join(10000));
			Assert.Equal("en-US", s_MainCulture);
		}

		[Fact]
		public void SecondInstanceKeepsTempFolder()
		{
			string tempDirectory = CreateTempFile();
			ManualResetEvent held = new ManualResetEvent(false);
			ManualResetEvent release = new ManualResetEvent(false);
			Thread other = new Thread(() =>
			{
				// Owning the named mutex on this thread makes Main see another instance already
				// running; the thread waits on the events because a mutex must be released by the
				// thread that took it.
				using(Mutex mutex = new Mutex(true, "SIGNAL_STUDIO_SINGLE_INSTANCE"))
				{
					held.Set();
					release.WaitOne();
					mutex.ReleaseMutex();
				}
			});
			other.Start();
			held.WaitOne();
			try
			{
				Thread thread = StartMain();
				MainForm mainForm = WaitForForm<MainForm>();
				Assert.True(File.Exists(Path.Combine(tempDirectory, "left.tmp")));

				mainForm.BeginInvoke(new MethodInvoker(mainForm.Close));
				Assert.True(thread.Join(10000));
			}
			finally
			{
				release.Set();
				other.Join();
				Directory.Delete(tempDirectory, true);
			}
		}

		[Fact]
		public void InstanceStartsAfterFirstExitsWhileSecondIsOpen()
		{
			// A handle opened without ownership keeps the named mutex in existence across both
			// runs, so each start must still succeed after the earlier run has exited.
			using(Mutex second = new Mutex(false, "SIGNAL_STUDIO_SINGLE_INSTANCE"))
			{
				for(int i = 0; i < 2; i++)
				{
					Thread thread = StartMain();
					MainForm mainForm = WaitForForm<MainForm>();
					mainForm.BeginInvoke(new MethodInvoker(mainForm.Close));
					Assert.True(thread.Join(10000));
				}
			}
		}

		[Fact]
		public void MainWindowStartsServerThatRemoteCallerReachesAndExitEndsProgram()
		{
			Thread thread = StartMain();
			MainForm mainForm = WaitForForm<MainForm>();
			NumericUpDown port = (NumericUpDown)mainForm.Controls.Find("m_PortNumber", true).Single();
			// Invoke waits until the value is set before the click is queued.
			mainForm.Invoke(new MethodInvoker(() => port.Value = ServerPort));
			Click(mainForm);

			ServerForm serverForm = WaitForForm<ServerForm>();
			PropertyGrid grid = (PropertyGrid)serverForm.Controls.Find("m_PropertyGrid", true).Single();
			PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(grid.SelectedObject);
			Assert.Equal(new[] { "Application Name", "Application Version", "Server Host Name", "TCP Port Number" },
				rows.Cast<PropertyDescriptor>().Select(row => row.Name));
			Assert.All(rows.Cast<PropertyDescriptor>(), row => Assert.True(row.IsReadOnly));
			Assert.Equal("Signal Studio", rows["Application Name"].GetValue(grid.SelectedObject));
			Assert.Equal("1.0.0.0", rows["Application Version"].GetValue(grid.SelectedObject));
			Assert.Equal(Dns.GetHostName(), rows["Server Host Name"].GetValue(grid.SelectedObject));
			Assert.Equal(ServerPort, rows["TCP Port Number"].GetValue(grid.SelectedObject));

			// Activator.GetObject returns a proxy, so each property read is a call over TCP to the
			// object the server published.
			API api = (API)Activator.GetObject(typeof(API), "tcp://localhost:" + ServerPort + "/" + API.ObjectUri);
			Assert.Equal("Signal Studio", api.ApplicationName);
			Assert.Equal("1.0.0.0", api.ApplicationVersion);

			// The server window's button is expected to close it; ShowDialog then returns in the
			// main window's click handler, which closes the main window so Main can return.
			Click(serverForm);
			Assert.True(thread.Join(10000));
			Assert.Empty(Application.OpenForms.OfType<Form>());
		}

		[Fact]
		public void BagLeavesUnmatchedNameUnsetAndHandsWrittenValueOn()
		{
			PropertyBag bag = new PropertyBag();
			PropertySpecEventArgs written = null;
			bag.GetValue += (sender, e) => { if(e.Property.Name == "Known") e.Value = "known value"; };
			bag.SetValue += (sender, e) => written = e;
			PropertySpec known = new PropertySpec("Known", typeof(string), "Group", "Known row", "");
			bag.Properties.Add(known);
			bag.Properties.Add(new PropertySpec("Unknown", typeof(string), "Group", "Unknown row", ""));
			PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(bag);

			Assert.Equal("known value", rows["Known"].GetValue(bag));
			// No handler sets Value for this name, so the read stays null.
			Assert.Null(rows["Unknown"].GetValue(bag));

			Assert.False(rows["Known"].IsReadOnly);
			rows["Known"].SetValue(bag, "new value");
			// The written event carries the same spec instance that was added to the bag.
			Assert.Same(known, written.Property);
			Assert.Equal("new value", written.Value);
		}
	}
}
