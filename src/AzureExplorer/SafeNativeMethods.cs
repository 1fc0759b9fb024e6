using System.Runtime.InteropServices;

namespace AzureExplorer
{
	internal static class SafeNativeMethods
	{
		/// <summary>
		/// Compares two strings as Explorer orders file names: runs of digits by their value.
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern int StrCmpLogicalW(string psz1, string psz2);
	}
}
