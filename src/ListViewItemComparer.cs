using System;
using System.Collections;
using System.Windows.Forms;

namespace RDesk
{
	/// <summary>
	/// 検索結果一覧の列ソート用比較クラス
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		public int colType = 0;			// 列の種類（0:文字列）
		public int colNumber = 0;		// 比較する列番号
		public bool sortDir = true;		// true:昇順 false:降順

		/// <summary>
		/// Compares the text of subitem colNumber with the culture-aware String.Compare and negates
		/// the result for descending order. A failed cast or a missing column makes the two items
		/// compare equal.
		/// </summary>
		public int Compare(object x, object y)
		{
			int nRet = 0;

			try
			{
				ListViewItem itemX = (ListViewItem)x;
				ListViewItem itemY = (ListViewItem)y;

				nRet = String.Compare(itemX.SubItems[colNumber].Text, itemY.SubItems[colNumber].Text);
				if (!sortDir)
				{
					nRet = -nRet;
				}
			}
			catch (Exception)
			{
				nRet = 0;
			}

			return nRet;
		}
	}
}
