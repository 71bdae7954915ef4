// Stand-in for BandObjectLib, the COM band-object library through which Windows Explorer hosts
// a bar, which this machine lacks. Only the members that FinderBar and the ExplorerHost
// stand-in call are here; on Windows the real BandObjectLib takes its place.
using System;
using System.Drawing;
using System.Windows.Forms;
using SHDocVw;

namespace BandObjectLib
{
	/// <summary>
	/// A bar that an Explorer window hosts. The window hands in its browser through SetSite.
	/// </summary>
	public class BandObject : UserControl
	{
		private string _title = "";
		private Size _minSize = Size.Empty;
		private WebBrowserClass _explorer = null;

		/// <summary> Raised once the window's browser is known as Explorer </summary>
		public event EventHandler ExplorerAttached;

		/// <summary> Caption the window shows above the bar </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		/// <summary> Least size the window gives the bar </summary>
		public Size MinSize
		{
			get
			{
				return _minSize;
			}
			set
			{
				_minSize = value;
			}
		}

		/// <summary> Browser of the window that the bar is sited in </summary>
		public WebBrowserClass Explorer
		{
			get
			{
				return _explorer;
			}
		}

		/// <summary>
		/// What Explorer's IObjectWithSite.SetSite does for a band: the site is the window's
		/// browser, which becomes Explorer before ExplorerAttached is raised.
		/// </summary>
		public void SetSite(object site)
		{
			_explorer = (WebBrowserClass)site;
			if (ExplorerAttached != null)
				ExplorerAttached(this, EventArgs.Empty);
		}
	}

	/// <summary> How Explorer shows a band </summary>
	public enum BandObjectStyle
	{
		Vertical = 1
	}

	/// <summary>
	/// Names a band and the way Explorer shows it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class BandObjectAttribute : Attribute
	{
		private string _helpText = "";

		/// <summary>
		/// Registration reads the name and style on Windows; nothing registers a band here.
		/// </summary>
		public BandObjectAttribute(string name, BandObjectStyle style)
		{
		}

		public string HelpText
		{
			get
			{
				return _helpText;
			}
			set
			{
				_helpText = value;
			}
		}
	}
}
