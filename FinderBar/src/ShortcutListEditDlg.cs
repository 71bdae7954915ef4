/*
 * Lets the user edit a list of Shortcut rows in a dialog. The constructor fills the dialog's own
 * ListBox from the given list. Selecting a row copies that shortcut into the four fields. Add and
 * Change build a new Shortcut from those fields, and Remove and the Move buttons drop or reorder
 * rows. Only the dialog's ListBox changes, and a caller reads the result through List.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FinderBar
{
	/// <summary>
	/// Edits a copy of the bar's list of shortcuts. The caller takes List's items on OK; nothing
	/// here touches the bar's list or the disk.
	/// </summary>
	public class ShortcutListEditDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listShortcuts;
		private System.Windows.Forms.Button buttonMoveUp;
		private System.Windows.Forms.Button buttonMoveDown;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.Label labelPath;
		private System.Windows.Forms.TextBox textPath;
		private System.Windows.Forms.Label labelImage;
		private System.Windows.Forms.TextBox textImage;
		private System.Windows.Forms.Label labelIndex;
		private System.Windows.Forms.NumericUpDown numericIndex;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonChange;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> Preferences handed to every Shortcut made here </summary>
		private Preferences _prefs;

		/// <summary>
		/// The dialog's list starts with the same shortcuts as the given list.
		/// </summary>
		public ShortcutListEditDlg(ListBox list, Preferences prefs)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Used only by NewShortcut, so every shortcut built here draws at this preferences'
			// icon size.
			_prefs = prefs;
			// Both lists now hold the same Shortcut objects; no edit below changes a shortcut in
			// place, so the given list keeps its rows as they were.
			listShortcuts.Items.AddRange(list.Items);
		}

		/// <summary> The edited list of shortcuts </summary>
		public ListBox List
		{
			get
			{
				// This is the ListBox itself, not a copy, so its Items show every edit made so
				// far.
				return listShortcuts;
			}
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
			this.listShortcuts = new System.Windows.Forms.ListBox();
			this.buttonMoveUp = new System.Windows.Forms.Button();
			this.buttonMoveDown = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.textName = new System.Windows.Forms.TextBox();
			this.labelPath = new System.Windows.Forms.Label();
			this.textPath = new System.Windows.Forms.TextBox();
			this.labelImage = new System.Windows.Forms.Label();
			this.textImage = new System.Windows.Forms.TextBox();
			this.labelIndex = new System.Windows.Forms.Label();
			this.numericIndex = new System.Windows.Forms.NumericUpDown();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonChange = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericIndex)).BeginInit();
			this.SuspendLayout();
			// 
			// listShortcuts
			// 
			this.listShortcuts.IntegralHeight = false;
			this.listShortcuts.Location = new System.Drawing.Point(8, 8);
			this.listShortcuts.Name = "listShortcuts";
			this.listShortcuts.Size = new System.Drawing.Size(200, 212);
			this.listShortcuts.TabIndex = 0;
			this.listShortcuts.SelectedIndexChanged += new System.EventHandler(this.listShortcuts_SelectedIndexChanged);
			// 
			// buttonMoveUp
			// 
			this.buttonMoveUp.Location = new System.Drawing.Point(8, 228);
			this.buttonMoveUp.Name = "buttonMoveUp";
			this.buttonMoveUp.Size = new System.Drawing.Size(96, 23);
			this.buttonMoveUp.TabIndex = 1;
			this.buttonMoveUp.Text = "Move &Up";
			this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
			// 
			// buttonMoveDown
			// 
			this.buttonMoveDown.Location = new System.Drawing.Point(112, 228);
			this.buttonMoveDown.Name = "buttonMoveDown";
			this.buttonMoveDown.Size = new System.Drawing.Size(96, 23);
			this.buttonMoveDown.TabIndex = 2;
			this.buttonMoveDown.Text = "Move &Down";
			this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(216, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(200, 16);
			this.labelName.TabIndex = 3;
			this.labelName.Text = "&Name:";
			// 
			// textName
			// 
			this.textName.Location = new System.Drawing.Point(216, 24);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(200, 20);
			this.textName.TabIndex = 4;
			// 
			// labelPath
			// 
			this.labelPath.Location = new System.Drawing.Point(216, 48);
			this.labelPath.Name = "labelPath";
			this.labelPath.Size = new System.Drawing.Size(200, 16);
			this.labelPath.TabIndex = 5;
			this.labelPath.Text = "&Path:";
			// 
			// textPath
			// 
			this.textPath.Location = new System.Drawing.Point(216, 64);
			this.textPath.Name = "textPath";
			this.textPath.Size = new System.Drawing.Size(200, 20);
			this.textPath.TabIndex = 6;
			// 
			// labelImage
			// 
			this.labelImage.Location = new System.Drawing.Point(216, 88);
			this.labelImage.Name = "labelImage";
			this.labelImage.Size = new System.Drawing.Size(200, 16);
			this.labelImage.TabIndex = 7;
			this.labelImage.Text = "I&mage:";
			// 
			// textImage
			// 
			this.textImage.Location = new System.Drawing.Point(216, 104);
			this.textImage.Name = "textImage";
			this.textImage.Size = new System.Drawing.Size(200, 20);
			this.textImage.TabIndex = 8;
			// 
			// labelIndex
			// 
			this.labelIndex.Location = new System.Drawing.Point(216, 128);
			this.labelIndex.Name = "labelIndex";
			this.labelIndex.Size = new System.Drawing.Size(200, 16);
			this.labelIndex.TabIndex = 9;
			this.labelIndex.Text = "Image inde&x:";
			// 
			// numericIndex
			// 
			this.numericIndex.Location = new System.Drawing.Point(216, 144);
			this.numericIndex.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.numericIndex.Minimum = new decimal(new int[] {
			65535,
			0,
			0,
			-2147483648});
			this.numericIndex.Name = "numericIndex";
			this.numericIndex.Size = new System.Drawing.Size(80, 20);
			this.numericIndex.TabIndex = 10;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(216, 180);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(64, 23);
			this.buttonAdd.TabIndex = 11;
			this.buttonAdd.Text = "&Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonChange
			// 
			this.buttonChange.Location = new System.Drawing.Point(284, 180);
			this.buttonChange.Name = "buttonChange";
			this.buttonChange.Size = new System.Drawing.Size(64, 23);
			this.buttonChange.TabIndex = 12;
			this.buttonChange.Text = "&Change";
			this.buttonChange.Click += new System.EventHandler(this.buttonChange_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Location = new System.Drawing.Point(352, 180);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(64, 23);
			this.buttonRemove.TabIndex = 13;
			this.buttonRemove.Text = "&Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(264, 240);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 14;
			this.buttonOK.Text = "&OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(344, 240);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 15;
			this.buttonCancel.Text = "Cancel";
			// 
			// ShortcutListEditDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(424, 272);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonChange);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.numericIndex);
			this.Controls.Add(this.labelIndex);
			this.Controls.Add(this.textImage);
			this.Controls.Add(this.labelImage);
			this.Controls.Add(this.textPath);
			this.Controls.Add(this.labelPath);
			this.Controls.Add(this.textName);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonMoveDown);
			this.Controls.Add(this.buttonMoveUp);
			this.Controls.Add(this.listShortcuts);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShortcutListEditDlg";
			this.ShowInTaskbar = false;
			this.Text = "Edit List";
			((System.ComponentModel.ISupportInitialize)(this.numericIndex)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A new Shortcut from the fields.
		/// </summary>
		private Shortcut NewShortcut()
		{
			// The cast cannot overflow, since InitializeComponent limits numericIndex to -65535
			// through 65535.
			return new Shortcut(_prefs, textPath.Text, textName.Text, textImage.Text, (int)numericIndex.Value);
		}

		/// <summary>
		/// Moves the selected shortcut by offset rows, if it stays in the list.
		/// </summary>
		private void MoveSelected(int offset)
		{
			int index = listShortcuts.SelectedIndex;
			int target = index + offset;
			// Example with 10 rows: row 9 moved by +1 gives target 10, which is not below Count,
			// so nothing moves. Row 0 moved by -1 gives -1 and is also left, as is no selection.
			if ((index != -1) && (target >= 0) && (target < listShortcuts.Items.Count))
			{
				object sc = listShortcuts.Items[index];
				listShortcuts.Items.RemoveAt(index);
				listShortcuts.Items.Insert(target, sc);
				// Reselecting raises SelectedIndexChanged, which refills the fields, and lets
				// repeated clicks keep moving the same shortcut.
				listShortcuts.SelectedIndex = target;
			}
		}

		#region Event Handlers

		/// <summary>
		/// The fields show the selected shortcut.
		/// </summary>
		private void listShortcuts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Shortcut sc = (Shortcut)listShortcuts.SelectedItem;
			// With no selection the fields keep what they last showed, and Add still builds from
			// them.
			if (sc != null)
			{
				textName.Text = sc.Name;
				textPath.Text = sc.Path;
				textImage.Text = sc.ImagePath;
				numericIndex.Value = sc.ImageIndex;
			}
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			listShortcuts.Items.Add(NewShortcut());
		}

		private void buttonChange_Click(object sender, System.EventArgs e)
		{
			int index = listShortcuts.SelectedIndex;
			if (index != -1)
			{
				// A new object replaces the entry, so the old Shortcut, which may still sit in the
				// given list, is untouched.
				listShortcuts.Items[index] = NewShortcut();
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			int index = listShortcuts.SelectedIndex;
			if (index != -1)
			{
				listShortcuts.Items.RemoveAt(index);
			}
		}

		private void buttonMoveUp_Click(object sender, System.EventArgs e)
		{
			MoveSelected(-1);
		}

		private void buttonMoveDown_Click(object sender, System.EventArgs e)
		{
			MoveSelected(1);
		}

		#endregion
	}
}
