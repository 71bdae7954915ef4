/*
 * Implements a vertical Explorer band that lists folder shortcuts and navigates the attached
 * Explorer window to whichever one is selected. The list is read from a line-based config file
 * under the user's application data folder when the band loads. A default set is built and written
 * whenever that file cannot be opened or its header cannot be parsed. A single Preferences
 * instance is handed to every Shortcut and to the edit dialog, so an icon size change here is
 * visible to them. The _navigatedFromList flag links list clicks to the browser's DocumentComplete
 * event, so the highlight stays only for navigations that started in the bar.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

using BandObjectLib;
using SHDocVw;

namespace FinderBar
{
    #region Preferences
    /// <summary>
    /// Mutable holder for display settings, shared by reference. LoadConfig and SaveConfig read and
    /// write IconSize; the font is kept on the list box itself.
    /// </summary>
    public class Preferences
    {
        public int IconSize
        {
            get
            {
                return _iconSize;
            }
            set
            {
                _iconSize = value;
            }
        }

        public string FontName
        {
            get
            {
                return _fontName;
            }
            set
            {
                _fontName = value;
            }
        }

        public float FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }

        /// <summary>
        /// Used when no config is loaded; rows are then sized to this value plus 4, which gives 36.
        /// </summary>
        private int _iconSize = 32;
        private string _fontName = "Microsoft Sans Serif";
        private float _fontSize = 8.25f;
    }
    #endregion
    #region FinderBar
    [GuidAttribute("22E710B1-BA2D-4cd5-99C4-9081B8105A20")]
	[BandObject("Finder Bar\tCtrl+S", BandObjectStyle.Vertical, HelpText="A Folder Shortcut Bar")]
	public partial class FinderBar : BandObject
	{
        #region SystemFolders
        /// <summary>
        /// Shell parsing names of the form "::{GUID}" that Explorer.Navigate accepts as paths.
        /// ControlPanel is nested under MyComputer, joined with a backslash.
        /// </summary>
        public class SystemFolders
        {
            public const string MyComputer = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";
            public const string MyDocuments = "::{450D8FBA-AD25-11D0-98A8-0800361B1103}";
            public const string ControlPanel = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}\\::{21EC2020-3AEA-1069-A2DD-08002B30309D}";
            public const string NetworkNeighbourhood = "::{208D2C60-3AEA-1069-A2D7-08002B30309D}";
            public const string RecycleBin = "::{645FF040-5081-101B-9F08-00AA002F954E}";
        }
        #endregion

        /// <summary> Version of the configuration file format </summary>
        private const int FileVersion = 4;

        /// <summary> ListBox that contains a list of shortcuts </summary>
        private System.Windows.Forms.ListBox listBox1;
        
        /// <summary> Right-click context menu </summary>
        private System.Windows.Forms.ContextMenu contextMenu1;
        
        /// <summary> Opens a dialog to edit the list of shortcuts </summary>
        private System.Windows.Forms.MenuItem menuEdit;
        
        /// <summary> Menu separator </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        
        /// <summary> This menu item contain the popup menu to set icon size </summary>
        private System.Windows.Forms.MenuItem menuIconSize;

		/// <summary> If true, the last selection changed event was due to
		/// a user click on the bar </summary>
		private bool _navigatedFromList = false;

        /// <summary> Object that stores the application preferences </summary>
        private Preferences _prefs = new Preferences();

        /// <summary> Object to be dragged to new position in list </summary>
        private object _dragObject = null;

        /// <summary> Whether a drag has started </summary>
        private bool _dragStarted = false;

        /// <summary> Index to be moved </summary>
        private int _dragLastIndex = -1;
        
        private System.Windows.Forms.MenuItem menuIconSize16;
        private System.Windows.Forms.MenuItem menuIconSize24;
        private System.Windows.Forms.MenuItem menuIconSize32;
        private System.Windows.Forms.MenuItem menuIconSize48;
        private System.Windows.Forms.MenuItem menuIconSize64;
        private System.Windows.Forms.MenuItem menuIconSize72;
        private System.Windows.Forms.MenuItem menuIconSize96;
        private System.Windows.Forms.MenuItem menuIconSize128;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuSave;
        private System.Windows.Forms.MenuItem menuReload;
        private System.Windows.Forms.MenuItem menuFont;

        /// <summary> Local path of the folder shown in the explorer window </summary>
        private string CurrentDir
        {
            get
            {
                try
                {
                    Uri uri = new Uri(Explorer.LocationURL, true);
                    return uri.LocalPath;
                }
                catch
                {
                    return "";
                }
            }
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Explorer is not yet available here, so the DocumentComplete hookup waits for
		/// ExplorerAttached.
		/// </summary>
		public FinderBar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Handle ExplorerAttached
            this.ExplorerAttached += new EventHandler(this.ExplorerAttachedHandler);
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

		/// <summary>
		/// A navigation started from the list sets _navigatedFromList, so its DocumentComplete keeps
		/// the highlight. Any other navigation clears the selection, so no row stays highlighted
		/// after the window moves elsewhere.
		/// </summary>
		private void Explorer_DocumentComplete(object frame, ref object urlObj)
		{
			if ( _navigatedFromList )
			{
				// The flag is reset so that only one DocumentComplete is skipped per list click;
				// the next one clears the highlight.
				_navigatedFromList = false;
				return;
			}
            // Clearing the selection raises SelectedIndexChanged with no selected item, and that
            // handler then navigates nowhere.
            listBox1.SelectedIndex = -1;
		}

		/// <summary>
		/// Hands the browser on once Explorer is known: its DocumentComplete reaches
		/// Explorer_DocumentComplete.
		/// </summary>
		private void ExplorerAttachedHandler(object sender, EventArgs e)
		{
			Explorer.DocumentComplete += new DWebBrowserEvents2_DocumentCompleteEventHandler(this.Explorer_DocumentComplete);
		}

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuEdit = new System.Windows.Forms.MenuItem();
            this.menuSave = new System.Windows.Forms.MenuItem();
            this.menuReload = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuIconSize = new System.Windows.Forms.MenuItem();
            this.menuIconSize16 = new System.Windows.Forms.MenuItem();
            this.menuIconSize24 = new System.Windows.Forms.MenuItem();
            this.menuIconSize32 = new System.Windows.Forms.MenuItem();
            this.menuIconSize48 = new System.Windows.Forms.MenuItem();
            this.menuIconSize64 = new System.Windows.Forms.MenuItem();
            this.menuIconSize72 = new System.Windows.Forms.MenuItem();
            this.menuIconSize96 = new System.Windows.Forms.MenuItem();
            this.menuIconSize128 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuFont = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.AllowDrop = true;
            this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox1.ContextMenu = this.contextMenu1;
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox1.IntegralHeight = false;
            this.listBox1.ItemHeight = 33;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(150, 324);
            this.listBox1.TabIndex = 0;
            this.listBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseDown);
            this.listBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBox1_DragDrop);
            this.listBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseUp);
            this.listBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseMove);
            this.listBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBox1_DragEnter);
            this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEdit,
            this.menuSave,
            this.menuReload,
            this.menuItem1,
            this.menuIconSize,
            this.menuFont,
            this.menuItem2,
            this.menuAbout});
            // 
            // menuEdit
            // 
            this.menuEdit.Index = 0;
            this.menuEdit.Text = "&Edit List...";
            this.menuEdit.Click += new System.EventHandler(this.menuEdit_Click);
            // 
            // menuSave
            // 
            this.menuSave.Index = 1;
            this.menuSave.Text = "&Save Configuration";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // menuReload
            // 
            this.menuReload.Index = 2;
            this.menuReload.Text = "&Reload Configuration";
            this.menuReload.Click += new System.EventHandler(this.menuReload_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // menuIconSize
            // 
            this.menuIconSize.Index = 4;
            this.menuIconSize.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuIconSize16,
            this.menuIconSize24,
            this.menuIconSize32,
            this.menuIconSize48,
            this.menuIconSize64,
            this.menuIconSize72,
            this.menuIconSize96,
            this.menuIconSize128});
            this.menuIconSize.Text = "&Icon Size";
            this.menuIconSize.Popup += new System.EventHandler(this.menuIconSize_Popup);
            // 
            // menuIconSize16
            // 
            this.menuIconSize16.Index = 0;
            this.menuIconSize16.Text = "16x16";
            this.menuIconSize16.Click += new System.EventHandler(this.menuIconSize16_Click);
            // 
            // menuIconSize24
            // 
            this.menuIconSize24.Index = 1;
            this.menuIconSize24.Text = "24x24";
            this.menuIconSize24.Click += new System.EventHandler(this.menuIconSize24_Click);
            // 
            // menuIconSize32
            // 
            this.menuIconSize32.Index = 2;
            this.menuIconSize32.Text = "32x32";
            this.menuIconSize32.Click += new System.EventHandler(this.menuIconSize32_Click);
            // 
            // menuIconSize48
            // 
            this.menuIconSize48.Index = 3;
            this.menuIconSize48.Text = "48x48";
            this.menuIconSize48.Click += new System.EventHandler(this.menuIconSize48_Click);
            // 
            // menuIconSize64
            // 
            this.menuIconSize64.Index = 4;
            this.menuIconSize64.Text = "64x64";
            this.menuIconSize64.Click += new System.EventHandler(this.menuIconSize64_Click);
            // 
            // menuIconSize72
            // 
            this.menuIconSize72.Index = 5;
            this.menuIconSize72.Text = "72x72";
            this.menuIconSize72.Click += new System.EventHandler(this.menuIconSize72_Click);
            // 
            // menuIconSize96
            // 
            this.menuIconSize96.Index = 6;
            this.menuIconSize96.Text = "96x96";
            this.menuIconSize96.Click += new System.EventHandler(this.menuIconSize96_Click);
            // 
            // menuIconSize128
            // 
            this.menuIconSize128.Index = 7;
            this.menuIconSize128.Text = "128x128";
            this.menuIconSize128.Click += new System.EventHandler(this.menuIconSize128_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 6;
            this.menuItem2.Text = "-";
            // 
            // menuAbout
            // 
            this.menuAbout.Index = 7;
            this.menuAbout.Text = "&About Finder Bar...";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuFont
            // 
            this.menuFont.Index = 5;
            this.menuFont.Text = "Select &Font";
            this.menuFont.Click += new System.EventHandler(this.menuFont_Click);
            // 
            // FinderBar
            // 
            this.Controls.Add(this.listBox1);
            this.MinSize = new System.Drawing.Size(150, 24);
            this.Name = "FinderBar";
            this.Size = new System.Drawing.Size(150, 324);
            this.Title = "Finder Bar";
            this.Load += new System.EventHandler(this.FinderBar_Load);
            this.ResumeLayout(false);

        }
        #endregion

        #region Preferences

        /// <summary>
        /// Reads the file in this order: the format version, the icon size, the font name and size
        /// (version 4 and later only), then groups of four lines per shortcut giving path, name,
        /// image file and image index. Items are only appended, never cleared, so callers that
        /// reload must clear the list first.
        /// </summary>
        public void LoadConfig()
		{
            try
            {
                using (StreamReader reader = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Finder Bar\config.cfg"))
                {
                    string path;
                    string name;
                    string image;
                    int imageIndex = -1;
                    Shortcut sc;

                    // An empty or missing file makes this throw, which sends control to the
                    // default list below.
                    int fileVersion = int.Parse(reader.ReadLine());
                    _prefs.IconSize = int.Parse(reader.ReadLine());
                    // Files older than version 4 have no font lines, so the list keeps its current
                    // font for them.
                    if (fileVersion >= 4)
                    {
                        string fontName = reader.ReadLine();
                        // Parsed through decimal with the current culture, which matches how
                        // SaveConfig formats the float on the same machine; "8.25" becomes 8.25f.
                        float fontSize = (float)decimal.Parse(reader.ReadLine());
                        listBox1.Font = new Font(fontName, fontSize);
                    }
                    // Row height is the icon size plus a 4 px margin, the same rule the icon size
                    // menu handlers use.
                    listBox1.ItemHeight = _prefs.IconSize + 4;

                    do
                    {
                        // Reset on each pass so that a failed group ends the loop instead of
                        // repeating the previous shortcut.
                        sc = null;
                        try
                        {
                            path = reader.ReadLine();
                            name = reader.ReadLine();
                            image = reader.ReadLine();
                            // At end of file ReadLine returns null and int.Parse throws; the catch
                            // leaves sc null and reading stops. A non-numeric index also ends
                            // reading, and any groups after it are dropped.
                            imageIndex = int.Parse(reader.ReadLine());

                            if ((path != null) && (name != null) && (image != null))
                            {
                                sc = new Shortcut(_prefs, path, name, image, imageIndex);
                                listBox1.Items.Add(sc);
                            }
                        }
                        catch
                        {
                        }
                    }
                    while (sc != null);
                }
            }
            catch (Exception)
            {
                // Reached when the file cannot be opened or its header is malformed. Desktop uses
                // a real file system path; the other entries use shell names, each paired with an
                // icon file and index for Shortcut.
                Shortcut sc = new Shortcut(_prefs, Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Desktop", "shell32.dll", 35);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, SystemFolders.MyDocuments, "My Documents", "shell32.dll", 235);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, SystemFolders.MyComputer, "My Computer", "shell32.dll", 16);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, SystemFolders.NetworkNeighbourhood, "My Network Places", "shell32.dll", 18);
                listBox1.Items.Add(sc);
                // Appends a sub-path to the network shell name, so Navigate opens a child of that
                // folder.
                sc = new Shortcut(_prefs, SystemFolders.NetworkNeighbourhood + "\\EntireNetwork", "Entire Network", "shell32.dll", 14);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, SystemFolders.ControlPanel, "Control Panel", "shell32.dll", 137);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, "::{2227A280-3AEA-1069-A2DE-08002B30309D}", "Printers and Faxes", "shell32.dll", 138);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, "::{7007ACC7-3202-11D1-AAD2-00805FC1270E}", "Network Connections", "shell32.dll", 175);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, "::{D6277990-4C6A-11CF-8D87-00AA0060F5BF}", "Scheduled Tasks", @"mstask.dll", 100);
                listBox1.Items.Add(sc);
                sc = new Shortcut(_prefs, SystemFolders.RecycleBin, "Recycle Bin", "shell32.dll", 32);
                listBox1.Items.Add(sc);
                listBox1.ItemHeight = _prefs.IconSize + 4;

                // Writes the defaults out so the next load finds a valid file.
                this.SaveConfig();
            }
		}

		/// <summary>
		/// Writes the layout that LoadConfig reads, always as version 4 with the font lines
		/// included. Every item is cast to Shortcut. A missing folder is created and the save
		/// retried; other exceptions reach the caller.
		/// </summary>
		public void SaveConfig()
		{
            try
            {
                using (StreamWriter writer = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Finder Bar\config.cfg"))
                {
                    writer.WriteLine(FileVersion);
                    writer.WriteLine(_prefs.IconSize);
                    writer.WriteLine(listBox1.Font.Name);
                    // Written in the default float format, which LoadConfig reads back with
                    // decimal.Parse.
                    writer.WriteLine(listBox1.Font.Size);
                    for (int j = 0; j < listBox1.Items.Count; j++)
                    {
                        Shortcut sc = (Shortcut)listBox1.Items[j];
                        writer.WriteLine(sc.Path);
                        writer.WriteLine(sc.Name);
                        writer.WriteLine(sc.ImagePath);
                        writer.WriteLine(sc.ImageIndex);
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
                // Creates "Finder Bar" under application data, then calls itself again to write
                // the file.
                DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                di.CreateSubdirectory("Finder Bar");
                this.SaveConfig();
            }
		}

		#endregion

		#region Event Handlers

        /// <summary>
        /// Populates the list as soon as the band is loaded.
        /// </summary>
        private void FinderBar_Load(object sender, System.EventArgs e)
        {
            this.LoadConfig();
        }

        private void FinderBar_Closed(object sender, System.EventArgs e)
		{
		}	

		private void listBox1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{	
			// Offers Link for any data; the drop handler itself filters for file drops.
			e.Effect = DragDropEffects.Link;
		}
		
		/// <summary>
		/// Only the first dropped path is used, as both path and display name, with image "default"
		/// and index 1. The drop point is converted from screen to list coordinates. An index of -1
		/// (below the last row) appends; otherwise the new item is inserted above the row under the
		/// cursor. The change is not saved until SaveConfig runs.
		/// </summary>
		private void listBox1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				if ( e.Data.GetDataPresent(DataFormats.FileDrop) ) 
				{
					Console.WriteLine("Doing File Drop");

					Array files = (Array)e.Data.GetData(DataFormats.FileDrop);

					string path = (string)files.GetValue(0);

					Shortcut sc = new Shortcut(_prefs, path, path, "default", 1);
                    int index = listBox1.IndexFromPoint(listBox1.PointToClient(new Point(e.X, e.Y)));

                    if (index == -1)
                        listBox1.Items.Add(sc);
                    else
                    {
                        listBox1.Items.Insert(index, sc);
                    }
                }
			}
			catch (Exception ex)
			{
				// Any failure, such as a bad cast of the drop data, is reported without ending the
				// drag handler.
				MessageBox.Show(ex.Message);
			}
		}	

		private void listBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int index = listBox1.SelectedIndex;
			if ( index != -1 )
			{
				_dragObject = listBox1.Items[ index ];
				_dragStarted = true;
				_dragLastIndex = index;
			}
		}
		
		private void listBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p = Cursor.Position;
			p = listBox1.PointToClient( p );
			int index = listBox1.IndexFromPoint( p );
		}
		
		private void listBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( _dragStarted )
			{
				_dragStarted = false;
			}
		}

		/// <summary>
		/// Navigates the explorer window to the shortcut path, which is a file system path or a
		/// shell "::{...}" name. _navigatedFromList is set only after Navigate returns.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // When the selection has been cleared, SelectedItem is null, sc.Path throws inside the
            // try, and nothing happens.
            Shortcut sc = (Shortcut)listBox1.SelectedItem;
			object o = null;
			try
			{
				Explorer.Navigate(sc.Path, ref o, ref o, ref o, ref o );
				// Set only when Navigate did not throw, so a failed navigation cannot make a later
				// DocumentComplete keep the highlight.
				_navigatedFromList = true;
			}
			catch
			{
			}	
		}

		/// <summary>
		/// The list is owner-drawn. A selected row gets the Control background and other rows the
		/// Window background, and Shortcut draws the icon and text. An index of -1, used for an
		/// empty list, draws nothing, and drawing errors are swallowed so that painting continues.
		/// </summary>
		private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			try
			{
				if ( e.Index >= 0 )
				{
					Graphics g = e.Graphics;
					Shortcut sc = (Shortcut)listBox1.Items[e.Index];
					if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
						g.FillRectangle( SystemBrushes.Control, e.Bounds );
					else
						g.FillRectangle( SystemBrushes.Window, e.Bounds );

					sc.DrawItem(g, e.Bounds, e.Font, _textBrush);
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Static brushes are shared by every band instance and take the system colour at the
        /// moment the type is initialised.
        /// </summary>
        private static SolidBrush _textBrush = new SolidBrush(SystemColors.WindowText);
        private static SolidBrush _fillBrush = new SolidBrush(SystemColors.Control);

        #endregion

		/// <summary>
		/// The dialog receives the live list box and the shared preferences. Only on OK is the list
		/// replaced with the dialog's items; nothing is saved until SaveConfig runs.
		/// </summary>
		private void menuEdit_Click(object sender, System.EventArgs e)
		{
			using ( ShortcutListEditDlg dlg = new ShortcutListEditDlg( this.listBox1, this._prefs) )
			{
				if ( dlg.ShowDialog() == DialogResult.OK )
				{
					listBox1.BeginUpdate();
					listBox1.Items.Clear();
					listBox1.Items.AddRange( dlg.List.Items );
					listBox1.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Clears every check mark, then checks the entry whose position matches the current size,
		/// from 16 at index 0 to 128 at index 7. Any other size leaves nothing checked.
		/// </summary>
		private void menuIconSize_Popup(object sender, System.EventArgs e)
		{
			if ( sender is MenuItem )
			{
				MenuItem menu = (MenuItem)sender;
				foreach ( MenuItem item in menu.MenuItems )
				{
					item.Checked = false;
				}

				switch ( this._prefs.IconSize )
				{
					case 16:
						menu.MenuItems[0].Checked = true;
						break;
					case 24:
						menu.MenuItems[1].Checked = true;
						break;
					case 32:
						menu.MenuItems[2].Checked = true;
						break;
					case 48:
						menu.MenuItems[3].Checked = true;
						break;
					case 64:
						menu.MenuItems[4].Checked = true;
						break;
					case 72:
						menu.MenuItems[5].Checked = true;
						break;
					case 96:
						menu.MenuItems[6].Checked = true;
						break;
					case 128:
						menu.MenuItems[7].Checked = true;
						break;
					default:
						break;
				}
			}		
		}

        private void menuIconSize16_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 16;
            // Row height is the icon size plus 4 (16 + 4 = 20), matching what LoadConfig sets.
            listBox1.ItemHeight = 20;
            ReloadImages();
        }

        private void menuIconSize24_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 24;
            listBox1.ItemHeight = 28;
            ReloadImages();
        }

        private void menuIconSize32_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 32;
            listBox1.ItemHeight = 36;
            ReloadImages();
        }

        private void menuIconSize48_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 48;
            listBox1.ItemHeight = 52;
            ReloadImages();
        }

        private void menuIconSize64_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 64;
            listBox1.ItemHeight = 68;
            ReloadImages();
        }

        private void menuIconSize72_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 72;
            listBox1.ItemHeight = 76;
            ReloadImages();
        }

        private void menuIconSize96_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 96;
            listBox1.ItemHeight = 100;
            ReloadImages();
        }

        private void menuIconSize128_Click(object sender, System.EventArgs e)
        {
            this._prefs.IconSize = 128;
            listBox1.ItemHeight = 132;
            ReloadImages();
        }

        /// <summary>
        /// Calls Dispose on each Shortcut but leaves it in the list, so the same objects are drawn
        /// again at the new _prefs.IconSize.
        /// </summary>
        private void ReloadImages()
        {
            foreach (Shortcut sc in listBox1.Items)
            {
                sc.Dispose();
            }
        }

        private void menuAbout_Click(object sender, System.EventArgs e)
        {
            // The version is passed as a string and appears as "FinderBar v0.1.3" in the dialog.
            using (AboutForm dlg = new AboutForm("0.1.3"))
            {
                dlg.ShowDialog();
            }
        }

        private void menuSave_Click(object sender, System.EventArgs e)
        {
            SaveConfig();
        }
        private void menuReload_Click(object sender, System.EventArgs e)
        {
            // The list is cleared first because LoadConfig only appends. BeginUpdate and EndUpdate
            // hold off repainting until the reload finishes, and a missing file brings back and
            // saves the default list.
            this.listBox1.BeginUpdate();
            this.listBox1.Items.Clear();
            LoadConfig();
            this.listBox1.EndUpdate();
        }

        private void menuFont_Click(object sender, System.EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = this.listBox1.Font;
            dlg.ShowColor = false;
            dlg.ShowEffects = false;

            // Any result other than Cancel applies the font. Row height stays at icon size plus 4,
            // and the font is stored only when SaveConfig next writes listBox1.Font.
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                this.listBox1.Font = dlg.Font;
            }
        }
    }
    #endregion

}
