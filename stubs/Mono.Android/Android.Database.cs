// Stand-in for the Android platform: Android.Database (cursors and data-set observers).
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Database
{
	/// <summary>
	/// This stub's cursor interface declares no members, unlike Android's, which has cursor
	/// movement and column getters.
	/// </summary>
	public interface ICursor : IJavaObject
	{
	}

	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged () { }
		public virtual void OnInvalidated () { }
	}

	public class MatrixCursor : Java.Lang.Object, ICursor
	{
		internal readonly string[] Columns;
		internal readonly List<Java.Lang.Object[]> Rows = new List<Java.Lang.Object[]> ();
		public MatrixCursor (string[] columnNames) { Columns = columnNames; }

		public RowBuilder NewRow ()
		{
			var row = new Java.Lang.Object[Columns.Length];
			Rows.Add (row);
			return new RowBuilder (row);
		}

		public class RowBuilder : Java.Lang.Object
		{
			readonly Java.Lang.Object[] row;
			int index;
			internal RowBuilder (Java.Lang.Object[] row) { this.row = row; }
			public RowBuilder Add (Java.Lang.Object columnValue)
			{
				if (index == row.Length)
					throw new Java.Lang.IllegalStateException ("No more columns left.");
				row[index++] = columnValue;
				return this;
			}
		}
	}
}
