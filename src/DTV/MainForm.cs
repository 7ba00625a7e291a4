using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.SignalStudio.DTV
{
	/// <summary>
	/// Main window: starts the .NET remoting server on the chosen TCP port.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private const int m_DefaultPort = 8000;

		//UI
		private System.Windows.Forms.Label m_Label;
		private System.Windows.Forms.NumericUpDown m_PortNumber;
		private System.Windows.Forms.Button m_Button;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.m_Label = new System.Windows.Forms.Label();
			this.m_PortNumber = new System.Windows.Forms.NumericUpDown();
			this.m_Button = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_PortNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// m_Label
			// 
			this.m_Label.Location = new System.Drawing.Point(8, 12);
			this.m_Label.Name = "m_Label";
			this.m_Label.Size = new System.Drawing.Size(112, 20);
			this.m_Label.TabIndex = 0;
			this.m_Label.Text = "TCP Port Number";
			// 
			// m_PortNumber
			// 
			this.m_PortNumber.Location = new System.Drawing.Point(128, 8);
			this.m_PortNumber.Maximum = 65535;
			this.m_PortNumber.Minimum = 1;
			this.m_PortNumber.Name = "m_PortNumber";
			this.m_PortNumber.Size = new System.Drawing.Size(96, 20);
			this.m_PortNumber.TabIndex = 1;
			this.m_PortNumber.Value = m_DefaultPort;
			// 
			// m_Button
			// 
			this.m_Button.Location = new System.Drawing.Point(232, 4);
			this.m_Button.Name = "m_Button";
			this.m_Button.Size = new System.Drawing.Size(112, 28);
			this.m_Button.TabIndex = 2;
			this.m_Button.Text = "Start Server";
			this.m_Button.Click += new System.EventHandler(this.m_Button_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 40);
			this.Controls.Add(this.m_Label);
			this.Controls.Add(this.m_PortNumber);
			this.Controls.Add(this.m_Button);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "MainForm";
			this.Text = "Signal Studio";
			((System.ComponentModel.ISupportInitialize)(this.m_PortNumber)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the server window; when it returns the main window closes, which ends the
		/// program and with it the remoting service.
		/// </summary>
		private void m_Button_Click(object sender, System.EventArgs e)
		{
			using(ServerForm serverForm = new ServerForm((int)m_PortNumber.Value))
			{
				serverForm.ShowDialog(this);
			}
			Close();
		}
	}
}
