// Stand-in for Interop.SHDocVw, the browser object of a Windows Explorer window, which this
// machine lacks. Only the members that FinderBar and the ExplorerHost stand-in call are here,
// under the names of the interop assembly; on Windows the real Interop.SHDocVw takes its place.
using System;
using System.Windows.Forms;

namespace SHDocVw
{
	/// <summary>
	/// Raised when a navigation of the window has completed.
	/// </summary>
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object pDisp, ref object URL);

	/// <summary>
	/// The browser of one window. Navigate changes LocationURL at once, and DocumentComplete
	/// follows later from the message loop of the thread that made the browser, as a real
	/// navigation completes after Navigate has returned.
	/// </summary>
	public class WebBrowserClass
	{
		private string _locationURL = "";
		private Control _poster = new Control();

		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

		public WebBrowserClass()
		{
			_poster.CreateControl();
		}

		/// <summary>
		/// The location shown: a file: URL for a file system path, or the shell name as given.
		/// </summary>
		public string LocationURL
		{
			get
			{
				return _locationURL;
			}
		}

		/// <summary>
		/// A shell name "::{...}" stays as given; anything else must make a URL, such as an
		/// absolute path, or the Uri constructor throws and the location stays where it was.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			if (URL.StartsWith("::"))
				_locationURL = URL;
			else
				_locationURL = new Uri(URL).AbsoluteUri;
			_poster.BeginInvoke(new MethodInvoker(this.Complete));
		}

		private void Complete()
		{
			object url = _locationURL;
			if (DocumentComplete != null)
				DocumentComplete(this, ref url);
		}
	}
}
