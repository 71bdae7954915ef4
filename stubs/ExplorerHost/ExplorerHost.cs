// Stand-in for Windows Explorer, the host program of the bar, which this machine lacks. It does
// Explorer's part and no more: it makes a window with a browser, creates the bar, sites it with
// that browser and shows it at the left; an address box navigates from outside the bar, and the
// caption shows where the window is. On Windows, Explorer itself hosts the bar.
using System;
using System.Drawing;
using System.Windows.Forms;
using SHDocVw;

namespace ExplorerHost
{
	/// <summary>
	/// An Explorer window with the bar sited in it.
	/// </summary>
	public class ExplorerHost : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textAddress;
		private System.Windows.Forms.Panel panelBar;
		private System.Windows.Forms.Label labelTitle;
		private FinderBar.FinderBar finderBar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> Browser of this window </summary>
		private WebBrowserClass _browser = new WebBrowserClass();

		public ExplorerHost()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_browser.DocumentComplete += new DWebBrowserEvents2_DocumentCompleteEventHandler(this.browser_DocumentComplete);
			finderBar.SetSite(_browser);
			labelTitle.Text = finderBar.Title;
			panelBar.Width = finderBar.Width;
			panelBar.MinimumSize = finderBar.MinSize;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.textAddress = new System.Windows.Forms.TextBox();
			this.panelBar = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.finderBar = new FinderBar.FinderBar();
			this.panelBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// textAddress
			// 
			this.textAddress.Dock = System.Windows.Forms.DockStyle.Top;
			this.textAddress.Name = "textAddress";
			this.textAddress.TabIndex = 0;
			this.textAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textAddress_KeyDown);
			// 
			// panelBar
			// 
			this.panelBar.Controls.Add(this.finderBar);
			this.panelBar.Controls.Add(this.labelTitle);
			this.panelBar.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelBar.Name = "panelBar";
			this.panelBar.TabIndex = 1;
			// 
			// labelTitle
			// 
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(150, 20);
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// finderBar
			// 
			this.finderBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.finderBar.Name = "finderBar";
			this.finderBar.TabIndex = 0;
			// 
			// ExplorerHost
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.panelBar);
			this.Controls.Add(this.textAddress);
			this.Name = "ExplorerHost";
			this.Text = "Explorer";
			this.panelBar.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		[STAThread]
		public static void Main()
		{
			Application.Run(new ExplorerHost());
		}

		#region Event Handlers

		/// <summary>
		/// Enter navigates the window to the address typed, a navigation from outside the bar.
		/// </summary>
		private void textAddress_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				object o = null;
				try
				{
					_browser.Navigate(textAddress.Text, ref o, ref o, ref o, ref o);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		private void browser_DocumentComplete(object frame, ref object urlObj)
		{
			this.Text = _browser.LocationURL;
		}

		#endregion
	}
}
