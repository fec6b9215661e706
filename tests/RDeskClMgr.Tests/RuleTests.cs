/*
 * Checks the validation rules, refusal messages and edge cases behind the user jobs, with related
 * cases grouped in one test. The tests drive the same form as the job tests and give scripted
 * answers to each dialog in the order it appears. Ui.Messages collects every message box text, so
 * each test can assert the exact order of messages after a run of bad inputs. Each refusal is then
 * followed by the file state it must leave behind.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RDesk.Tests
{
	// The checks, codes and error paths the jobs rest on, related cases grouped.
	public class RuleTests : AppTest
	{
		static Action<Form> Fill(string control, string text)
		{
			// Types into one control of the dialog and presses OK, the usual step that provokes a
			// single refusal.
			return f => { Ui.Set(f, control, text); Ui.Press(f, "button_OK_Click"); };
		}

		[Fact]
		public void ImportPCList_RefusesBadInputAndReadsTheCsvByItsOptions()
		{
			App app = Start();
			string used = App.Csv("a.csv", "PC01,127.0.0.21,,Sales,Sato,sato");
			app.Import("Office", used);
			string bad = App.Csv("bad.csv", "PC01,127.0.0.21,,Sales,Sato,sato", "", "PC02,127.0.0.22,Sales,Sato,sato");
			// The header row is skipped only because checkBox_header is checked, and the quotes
			// around fields are removed on read.
			string quoted = App.Csv("quoted.csv", "PC,IP,MAC,DEPT,USER,ACCOUNT", "\"PC01\",\"127.0.0.21\",,\"Sales\",Sato,\"sato\"");

			// Each bad input is answered with Ui.Ok to close its message, and the dialog stays
			// open for the next try. The refusals come in this order: empty name, used name
			// "Office", empty path, missing file, a CSV already in use, then the malformed CSV.
			app.Press("button_Import_Click",
				f => Ui.Press(f, "button_OK_Click"), Ui.Ok,
				Fill("textBox_Name", "Office"), Ui.Ok,
				Fill("textBox_Name", "Other"), Ui.Ok,
				Fill("textBox_csvFile", App.Dir + "missing.csv"), Ui.Ok,
				Fill("textBox_csvFile", used), Ui.Ok,
				Fill("textBox_csvFile", bad), Ui.Ok,
				f => { Ui.Check(f, "checkBox_header", true); Ui.Check(f, "checkBox_hold", true); Fill("textBox_csvFile", quoted)(f); });

			Assert.Equal(new[] {
				"接続リスト名が入力されていません",
				"接続リスト名は既に使用されています",
				"入力ファイルパスが指定されていません",
				"入力ファイルパスが見つかりません",
				"入力ファイルは既に使用されています",
				"フォーマットが不正です   Line:3\r\n   Data[PC02,127.0.0.22,Sales,Sato,sato]" }, Ui.Messages);
			// A format error leaves no list file behind.
			Assert.False(File.Exists(App.Dir + "CL_bad.xml"));
			DataRow pc = App.Read("CL_quoted.xml").Tables["SERVERS"].Select().Single();
			Assert.Equal(new[] { "PC01", "127.0.0.21", "", "Sales", "Sato", "sato" }, pc.ItemArray.Select(v => v.ToString()));

			Directory.CreateDirectory(App.Dir + "sub");
			File.Copy(used, App.Dir + "sub/a.csv", true);
			// A second a.csv from another folder cannot reuse CL_a.xml, so it gets the first free
			// numbered name, CL_a001.xml.
			app.Import("Sub", App.Dir + "sub/a.csv");
			Assert.EndsWith("CL_a001.xml", (string)App.Read("RDeskClient.xml").Tables["CONN_LIST"].Select("NAME='Sub'")[0]["LISTPATH"]);
			Assert.True(File.Exists(App.Dir + "CL_a001.xml"));

			// No free CL_a*.xml name is left: the import fails and the registered CL_a.xml stays.
			for (int i = 2; i < 1000; i++)
			{
				// Names 001 to 999 are now all taken: 001 by the import above and 002 to 999 by
				// these empty files.
				File.WriteAllText(App.Dir + String.Format("CL_a{0:000}.xml", i), "");
			}
			Directory.CreateDirectory(App.Dir + "sub2");
			File.Copy(used, App.Dir + "sub2/a.csv", true);
			Ui.Messages.Clear();
			app.Import("Third", App.Dir + "sub2/a.csv");
			Assert.Equal(new[] { "CSVファイルの読み取りでエラーが発生しました" }, Ui.Messages);
			// The failed import must not overwrite the list already registered under CL_a.xml.
			Assert.Equal("PC01", App.Read("CL_a.xml").Tables["SERVERS"].Select().Single()["PC"]);
		}

		[Fact]
		public void EditPCList_RefusesAnEmptyOrUsedNameAndKeepsItsOwn()
		{
			App app = Start();
			app.Import("A", App.Csv("a.csv", "PC01,127.0.0.21,,Sales,Sato,sato"));
			app.Import("B", App.Csv("b.csv", "PC02,127.0.0.22,,Sales,Sato,sato"));
			app.SelectList(0);
			// An empty name is refused, and "b" is refused as used even though B differs in case.
			// Keeping the list's own name "A" is accepted without a message.
			app.Press("button_ImportEdit_Click", Fill("textBox_Name", ""), Ui.Ok, Fill("textBox_Name", "b"), Ui.Ok, Fill("textBox_Name", "A"));

			Assert.Equal(new[] { "接続リスト名が入力されていません", "接続リスト名は既に使用されています" }, Ui.Messages);
			Assert.Equal(new[] { "A", "B" }, App.Read("RDeskClient.xml").Tables["CONN_LIST"].Select(null, "ORDER ASC").Select(r => (string)r["NAME"]));
		}

		[Fact]
		public void ShortcutEdit_RefusesAnEmptyNameOrModuleAndAUsedName()
		{
			App app = Start();
			// The sequence is: OK on an empty entry (name missing), then a name only (module
			// missing), then a valid entry A. Next, a new entry reusing the name A is refused,
			// that dialog is cancelled, and A's module is edited to c.exe before the list dialog
			// is confirmed.
			app.Press("button_Shortcut_Click",
				f => Ui.Press(f, "button_New_Click"),
				f => Ui.Press(f, "button_OK_Click"), Ui.Ok,
				Fill("textBox_Name", "A"), Ui.Ok,
				Fill("textBox_Module", "a.exe"),
				f => Ui.Press(f, "button_New_Click"),
				f => { Ui.Set(f, "textBox_Name", "A"); Fill("textBox_Module", "b.exe")(f); }, Ui.Ok,
				f => Ui.Press(f, "button_Cancel_Click"),
				f => { Ui.Field<ListView>(f, "listView_ShortcutList").Items[0].Selected = true; Ui.Press(f, "button_Edit_Click"); },
				Fill("textBox_Module", "c.exe"),
				f => Ui.Press(f, "button_OK_Click"));

			Assert.Equal(new[] { "ショートカット名が入力されていません", "モジュール名が入力されていません", "ショートカット名は既に使用されています" }, Ui.Messages);
			DataRow row = App.Read("RDeskClient.xml").Tables["CFG_COMMAND"].Select().Single();
			Assert.Equal("A c.exe", row["NAME"] + " " + row["EXEPATH"]);
		}

		[Fact]
		public void SettingsTab_RefusesBadFpsOrPortAndSavesNothing()
		{
			App app = Start();
			TabControl tabs = app.Get<TabControl>("tabControl_Mgr");
			// The three tries are a non-number FPS, FPS 0 below the range of 1 to 999, and port
			// 70000 above 65535. Each leaving of the tab gives one message.
			foreach (string[] values in new[] { new[] { "abc", "50100" }, new[] { "0", "50100" }, new[] { "15", "70000" } })
			{
				tabs.SelectedIndex = 1;
				Ui.Set(app.Form, "textBox_MaxFPS", values[0]);
				Ui.Set(app.Form, "textBox_ConnectPort", values[1]);
				Ui.Run(delegate { tabs.SelectedIndex = 0; }, null);
			}

			Assert.Equal(new[] {
				"設定タブ\r\nFPSは数値を設定してください",
				"設定タブ\r\nFPSは[1～999]の範囲を設定してください",
				"設定タブ\r\nポート番号は[1～65535]の範囲を設定してください" }, Ui.Messages);
			// None of the rejected values are saved, so the defaults 10 and 50100 stay.
			Assert.Equal(new[] { 10, 50100 }, new[] { "MAX_FPS", "SERVER_PORT" }.Select(App.ConfigInt));
		}

		[Fact]
		public void ConnectHistory_KeepsTheTenNewestNewestFirst()
		{
			App app = Start();
			for (int i = 1; i <= 12; i++)
			{
				// The private save method is called directly, skipping the connect.
				app.Call("SaveConnectServerName", "pc" + i);
			}

			// After pc1 to pc12, only the ten newest are kept, newest first: pc12 down to pc3.
			string[] expected = Enumerable.Range(3, 10).Reverse().Select(i => "pc" + i).ToArray();
			Assert.Equal(expected, app.Get<ComboBox>("comboBox_ConnectPC").Items.Cast<string>());
			Assert.Equal(expected, App.Read("RDeskClient.xml").Tables["CMB_SERVER"].Select(null, "TIME DESC").Select(r => (string)r["NAME"]));
		}

		[Fact]
		public void Connect_EachRefusalGivesItsMessageAndStartsNoViewer()
		{
			// Each server refuses in its own way. 101 reports no logged-on user, 102 refuses
			// ("no"), 103 never answers ("none"), and 104 accepts. Nothing listens at 105.
			Serve("127.0.0.101", "--password", "secret");
			Serve("127.0.0.102", "--password", "secret", "--user", "taro", "--answer", "no");
			Serve("127.0.0.103", "--password", "secret", "--user", "taro", "--answer", "none");
			Server ok = Serve("127.0.0.104", "--password", "secret", "--user", "taro");
			App app = Start();

			// The refusals come in this order: empty password, wrong password, refused by the
			// user, no answer, no logged-on user, and no server reply.
			JobTests.Connect(app, "127.0.0.104", JobTests.Password(""));
			JobTests.Connect(app, "127.0.0.102", JobTests.Password("wrong"));
			JobTests.Connect(app, "127.0.0.102", JobTests.Password("secret"));
			JobTests.Connect(app, "127.0.0.103", JobTests.Password("secret"));
			JobTests.Connect(app, "127.0.0.101", JobTests.Password("secret"));
			JobTests.Connect(app, "127.0.0.105");
			Assert.Empty(app.Viewers());

			JobTests.Connect(app, "127.0.0.104", JobTests.Password("secret"));
			// After one successful connect, connecting again opens no password dialog. The server
			// now reports this machine's current user as already connected.
			JobTests.Connect(app, "127.0.0.104");
			ok.Dispose();
			// The server is restarted with a new password, so the stored authentication for 104 no
			// longer matches. The next connect fails and certset drops its entry for 104.
			Serve("127.0.0.104", "--password", "changed", "--user", "taro");
			JobTests.Connect(app, "127.0.0.104");

			Assert.Equal(new[] {
				"認証中にエラーが発生しました。",
				"パスワードが不正です。",
				"ログオンユーザーに接続を拒否されました。",
				"ログオンユーザーが接続確認に応答しないためタイムアウトが発生しました。",
				"ユーザーがログオンしていないため、接続確認が行えませんでした。",
				"サーバーからの応答がありません",
				"サーバーに別ユーザーが接続中です\r\n\r\nIPアドレス : 127.0.0.1\r\nユーザー : " + Environment.UserDomainName + "\\" + Environment.UserName,
				"パスワードが不正です。\n認証キャッシュ情報を削除しましたので再度接続を行ってください。" }, Ui.Messages);
			Assert.False(app.Get<Hashtable>("certset").Contains("127.0.0.104"));
			Assert.Single(app.Viewers());
		}
	}
}
