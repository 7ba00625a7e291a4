/*
 * Shows, in a small fixed-size window, facts about a remoting server that this form starts itself.
 * The constructor builds the controls, creates the API object in server mode on the given port,
 * caches its application name and version along with the local host name and port in fields, and
 * then builds a property bag for the grid. The grid asks the bag for values, and the bag routes
 * each request through m_Bag_GetValue to those cached fields. The Exit button drops the API
 * reference and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;	//for Dns class
using System.Diagnostics;	//for Debug, Trace
using System.Globalization;	//for CultureInfo class
using System.Reflection;	//for BindingFlags.NonPublic, Instance	
namespace Agilent.SignalStudio
{
	/// <summary>
	/// Summary description for ServerForm.
	/// </summary>
	public class ServerForm : System.Windows.Forms.Form
	{
		//string table here
		private const string m_Grp_T = "Signal Studio";

		/// <summary>
		/// Each title constant is passed as the first argument to a PropertySpec and is also
		/// matched against e.Property.Name in m_Bag_GetValue, so changing one title changes both
		/// sides at once.
		/// </summary>
		private const string m_AppN_T = "Application Name";
		private const string m_AppN_D = "Shows application name";
		private const string m_AppV_T = "Application Version";
		private const string m_AppV_D = "Shows application version";
		private const string m_Host_T = "Server Host Name";
		private const string m_Host_D = "Host Name that this program running on";
		private const string m_Port_T = "TCP Port Number";
		private const string m_Port_D = "TCP port number for .NET remoting service of this application.";

		//UI
		private System.Windows.Forms.Button m_Button;
		//
		private string m_ApplicationName = "application name";
		private string m_ApplicationVersion = "application version";
		private string m_ServerHostName = "host name";
		/// <summary>
		/// Stays -1 only until the constructor stores the real port.
		/// </summary>
		private int	m_PortNumber = -1;
		//remoting objects
		private Agilent.SignalStudio.N7623.API m_api = null;//att api

		private System.Windows.Forms.Panel m_B_Panel;
		private System.Windows.Forms.Splitter m_H_Splitter;
		private System.Windows.Forms.Panel m_T_Panel;
		private System.Windows.Forms.PropertyGrid m_PropertyGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//property grid's fields
		Agilent.SignalStudio.PropertySupport.PropertySpec m_P_AppName;
		Agilent.SignalStudio.PropertySupport.PropertySpec m_P_AppVersion;
		Agilent.SignalStudio.PropertySupport.PropertySpec m_P_HostName;
		Agilent.SignalStudio.PropertySupport.PropertySpec m_P_PortNumber;
		//PropertyGrid's data bag
		Agilent.SignalStudio.PropertySupport.PropertyBag m_bag;

		public ServerForm(int portNumber)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Constructor of .NET-Remoting service object
			//
			Type t = typeof(Agilent.SignalStudio.N7623.API);
			// The API constructor is not public, so it is reached through Activator with NonPublic
			// and Instance binding flags; the arguments select server mode and the port this form
			// reports.
			m_api = Activator.CreateInstance(
				t,
				BindingFlags.NonPublic | BindingFlags.Instance ,
				null,
				new object[]{Agilent.SignalStudio.N7623.ApplicationMode.ServerMode, portNumber},
				CultureInfo.InvariantCulture) as Agilent.SignalStudio.N7623.API;

			//get application name & version
			m_ApplicationName = m_api.ApplicationName;
			// These values are read once here, and the grid shows these cached copies rather than
			// asking the API again.
			m_ApplicationVersion = m_api.ApplicationVersion;
			m_PortNumber = portNumber;
			//get server's host name
			m_ServerHostName =  Dns.GetHostName();

			//set form as serever
			this.Text = ApplicationName;

			//
			// Set Property Grid
			//
			m_CreatePropertyGrid();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ServerForm));
			this.m_Button = new System.Windows.Forms.Button();
			this.m_B_Panel = new System.Windows.Forms.Panel();
			this.m_H_Splitter = new System.Windows.Forms.Splitter();
			this.m_T_Panel = new System.Windows.Forms.Panel();
			this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_B_Panel.SuspendLayout();
			this.m_T_Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_Button
			// 
			this.m_Button.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.m_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_Button.Location = new System.Drawing.Point(104, 8);
			this.m_Button.Name = "m_Button";
			this.m_Button.Size = new System.Drawing.Size(160, 32);
			this.m_Button.TabIndex = 0;
			this.m_Button.Text = "Exit";
			this.m_Button.Click += new System.EventHandler(this.m_Button_Click);
			// 
			// m_B_Panel
			// 
			this.m_B_Panel.Controls.Add(this.m_Button);
			this.m_B_Panel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_B_Panel.Location = new System.Drawing.Point(0, 112);
			this.m_B_Panel.Name = "m_B_Panel";
			this.m_B_Panel.Size = new System.Drawing.Size(354, 48);
			this.m_B_Panel.TabIndex = 1;
			// 
			// m_H_Splitter
			// 
			this.m_H_Splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_H_Splitter.Location = new System.Drawing.Point(0, 108);
			this.m_H_Splitter.Name = "m_H_Splitter";
			this.m_H_Splitter.Size = new System.Drawing.Size(354, 4);
			this.m_H_Splitter.TabIndex = 2;
			this.m_H_Splitter.TabStop = false;
			// 
			// m_T_Panel
			// 
			this.m_T_Panel.Controls.Add(this.m_PropertyGrid);
			this.m_T_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_T_Panel.Location = new System.Drawing.Point(0, 0);
			this.m_T_Panel.Name = "m_T_Panel";
			this.m_T_Panel.Size = new System.Drawing.Size(354, 108);
			this.m_T_Panel.TabIndex = 3;
			// 
			// m_PropertyGrid
			// 
			this.m_PropertyGrid.CommandsVisibleIfAvailable = true;
			this.m_PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_PropertyGrid.HelpVisible = false;
			this.m_PropertyGrid.LargeButtons = false;
			this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_PropertyGrid.Location = new System.Drawing.Point(0, 0);
			this.m_PropertyGrid.Name = "m_PropertyGrid";
			this.m_PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.m_PropertyGrid.Size = new System.Drawing.Size(354, 108);
			this.m_PropertyGrid.TabIndex = 0;
			this.m_PropertyGrid.Text = "Remoting Property";
			this.m_PropertyGrid.ToolbarVisible = false;
			this.m_PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ServerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 160);
			this.Controls.Add(this.m_T_Panel);
			this.Controls.Add(this.m_H_Splitter);
			this.Controls.Add(this.m_B_Panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SeverForm";
			this.Text = "SeverForm";
			this.m_B_Panel.ResumeLayout(false);
			this.m_T_Panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clears this form's reference to the API object before the window closes.
		/// </summary>
		private void m_Button_Click(object sender, System.EventArgs e)
		{
			//kill remoting service process, automaticaly
			m_api = null;
			//
			Close();
		}

		/// <summary>
		/// Read-only accessors over values fixed in the constructor, used both for the window title
		/// and for the grid rows.
		/// </summary>
		public string ApplicationName { get{ return m_ApplicationName ;} }
		public string ApplicationVersion { get{ return m_ApplicationVersion ;} }
		public string ServerHostName {get {return m_ServerHostName;} }
		public int	  PortNumber	{get {return m_PortNumber;} }
			
		/// <summary>
		/// create Property Grid
		/// </summary>
		private void m_CreatePropertyGrid()
		{
			// With NoSort the grid keeps the order in which specs are added to the bag: name,
			// version, host, then port.
			m_PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			m_PropertyGrid.SelectedObject = m_CreatePropertyBag();
		}

		/// <summary>
		/// create property bag
		/// </summary>
		/// <returns></returns>
		private Agilent.SignalStudio.PropertySupport.PropertyBag m_CreatePropertyBag()
		{
			// The GetValue and SetValue handlers are attached before any spec is added, so they
			// are in place when the grid first asks for a value.
			m_bag = new Agilent.SignalStudio.PropertySupport.PropertyBag();
			m_bag.GetValue += new Agilent.SignalStudio.PropertySupport.PropertySpecEventHandler(this.m_Bag_GetValue);
			m_bag.SetValue += new Agilent.SignalStudio.PropertySupport.PropertySpecEventHandler(this.m_Bag_SetValue);

			//string table here
			m_P_AppName = new Agilent.SignalStudio.PropertySupport.PropertySpec(m_AppN_T, typeof(string), m_Grp_T, m_AppN_D, ApplicationName);
			// Every spec gets ReadOnlyAttribute.Yes, so the grid shows the four values without
			// offering edits.
			m_P_AppName.Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
			m_bag.Properties.Add(m_P_AppName);

			m_P_AppVersion = new Agilent.SignalStudio.PropertySupport.PropertySpec(m_AppV_T, typeof(string), m_Grp_T, m_AppV_D, ApplicationVersion);
			m_P_AppVersion.Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
			m_bag.Properties.Add(m_P_AppVersion);

			m_P_HostName = new Agilent.SignalStudio.PropertySupport.PropertySpec(m_Host_T, typeof(string), m_Grp_T, m_Host_D, ServerHostName);
			m_P_HostName.Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
			m_bag.Properties.Add(m_P_HostName);


			// The port is the only spec typed as int; the other three are strings.
			m_P_PortNumber = new Agilent.SignalStudio.PropertySupport.PropertySpec(m_Port_T, typeof(int), m_Grp_T, m_Port_D, PortNumber);
			m_P_PortNumber.Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
			m_bag.Properties.Add(m_P_PortNumber);


			return m_bag;
		}


		/// <summary>
		/// For a name that matches no title, the default case leaves e.Value as it was.
		/// </summary>
		private void m_Bag_GetValue(object sender, Agilent.SignalStudio.PropertySupport.PropertySpecEventArgs e)
		{
			switch(e.Property.Name)
			{
				case m_AppN_T	:	e.Value = ApplicationName;		break;
				case m_AppV_T	:	e.Value = ApplicationVersion;	break;
				case m_Host_T	:	e.Value = ServerHostName;		break;
				case m_Port_T	:	e.Value = PortNumber;			break;
				default:break;
			}			
		}
		/// <summary>
		/// Has an empty body, so any set request the bag raises changes nothing.
		/// </summary>
		private void m_Bag_SetValue(object sender, Agilent.SignalStudio.PropertySupport.PropertySpecEventArgs e)
		{
		}
	}
}
