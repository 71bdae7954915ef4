/*
 * Runs the bar inside an ExplorerHost window and checks it end to end. Each test starts with no
 * config file, or writes its own before opening the host. It then drives the bar's ListBox, its
 * context menu or the edit dialog, and checks the rows, the row height and the config file's
 * lines. Protected handlers are called by reflection. Application.DoEvents delivers the browser's
 * posted DocumentComplete.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FinderBar.Tests
{
	/// <summary>
	/// Each test opens the bar as the ExplorerHost stand-in does, from the config file that the
	/// test leaves (none, or one of its own).
	/// </summary>
	public class FinderBarTests : IDisposable
	{
		private string _configPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Finder Bar/config.cfg");
		private ExplorerHost.ExplorerHost _host;
		private FinderBar _bar;
		private ListBox _list;

		public FinderBarTests()
		{
			// xUnit makes a new instance for each test, so this runs before every test.
			if (File.Exists(_configPath))
				File.Delete(_configPath);
		}

		public void Dispose()
		{
			_host.Dispose();
		}

		private void Open(string config)
		{
			if (config != null)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(_configPath));
				File.WriteAllText(_configPath, config);
			}
			_host = new ExplorerHost.ExplorerHost();
			_host.Show();
			Application.DoEvents();
			// The search takes in child controls, since the bar sits inside panelBar rather than
			// directly on the form.
			_bar = (FinderBar)_host.Controls.Find("finderBar", true)[0];
			_list = (ListBox)_bar.Controls[0];
		}

		private MenuItem Menu(int index)
		{
			// Menu 1 saves, menu 2 reloads, and menu 4 is the icon-size submenu, whose item 2 is
			// the default 32, item 3 is 48 and item 7 is 128.
			return _list.ContextMenu.MenuItems[index];
		}

		private static void Raise(object control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		private Shortcut Item(int index)
		{
			return (Shortcut)_list.Items[index];
		}

		[Fact]
		public void FirstStartShowsAndWritesTheDefaults()
		{
			Open(null);

			Assert.Equal(10, _list.Items.Count);
			Assert.Equal("Desktop", Item(0).Name);
			// Row height is the icon size plus 4: 32 + 4 = 36.
			Assert.Equal(36, _list.ItemHeight);
			string[] lines = File.ReadAllLines(_configPath);
			// There are four header lines, then four lines per shortcut (path, name, icon file,
			// index): 4 + 10 * 4 = 44 lines, and the tenth record starts at 4 + 9 * 4 = 40.
			Assert.Equal(4 + 10 * 4, lines.Length);
			Assert.Equal(new string[] { "4", "32", _list.Font.Name }, new string[] { lines[0], lines[1], lines[2] });
			Assert.Equal(new string[] { "::{645FF040-5081-101B-9F08-00AA002F954E}", "Recycle Bin", "shell32.dll", "32" },
				new string[] { lines[40], lines[41], lines[42], lines[43] });
		}

		[Fact]
		public void RowShowsABlankIconSquareThenTheName()
		{
			Open(null);
			Bitmap bitmap = new Bitmap(150, 36);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				Raise(_list, "OnDrawItem", new DrawItemEventArgs(g, _list.Font, new Rectangle(0, 0, 150, 36), 0, DrawItemState.None));
			}

			// Shortcut.DrawItem puts the 32-pixel icon at x = 2, covering columns 2 to 33, and
			// starts the name at x = 2 + 32 + 6 = 38.
			Assert.False(HasText(bitmap, 0, 34));
			Assert.True(HasText(bitmap, 36, 150));
		}

		private static bool HasText(Bitmap bitmap, int left, int right)
		{
			for (int x = left; x < right; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
						return true;
			return false;
		}

		[Fact]
		public void ClickNavigatesAndOnlyAForeignNavigationClearsTheHighlight()
		{
			Open(null);

			_list.SelectedIndex = 1;
			Application.DoEvents();
			Assert.Equal(FinderBar.SystemFolders.MyDocuments, _bar.Explorer.LocationURL);
			Assert.Equal(1, _list.SelectedIndex);

			object o = null;
			_bar.Explorer.Navigate("/tmp", ref o, ref o, ref o, ref o);
			Application.DoEvents();
			// A completion the bar did not start clears the selection.
			Assert.Equal("file:///tmp", _bar.Explorer.LocationURL);
			Assert.Equal(-1, _list.SelectedIndex);
		}

		private void Drop(IDataObject data, int y)
		{
			// DragEventArgs carries screen coordinates, so the client point is converted first.
			Point p = _list.PointToScreen(new Point(5, y));
			Raise(_list, "OnDragDrop", new DragEventArgs(data, 0, p.X, p.Y, DragDropEffects.All, DragDropEffects.Link));
		}

		[Fact]
		public void FileDropGoesBeforeTheRowUnderItOrLastAndOtherDataIsIgnored()
		{
			Open(null);

			Drop(new DataObject(DataFormats.FileDrop, new string[] { "/srv/a", "/srv/b" }), _list.ItemHeight + 5);
			Drop(new DataObject(DataFormats.FileDrop, new string[] { "/srv/c" }), _list.ItemHeight * 11 + 5);
			Drop(new DataObject("/srv/d"), 5);

			// The counts give one new row per file drop. The drop over row 1 makes 11 rows. The
			// drop at 11 rows + 5 falls past the last row and is appended at index 11, making 12.
			// Plain text adds nothing.
			Assert.Equal(12, _list.Items.Count);
			Assert.Equal(new object[] { "/srv/a", "/srv/a", "default", 1 }, new object[] { Item(1).Path, Item(1).Name, Item(1).ImagePath, Item(1).ImageIndex });
			Assert.Equal("/srv/c", Item(11).Path);
		}

		[Fact]
		public void EditDialogChangesItsOwnListOnly()
		{
			Open(null);
			ShortcutListEditDlg dlg = new ShortcutListEditDlg(_list, new Preferences());
			dlg.Show();

			dlg.List.SelectedIndex = 2;
			dlg.Controls["textName"].Text = "Computer";
			Click(dlg, "buttonChange");
			Click(dlg, "buttonMoveUp");
			dlg.List.SelectedIndex = 9;
			Click(dlg, "buttonMoveDown");
			Click(dlg, "buttonRemove");
			dlg.Controls["textPath"].Text = "/srv";
			Click(dlg, "buttonAdd");

			// Trace: "Computer" moves up to index 1, and Move Down on the last row does nothing.
			// Remove drops Recycle Bin, whose fields are still shown, so Add brings back a
			// "Recycle Bin" row at /srv.
			Assert.Equal("Desktop|Computer|My Documents|My Network Places|Entire Network|Control Panel|Printers and Faxes|Network Connections|Scheduled Tasks|Recycle Bin",
				Names(dlg.List));
			Assert.Equal("/srv", ((Shortcut)dlg.List.Items[9]).Path);
			Assert.Equal("My Computer", Item(2).Name);
			Assert.Equal(10, _list.Items.Count);
			dlg.Dispose();
		}

		private static void Click(Form form, string button)
		{
			((Button)form.Controls[button]).PerformClick();
		}

		private static string Names(ListBox list)
		{
			string[] names = new string[list.Items.Count];
			for (int i = 0; i < names.Length; i++)
				names[i] = list.Items[i].ToString();
			return string.Join("|", names);
		}

		[Fact]
		public void SaveThenReloadGivesBackItemsIconSizeAndFont()
		{
			Open(null);
			Menu(4).MenuItems[3].PerformClick();
			_list.Font = new Font(FontFamily.GenericSerif, 12f);
			string fontName = _list.Font.Name;
			_list.Items.RemoveAt(0);
			Menu(1).PerformClick();

			Menu(4).MenuItems[0].PerformClick();
			_list.Font = new Font(FontFamily.GenericSansSerif, 8f);
			Menu(2).PerformClick();

			string[] lines = File.ReadAllLines(_configPath);
			// The reload undoes the later choice of item 0 and the 8-point font. It brings back 48
			// (a row height of 48 + 4 = 52), the 12-point font and the nine saved rows.
			Assert.Equal(new string[] { "4", "48", fontName, "12" }, new string[] { lines[0], lines[1], lines[2], lines[3] });
			Assert.Equal(9, _list.Items.Count);
			Assert.Equal("My Documents", Item(0).Name);
			Assert.Equal(52, _list.ItemHeight);
			Assert.Equal(fontName, _list.Font.Name);
			Assert.Equal(12f, _list.Font.Size);
		}

		[Fact]
		public void ReloadStopsAtABadRecordAndFallsBackOnABadHeader()
		{
			// The "bad" index ends reading at record B, so only A is kept, and the rows are 16 + 4
			// = 20 high.
			Open("3\n16\n/a\nA\nx.dll\n1\n/b\nB\nx.dll\nbad\n/c\nC\nx.dll\n3\n");
			Assert.Equal("A", Names(_list));
			Assert.Equal(20, _list.ItemHeight);

			// An unreadable header makes the bar fall back to the ten defaults and rewrite the
			// file.
			File.WriteAllText(_configPath, "four\n");
			Menu(2).PerformClick();

			Assert.Equal(10, _list.Items.Count);
			Assert.Equal("4", File.ReadAllLines(_configPath)[0]);
		}

		[Fact]
		public void IconSizeSetsTheRowHeightAndIsTicked()
		{
			Open(null);
			Menu(4).MenuItems[7].PerformClick();
			// The submenu's popup is simulated before the ticks are read; the row height is 128 +
			// 4 = 132.
			Raise(Menu(4), "OnPopup", EventArgs.Empty);

			Assert.Equal(132, _list.ItemHeight);
			Assert.True(Menu(4).MenuItems[7].Checked);
			Assert.False(Menu(4).MenuItems[2].Checked);
		}
	}
}
