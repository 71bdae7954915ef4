/*
 * Shows an About dialog with a version string supplied by the caller and two link labels that hand
 * a mailto or web address to the shell. The OK button is both the accept and the cancel button, so
 * Enter, Escape and a click all close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace FinderBar
{
	/// <summary>
	/// Summary description for AboutForm.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.LinkLabel linkEmail;
		private System.Windows.Forms.LinkLabel linkHome;
		private System.Windows.Forms.Label labelVersion;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first because it creates labelVersion; the caller's version
		/// then replaces the designer placeholder text, so "0.1.3" shows as "FinderBar v0.1.3".
		/// </summary>
		public AboutForm(string version)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
			// Write version
			labelVersion.Text = "FinderBar v" + version;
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
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelVersion = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.linkEmail = new System.Windows.Forms.LinkLabel();
			this.label3 = new System.Windows.Forms.Label();
			this.linkHome = new System.Windows.Forms.LinkLabel();
			this.label4 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(80, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(300, 80);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// labelVersion
			// 
			this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelVersion.Location = new System.Drawing.Point(160, 96);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(128, 18);
			this.labelVersion.TabIndex = 1;
			this.labelVersion.Text = "FinderBar v0.0";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(124, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Copyright © 2004 - Jordan Example";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// linkEmail
			// 
			this.linkEmail.Location = new System.Drawing.Point(192, 152);
			this.linkEmail.Name = "linkEmail";
			this.linkEmail.Size = new System.Drawing.Size(224, 23);
			this.linkEmail.TabIndex = 3;
			this.linkEmail.TabStop = true;
			this.linkEmail.Text = "contact@mail.example";
			this.linkEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEmail_LinkClicked);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(88, 152);
			this.label3.Name = "label3";
			this.label3.TabIndex = 4;
			this.label3.Text = "Email:";
			// 
			// linkHome
			// 
			this.linkHome.Location = new System.Drawing.Point(192, 168);
			this.linkHome.Name = "linkHome";
			this.linkHome.Size = new System.Drawing.Size(224, 40);
			this.linkHome.TabIndex = 5;
			this.linkHome.TabStop = true;
			this.linkHome.Text = "http://home.example/";
			this.linkHome.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHome_LinkClicked);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(88, 168);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 6;
			this.label4.Text = "Homepage:";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(192, 216);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "&OK";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(448, 248);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.linkHome);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.linkEmail);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.Text = "About";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		private void linkEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string subject = "CandyXP";
			// The mailto URL is built from the link's visible text with a fixed subject, and the
			// shell picks the mail client.
			string url = "mailto:" + linkEmail.Text + "?subject=" + subject ;
		
			// Launch failures are swallowed so that a missing mail handler leaves the dialog open
			// and usable.
			try
			{
				// Launch the mail client.
				System.Diagnostics.Process.Start(url);
			}
			catch
			{
			}
		}

		private void linkHome_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Launch the browser.
				System.Diagnostics.Process.Start(this.linkHome.Text);
			}
			catch
			{
			}

			// This runs after the try block, so the link is marked visited even when the browser
			// failed to start.
			this.linkHome.LinkVisited = true; 
		}

		#endregion
	
	}
}
