using System;
using System.Windows.Forms;

namespace RDesk
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイント
		/// /Debug : デバッグログを出力する　/Supervisor : 設定の変更を許可する
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			bool debug = false;
			bool supervisor = false;

			// Switches match case-insensitively, so "/debug" also sets the flag. Unrecognised
			// arguments are ignored, and repeats change nothing.
			foreach (string arg in args)
			{
				if (String.Compare(arg, "/Debug", true) == 0)
				{
					debug = true;
				}
				else if (String.Compare(arg, "/Supervisor", true) == 0)
				{
					supervisor = true;
				}
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Both flags go only into the RDeskClMgr constructor, and the message loop runs with
			// that object.
			Application.Run(new RDeskClMgr(debug, supervisor));
		}
	}
}
