using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FinderBar
{
	/// <summary>
	/// One row of the bar: the path that Navigate goes to, the name drawn beside the icon, and
	/// the file and index that the icon is taken from. The icon is taken on first draw at the
	/// icon size of the shared Preferences; Dispose frees it, so the next draw takes it again.
	/// </summary>
	public class Shortcut : IDisposable
	{
		private Preferences _prefs;
		private string _path;
		private string _name;
		private string _imagePath;
		private int _imageIndex;
		private Bitmap _image = null;

		public Shortcut(Preferences prefs, string path, string name, string imagePath, int imageIndex)
		{
			_prefs = prefs;
			_path = path;
			_name = name;
			_imagePath = imagePath;
			_imageIndex = imageIndex;
		}

		/// <summary> File system path or shell "::{...}" name to navigate to </summary>
		public string Path
		{
			get
			{
				return _path;
			}
		}

		/// <summary> Name shown in the row </summary>
		public string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary> File that holds the icon, e.g. shell32.dll </summary>
		public string ImagePath
		{
			get
			{
				return _imagePath;
			}
		}

		/// <summary> Index of the icon in ImagePath </summary>
		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
		}

		/// <summary>
		/// Draws the icon at the left of the row and the name to its right, both centred in the
		/// row's height.
		/// </summary>
		public void DrawItem(Graphics g, Rectangle bounds, Font font, Brush brush)
		{
			int size = _prefs.IconSize;
			if (_image == null)
			{
				_image = LoadImage(size);
			}
			g.DrawImage(_image, bounds.Left + 2, bounds.Top + (bounds.Height - size) / 2, size, size);

			SizeF textSize = g.MeasureString(_name, font);
			g.DrawString(_name, font, brush, bounds.Left + size + 6, bounds.Top + (bounds.Height - textSize.Height) / 2);
		}

		/// <summary>
		/// Asks the Windows shell for the icon at the given size. Where none can be had (no such
		/// file, "default" from a drop, or no Windows shell) the image is a blank square.
		/// </summary>
		private Bitmap LoadImage(int size)
		{
			IntPtr[] icons = new IntPtr[1];
			int[] ids = new int[1];
			try
			{
				if (PrivateExtractIcons(_imagePath, _imageIndex, size, size, icons, ids, 1, 0) == 1 && icons[0] != IntPtr.Zero)
				{
					using (Icon icon = Icon.FromHandle(icons[0]))
					{
						Bitmap bitmap = icon.ToBitmap();
						DestroyIcon(icons[0]);
						return bitmap;
					}
				}
			}
			catch
			{
			}
			return new Bitmap(size, size);
		}

		public void Dispose()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}

		public override string ToString()
		{
			return _name;
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern uint PrivateExtractIcons(string lpszFile, int nIconIndex, int cxIcon, int cyIcon, IntPtr[] phicon, int[] piconid, uint nIcons, uint flags);

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);
	}
}
