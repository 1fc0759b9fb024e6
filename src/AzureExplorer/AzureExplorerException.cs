using System;
using System.Windows.Forms;

namespace AzureExplorer
{
	/// <summary>
	/// Exceptions for the Azure Explorer application
	/// </summary>
	class AzureExplorerException: System.ApplicationException
	{
		/// <summary>
		/// The prefix is prepended, so "disk full" becomes "AzureExplorerException:disk full".
		/// </summary>
		public AzureExplorerException(string msg): base("AzureExplorerException:" + msg)
		{
		}
	}
}
