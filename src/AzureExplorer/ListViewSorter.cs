using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AzureExplorer
{
	/// <summary>
	/// ListViewItem sorter class
	/// Thank you http://support.microsoft.com/kb/319401/ja
	/// 
	/// USAGE. Here is an example using ListView once:
	/// 
	/// ListViewSorter sorter;
	/// private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
	/// {
	/// 	sorter.Column = e.Column;
	/// 	listView1.Sort();
	/// }
	/// 
	/// Here is an example using ListView twice:
	/// 
	/// ListViewSorter sorter;
	/// private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
	/// {
	/// 	sorter.Column = e.Column;
	/// 	listView1.Sort();
	/// }
	/// 
	/// private void listView2_ColumnClick(object sender, ColumnClickEventArgs e)
	/// {
	/// 	sorter.Column = e.Column;
	/// 	listView2.Sort();
	/// }
	/// </summary>
	public class ListViewSorter : IComparer
	{
		/// <summary>
		/// Comparer Modes
		/// </summary>
		public enum ComparerMode
		{
			FileAndDir,
			FileName,
			String,
			Integer,
			DateTime
		};

		private const int IL_FOLDER_CLOSE_INDEX = 4;

		private int _column;
		private SortOrder _order;
		private ComparerMode _mode;
		private ComparerMode[] _columnModes;

		public int Column
		{
			set
			{
				// Setting the current column again flips Ascending and Descending, while None
				// stays None. A new column keeps the current order.
				if (_column == value)
				{
					if (_order == SortOrder.Ascending)
						_order = SortOrder.Descending;
					else if (_order == SortOrder.Descending)
						_order = SortOrder.Ascending;
				}
				_column = value;
			}
			get
			{
				return _column;
			}
		}

		public SortOrder Order
		{
			set
			{
				_order = value;
			}
			get
			{
				return _order;
			}
		}

		public ComparerMode Mode
		{
			set
			{
				_mode = value;
			}
			get
			{
				return _mode;
			}
		}

		public ComparerMode[] ColumnModes
		{
			set
			{
				_columnModes = value;
			}
		}

		public ListViewSorter(int col, SortOrder ord, ComparerMode cmod)
		{
			_column = col;
			_order = ord;
			_mode = cmod;
		}

		public ListViewSorter()
		{
			_column = 0;
			_order = SortOrder.Ascending;
			_mode = ComparerMode.String;
		}

		/// <summary>
		/// Compare both objects
		/// </summary>
		public int Compare(object x, object y)
		{
			int compareResult = 0;
			ListViewItem listviewX, listviewY;

			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;

			// A per-column mode replaces Mode and stays stored there, so columns beyond the array
			// reuse the last mode set.
			if (_columnModes != null && _columnModes.Length > _column)
			{
				_mode = _columnModes[_column];
			}
			// Folder image index
			// FOLDER = 4
			switch (_mode)
			{
				// Rows with equal image index compare by text; otherwise a row with index 4 comes
				// first. Descending negates this, putting folders last.
				case ComparerMode.FileAndDir:
					// Always, the folder preceeds the file
					if (listviewX.ImageIndex == listviewY.ImageIndex)
					{
						compareResult = SafeNativeMethods.StrCmpLogicalW(listviewX.SubItems[_column].Text, listviewY.SubItems[_column].Text);
					}
					else
					{
						if (listviewX.ImageIndex == IL_FOLDER_CLOSE_INDEX)
						{
							compareResult = -1;
						}
						else if (listviewY.ImageIndex == IL_FOLDER_CLOSE_INDEX)
						{
							compareResult = 1;
						}
						else
						{
							compareResult = SafeNativeMethods.StrCmpLogicalW(listviewX.SubItems[_column].Text, listviewY.SubItems[_column].Text);
						}
					}
					break;
				case ComparerMode.FileName:
					// StrCmpLogicalW compares digit runs as numbers, so "file2" precedes "file10".
					compareResult= SafeNativeMethods.StrCmpLogicalW(listviewX.SubItems[_column].Text, listviewY.SubItems[_column].Text);
					break;
				case ComparerMode.String:
					compareResult = String.Compare(listviewX.SubItems[_column].Text, listviewY.SubItems[_column].Text);
					break;
				case ComparerMode.Integer:
					// Both cells must parse as Int32 or the sort throws; "10" and "3" give 7.
					compareResult = Int32.Parse(listviewX.SubItems[_column].Text)-Int32.Parse(listviewY.SubItems[_column].Text);
					break;
				case ComparerMode.DateTime:
					// Parsing uses the current culture, so cells must be in a format it accepts.
					compareResult = DateTime.Compare(DateTime.Parse(listviewX.SubItems[_column].Text), DateTime.Parse(listviewY.SubItems[_column].Text));
					break;
			}
			// With None every pair is equal, leaving row order to the sort itself.
			if (_order == SortOrder.Descending)
				compareResult = - compareResult;
			else if (_order == SortOrder.None)
				compareResult = 0;
			return compareResult;
		}
	}
}
