/*
 * Reaches the protected InvalidateExplorerBarsList through a subclass. Checks that it deletes the
 * Enum subkeys under two component-category keys in the current user's registry and keeps the
 * category keys. Also checks that a second run, with the subkeys already gone, does not throw.
 */
using Microsoft.Win32;
using Xunit;

namespace FinderBar.Tests
{
	public class InstallerTests
	{
		private class TestInstaller : Installer
		{
			public void Invalidate()
			{
				InvalidateExplorerBarsList();
			}
		}

		[Fact]
		public void InvalidateDeletesTheCachedBarListsAndBearsMissingKeys()
		{
			string categories = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Discardable\PostSetup\Component Categories\";
			string[] ids = { "{00021493-0000-0000-C000-000000000046}", "{00021494-0000-0000-C000-000000000046}" };
			foreach (string id in ids)
				Registry.CurrentUser.CreateSubKey(categories + id + @"\Enum").Close();

			new TestInstaller().Invalidate();
			new TestInstaller().Invalidate();

			foreach (string id in ids)
			{
				Assert.Null(Registry.CurrentUser.OpenSubKey(categories + id + @"\Enum"));
				Assert.NotNull(Registry.CurrentUser.OpenSubKey(categories + id));
			}
		}
	}
}
