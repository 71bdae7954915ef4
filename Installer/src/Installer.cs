namespace FinderBar
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Configuration.Install;
	using System.Reflection;
	using System.Runtime.InteropServices; // RegistrationServices
	using Microsoft.Win32;

	/// <summary>
	/// RunInstaller lets installutil and setup projects run this class.
	/// </summary>
	[RunInstaller(true)]
	public class Installer : System.Configuration.Install.Installer
	{
		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall (savedState);

			RegistrationServices r = new RegistrationServices();
			r.UnregisterAssembly(FinderBarAssembly);

		    InvalidateExplorerBarsList();
		}

		public static void Main()
		{
		}

		private Assembly FinderBarAssembly
		{
			get
			{
				// The load fails unless this exact version and public key token are present.
				return System.AppDomain.CurrentDomain.Load(
                    "FinderBar, Version=0.1.3.0, " +
				    "Culture=neutral, PublicKeyToken=9f2a3151ca5faa90, Custom=null");
			}
		}
		
		/// <summary>
		/// Registration runs only after the whole install commits, so a rolled-back install leaves
		/// no COM entries behind.
		/// </summary>
		protected override void OnCommitted(IDictionary savedState)
		{
			base.OnCommitted(savedState);

			RegistrationServices r = new RegistrationServices();
			r.RegisterAssembly(FinderBarAssembly, AssemblyRegistrationFlags.None);

		    InvalidateExplorerBarsList();			
		}


		protected void InvalidateExplorerBarsList()
		{
			try
			{
				RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
				    "Software\\Microsoft\\Windows\\CurrentVersion\\" +
				    "Explorer\\Discardable\\PostSetup\\" +
				    "Component Categories", true);

				// Explorer rebuilds its cached toolbar lists when this Enum key is gone. A missing
				// category key is skipped; any other failure is swallowed by the empty catch, so
				// install and uninstall still complete.
				RegistryKey rkSub = rk.OpenSubKey("{00021493-0000-0000-C000-000000000046}", true);
				if (rkSub != null)
				{
					rkSub.DeleteSubKey("Enum", false /*don't error if it doesn't exist*/);
					rkSub.Close();
				}

				rkSub = rk.OpenSubKey("{00021494-0000-0000-C000-000000000046}", true);
				if (rkSub != null)
				{
					rkSub.DeleteSubKey("Enum", false /*don't error if it doesn't exist*/);
					rkSub.Close();
				}

				rk.Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
