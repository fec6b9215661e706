/*
 * Drives the running manager form through each user job, one test per job, and checks both the
 * visible controls and the XML files the form writes. Each test starts an app through the shared
 * base, imports CSV lists with its helpers, and sometimes starts local fake servers on loopback
 * addresses that answer status and connect requests. The helpers below bridge the gap between the
 * app's background work and the assertions. Searches and connects finish on other threads or in
 * modal dialogs, so each helper waits for a visible outcome before the test asserts.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RDesk.Tests
{
	// One test for each job of JOBS.md, run as the program joins its parts.
	public class JobTests : AppTest
	{
		/// <summary>
		/// Finds the result row whose PC column (sub-item 1) holds the given name. Single throws
		/// when the name matches no row or several, so a missing or duplicated PC fails the test
		/// here.
		/// </summary>
		static ListViewItem Row(App app, string pc)
		{
			return app.Results.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == pc);
		}

		/// <summary>
		/// A search starts a status check on a thread kept in the private field thOnetime. The
		/// check has ended once that field is null again, so result icons and columns are final
		/// only after this returns.
		/// </summary>
		static void WaitForStatus(App app)
		{
			Ui.Pump(() => app.Get<Thread>("thOnetime") == null);
		}

		// Types the PC and presses 接続; waits for a message or a viewer.
		internal static void Connect(App app, string server, params Action<Form>[] answers)
		{
			// Counts are taken before the press so that the wait below ends only on a new message
			// or a new viewer process, not one left over from an earlier connect.
			int messages = Ui.Messages.Count, viewers = app.Viewers().Length;
			app.Get<ComboBox>("comboBox_ConnectPC").Text = server;
			Ui.Run(delegate { Ui.Press(app.Form, "button_Connect_Click"); },
				() => (Ui.Messages.Count > messages || app.Viewers().Length > viewers) && Ui.Idle(), answers);
		}

		internal static Action<Form> Password(string password)
		{
			// Answers the password dialog by filling it and pressing OK. Passing an empty or wrong
			// password drives the refusal paths.
			return f => { Ui.Set(f, "textBox_Password", password); Ui.Press(f, "button_OK_Click"); };
		}

		[Fact]
		public void J1_StartWritesTheDefaultsAndReadsThemBack()
		{
			// Without supervisor rights, the import button and the port box stay disabled, while a
			// first start still writes the default settings file.
			App app = Start(supervisor: false);
			Assert.StartsWith("RDesk接続管理   Version ", app.Form.Text);
			Assert.Equal(new[] { "接続", "設定", "接続先リスト" }, app.Get<TabControl>("tabControl_Mgr").TabPages.Cast<TabPage>().Select(t => t.Text));
			Assert.Equal(4, app.Get<ImageList>("imageList").Images.Count);
			Assert.Equal(50100, App.ConfigInt("SERVER_PORT"));
			Assert.Equal(10, App.ConfigInt("[DEFAULT]MAX_FPS"));
			Assert.False(app.Get<Button>("button_Import").Enabled);
			Assert.False(app.Get<TextBox>("textBox_ConnectPort").Enabled);
			// Closing the app is needed before editing the settings file, so the next start reads
			// only what is on disk.
			app.Dispose();

			DataSet config = App.Read("RDeskClient.xml");
			config.Tables["CFG_INT"].Select("NAME='MAX_FPS'")[0]["VAL"] = 25;
			// WriteSchema keeps the column types in the file, so the app reads VAL back as a
			// number rather than a string.
			config.WriteXml(App.Dir + "RDeskClient.xml", XmlWriteMode.WriteSchema);

			// The second start shows that a saved value (25) overrides the default of 10, and that
			// supervisor mode enables the two controls.
			app = Start(supervisor: true);
			Assert.Equal("25", app.Get<TextBox>("textBox_MaxFPS").Text);
			Assert.True(app.Get<Button>("button_Import").Enabled);
			Assert.True(app.Get<TextBox>("textBox_ConnectPort").Enabled);
		}

		[Fact]
		public void J2_ImportRegistersTheList()
		{
			App app = Start();
			// Each CSV line has six fields in the order PC, IP, MAC, department, user, account.
			// The MAC field is left empty here.
			string csv = App.Csv("pcs.csv", "PC01,127.0.0.21,,Sales,Sato,sato", "PC02,127.0.0.22,,Sales,Suzuki,suzuki", "PC03,127.0.0.23,,Dev,Tanaka,tanaka");
			app.Import("Office", csv);

			// The imported rows land in CL_pcs.xml, a name built from the CSV's file name. The
			// CONN_LIST row keeps both the list name and the CSV source path.
			Assert.Equal(new[] { "PC01", "PC02", "PC03" }, App.Read("CL_pcs.xml").Tables["SERVERS"].Select().Select(r => (string)r["PC"]));
			DataRow list = App.Read("RDeskClient.xml").Tables["CONN_LIST"].Select().Single();
			Assert.Equal("Office", list["NAME"]);
			Assert.Equal(csv, list["SRCPATH"]);
			Assert.Equal("Office", app.Lists.Items[0].Text);
			Assert.Equal(new object[] { "Office" }, app.Get<ComboBox>("comboBox_ConnList").Items.Cast<object>());
		}

		[Fact]
		public void J3_RenameAList()
		{
			App app = Start();
			app.Import("Office", App.Csv("pcs.csv", "PC01,127.0.0.21,,Sales,Sato,sato"));
			app.SelectList(0);
			// The edit dialog is answered by typing a new name and pressing OK. The rename must
			// reach the settings file, the list view and the search combo box.
			app.Press("button_ImportEdit_Click", f => { Ui.Set(f, "textBox_Name", "Head office"); Ui.Press(f, "button_OK_Click"); });

			Assert.Equal("Head office", App.Read("RDeskClient.xml").Tables["CONN_LIST"].Select().Single()["NAME"]);
			Assert.Equal("Head office", app.Lists.Items[0].Text);
			Assert.Equal(new object[] { "Head office" }, app.Get<ComboBox>("comboBox_ConnList").Items.Cast<object>());
		}

		[Fact]
		public void J4_DeleteAList()
		{
			App app = Start();
			app.Import("Office", App.Csv("pcs.csv", "PC01,127.0.0.21,,Sales,Sato,sato"));
			app.SelectList(0);
			// Deleting asks for confirmation first. Ui.Ok accepts it, and then the list's XML
			// file, its CONN_LIST row and its list view item are all gone.
			app.Press("button_ImportDelete_Click", Ui.Ok);

			Assert.False(File.Exists(App.Dir + "CL_pcs.xml"));
			Assert.Empty(App.Read("RDeskClient.xml").Tables["CONN_LIST"].Rows);
			Assert.Empty(app.Lists.Items);
		}

		[Fact]
		public void J5_ReorderLists()
		{
			App app = Start();
			app.Import("A", App.Csv("a.csv", "PC01,127.0.0.21,,Sales,Sato,sato"));
			app.Import("B", App.Csv("b.csv", "PC02,127.0.0.22,,Sales,Sato,sato"));
			app.SelectList(1);
			// Moving B up must neither warn nor fail, and the selection follows the moved item to
			// index 0.
			app.Press("button_CLUp_Click");
			Assert.Empty(Ui.Messages);

			DataTable lists = App.Read("RDeskClient.xml").Tables["CONN_LIST"];
			Assert.Equal(new[] { "B", "A" }, lists.Select(null, "ORDER ASC").Select(r => (string)r["NAME"]));
			Assert.Equal("B", app.Lists.Items[0].Text);
			Assert.Equal(0, app.Lists.SelectedIndices[0]);

			// Moving it down again restores the order A, B, and the selection follows to index 1.
			app.Press("button_CLDown_Click");
			Assert.Equal("A", App.Read("RDeskClient.xml").Tables["CONN_LIST"].Select(null, "ORDER ASC")[0]["NAME"]);
			Assert.Equal(1, app.Lists.SelectedIndices[0]);
		}

		[Fact]
		public void J6_AChangedCsvRefreshesTheListOnTheNextStart()
		{
			App app = Start();
			string csv = App.Csv("pcs.csv", "PC01,127.0.0.21,,Sales,Sato,sato");
			app.Import("Office", csv);
			app.Dispose();

			App.Csv("pcs.csv", "PC01,127.0.0.21,,Sales,Sato,sato", "PC02,127.0.0.22,,Dev,Suzuki,suzuki");
			// The write time is pushed a minute ahead so the change is seen as newer than the
			// import even when both land within the same clock tick.
			File.SetLastWriteTime(csv, DateTime.Now.AddMinutes(1));
			// The next start finds the CSV newer and asks whether to refresh the list. Ui.Ok
			// accepts, which rereads the CSV so the list gains PC02.
			app = Start(answers: Ui.Ok);
			Assert.Equal("接続リスト[Office]のCSVファイルが更新されています\r\n登録されている接続リストを更新しますか？", Ui.Messages.Single());
			Assert.Equal(new[] { "PC01", "PC02" }, App.Read("CL_pcs.xml").Tables["SERVERS"].Select().Select(r => (string)r["PC"]));
			app.Dispose();

			// A third start must not ask again. Ui.Messages keeps only the one prompt, so the
			// refresh also recorded the new CSV state.
			Start();
			Assert.Single(Ui.Messages);
		}

		[Fact]
		public void J7_SearchShowsMatchesAndTheirState()
		{
			// Two fake servers answer, but no server runs at 127.0.0.33. The first reports a user
			// and a MAC; the second reports a different version.
			Serve("127.0.0.31", "--password", "secret", "--user", "taro", "--mac", "00:11:22:33:44:55");
			Serve("127.0.0.32", "--version", "2.0.0.0");
			App app = Start();
			app.Import("Office", App.Csv("pcs.csv", "Alpha-PC01,127.0.0.31,,Sales,Sato,sato", "alpha-pc02,127.0.0.32,,Sales,Suzuki,suzuki", "Beta-PC03,127.0.0.33,,Dev,Tanaka,tanaka"));

			// The filter matches regardless of case. "ALPHA-pc" finds Alpha-PC01 and alpha-pc02
			// but not Beta-PC03, giving two rows.
			app.Search("Office", "ALPHA-pc");
			WaitForStatus(app);
			Assert.Equal(2, app.Results.Items.Count);
			ListViewItem free = Row(app, "Alpha-PC01");
			Assert.Equal(1, free.ImageIndex);
			Assert.Equal(new[] { "00:11:22:33:44:55", "taro", "なし", "1.0.0.0" }, new[] { 3, 4, 8, 9 }.Select(i => free.SubItems[i].Text));
			Assert.Equal(3, Row(app, "alpha-pc02").ImageIndex);
			// The CSV gave no MAC, so the one reported by the server is written back into the list
			// file.
			Assert.Equal("00:11:22:33:44:55", App.Read("CL_pcs.xml").Tables["SERVERS"].Select()[0]["MAC"]);

			app.Search("Office", "");
			WaitForStatus(app);
			// An empty filter lists every PC. The one with no server behind it gets icon 0.
			Assert.Equal(0, Row(app, "Beta-PC03").ImageIndex);

			app.Search("Office", "zzz");
			// A filter that matches nothing shows a message at once and starts no status check, so
			// this call does not wait.
			Assert.Equal("検索条件に該当するPCはありません", Ui.Messages.Single());
		}

		[Fact]
		public void J8_AColumnClickSortsAndTheNextOneReverses()
		{
			App app = Start();
			app.Import("Office", App.Csv("pcs.csv", "PC02,127.0.0.34,,Sales,Sato,sato", "PC03,127.0.0.35,,Sales,Sato,sato", "PC01,127.0.0.36,,Sales,Sato,sato"));
			app.Search("Office", "");
			WaitForStatus(app);

			// The handler is called directly with column 1 (PC). The rows were imported as PC02,
			// PC03, PC01; the first click sorts them ascending and the second click on the same
			// column reverses them.
			app.Call("listView_Result_ColumnClick", null, new ColumnClickEventArgs(1));
			Assert.Equal(new[] { "PC01", "PC02", "PC03" }, app.Results.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
			app.Call("listView_Result_ColumnClick", null, new ColumnClickEventArgs(1));
			Assert.Equal(new[] { "PC03", "PC02", "PC01" }, app.Results.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
		}

		[Fact]
		public void J9_ConnectStartsTheViewerWithTheSessionKey()
		{
			Server server = Serve("127.0.0.41", "--password", "secret", "--user", "taro");
			App app = Start();
			bool onWindowThread = false;
			// The password dialog is answered while recording whether it runs without needing
			// Invoke on the main form.
			Connect(app, "127.0.0.41", f => { onWindowThread = !app.Form.InvokeRequired; Password("secret")(f); });

			// The viewer is started with the server address, the settings file path, a 64-digit
			// lowercase hex key, and the /MGR and /Supervisor switches.
			Assert.Matches("^127\\.0\\.0\\.41 /C:\".*RDeskClient\\.xml\" /K:[0-9a-f]{64} /MGR /Supervisor$", app.Viewers()[0].StartInfo.Arguments);
			// A successful connect also records the address as the newest entry of the connect
			// history, both in the combo box and in CMB_SERVER.
			Assert.Equal("127.0.0.41", app.Get<ComboBox>("comboBox_ConnectPC").Items[0]);
			Assert.Equal("127.0.0.41", App.Read("RDeskClient.xml").Tables["CMB_SERVER"].Select().Single()["NAME"]);
			Assert.Empty(Ui.Messages);
			Assert.True(onWindowThread);	// the password dialog runs on the main window's thread
		}

		[Fact]
		public void J10_WakeOnLanSendsTheMagicPacketToTheSetting()
		{
			App app = Start();
			app.Import("Office", App.Csv("pcs.csv", "PC01,127.0.0.51,00-11-22-33-44-55,Sales,Sato,sato"));
			app.Search("Office", "");
			WaitForStatus(app);
			app.Results.Items[0].Selected = true;

			// Settings.Default is reached by reflection on the app assembly, which yields the same
			// settings object the app reads when it sends.
			System.Configuration.SettingsBase settings = (System.Configuration.SettingsBase)typeof(RDeskClMgr).Assembly
				.GetType("RDesk.Properties.Settings").GetProperty("Default").GetValue(null);
			// Pointing the send address at a loopback address lets a local socket on port 9 catch
			// the packet.
			settings["WOLAddress"] = "127.0.0.51";
			try
			{
				using (UdpClient pc = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.51"), 9)))
				{
					// The receive timeout makes the test fail after 5000 ms instead of hanging if
					// nothing is sent.
					pc.Client.ReceiveTimeout = 5000;
					app.Press("button_WOL_Click");
					IPEndPoint from = null;
					byte[] packet = pc.Receive(ref from);

					// A Wake-on-LAN magic packet is 6 bytes of 0xFF followed by the target MAC
					// repeated 16 times, 102 bytes in all. The MAC was written with dashes in the
					// CSV, so this also checks that they were parsed.
					byte[] expected = Enumerable.Repeat((byte)0xFF, 6)
						.Concat(Enumerable.Repeat(new byte[] { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 }, 16).SelectMany(b => b)).ToArray();
					Assert.Equal(expected, packet);
				}
			}
			finally
			{
				// Settings.Default is one shared object, so the changed address is put back even
				// when an assertion above throws.
				settings["WOLAddress"] = "255.255.255.255";
			}
		}

		[Fact]
		public void J11_AutomaticRefreshReasksThePCs()
		{
			App app = Start();
			app.Import("Office", App.Csv("pcs.csv", "PC01,127.0.0.61,,Sales,Sato,sato"));
			app.Search("Office", "");
			WaitForStatus(app);
			// No server runs yet, so the first check gives icon 0.
			Assert.Equal(0, app.Results.Items[0].ImageIndex);

			Serve("127.0.0.61", "--user", "taro");
			// Checking the box starts disableTimer. Calling its OnTick directly triggers one
			// refresh without waiting for the interval.
			app.Get<CheckBox>("checkBox_Round").Checked = true;
			System.Windows.Forms.Timer disableTimer = app.Get<System.Windows.Forms.Timer>("disableTimer");
			Assert.True(disableTimer.Enabled);
			Ui.Call(disableTimer, "OnTick", EventArgs.Empty);
			// The server started after the search is found on the refresh, and the row's icon and
			// user column update.
			Ui.Pump(() => app.Results.Items[0].ImageIndex == 1);
			Assert.Equal("taro", app.Results.Items[0].SubItems[4].Text);

			app.Get<CheckBox>("checkBox_Round").Checked = false;
			Assert.False(disableTimer.Enabled);
		}

		[Fact]
		public void J12_SettingsAreCheckedSavedAndUsed()
		{
			// This fake server listens on port 50200 instead of the default 50100, so a connect
			// reaches it only if the saved port is used.
			Serve("127.0.0.71", "--port", "50200", "--password", "secret", "--user", "taro");
			App app = Start();
			TabControl tabs = app.Get<TabControl>("tabControl_Mgr");
			tabs.SelectedIndex = 1;
			Ui.Set(app.Form, "textBox_MaxFPS", "20");
			Ui.Check(app.Form, "radioButton_JPEG", true);
			Ui.Set(app.Form, "textBox_ConnectPort", "50200");
			// Leaving the settings tab is what checks and saves the values. Ui.Run with no
			// condition keeps any message dialog from blocking.
			Ui.Run(delegate { tabs.SelectedIndex = 0; }, null);
			Assert.Equal(new[] { 20, 2, 50200 }, new[] { "MAX_FPS", "VIEW_MODE", "SERVER_PORT" }.Select(App.ConfigInt));

			bool asked = false;
			app.Get<ComboBox>("comboBox_ConnectPC").Text = "127.0.0.71";
			// Reaching the authentication dialog proves the connect used port 50200. Cancelling
			// ends the connect without a viewer.
			Ui.Run(delegate { Ui.Press(app.Form, "button_Connect_Click"); }, () => asked && Ui.Idle(), f => { asked = f is ServerAuthDlg; Ui.Cancel(f); });

			tabs.SelectedIndex = 1;
			// The default button asks for confirmation, then resets the boxes. Leaving the tab
			// saves 10, 1 and 50100.
			app.Press("button_Default_Click", Ui.Ok);
			Assert.Equal("50100", app.Get<TextBox>("textBox_ConnectPort").Text);
			Ui.Run(delegate { tabs.SelectedIndex = 0; }, null);
			Assert.Equal(new[] { 10, 1, 50100 }, new[] { "MAX_FPS", "VIEW_MODE", "SERVER_PORT" }.Select(App.ConfigInt));
		}

		[Fact]
		public void J13_ShortcutsAreEditedAndSaved()
		{
			App app = Start();
			// Each entry fills the shortcut dialog and presses OK. Only shortcut A is marked as
			// system.
			Func<string, string, Action<Form>> entry = (name, exe) => f => { Ui.Set(f, "textBox_Name", name); Ui.Set(f, "textBox_Module", exe); Ui.Check(f, "checkBox_System", name == "A"); Ui.Press(f, "button_OK_Click"); };
			// Clearing the selection first makes sure exactly one item is selected before a move,
			// edit or delete.
			Action<Form, int> select = (f, i) => { ListView l = Ui.Field<ListView>(f, "listView_ShortcutList"); l.SelectedItems.Clear(); l.Items[i].Selected = true; };
			app.Press("button_Shortcut_Click",
				f => Ui.Press(f, "button_New_Click"), entry("A", "a.exe"),
				f => Ui.Press(f, "button_New_Click"), entry("B", "b.exe"),
				f => Ui.Press(f, "button_New_Click"), entry("C", "c.exe"),
				f =>
				{
					// Shortcuts are created as A, B, C. Moving C (index 2) up gives A C B, and
					// moving A (index 0) down gives C A B.
					select(f, 2); Ui.Press(f, "button_SCUp_Click");		// A C B
					select(f, 0); Ui.Press(f, "button_SCDown_Click");	// C A B
					select(f, 0); Ui.Press(f, "button_Edit_Click");
				},
				f => { Ui.Set(f, "textBox_Option", "-x"); Ui.Press(f, "button_OK_Click"); },
				f => { select(f, 2); Ui.Press(f, "button_Delete_Click"); Ui.Press(f, "button_OK_Click"); });

			DataRow[] rows = App.Read("RDeskClient.xml").Tables["CFG_COMMAND"].Select(null, "ORDER ASC");
			// The saved order is 1 C (not system, with -x), then 2 A (system, empty option, hence
			// the trailing space).
			Assert.Equal(new[] { "1 0 C c.exe -x", "2 1 A a.exe " }, rows.Select(r => String.Join(" ", r["ORDER"], r["SYSTEM"], r["NAME"], r["EXEPATH"], r["EXEOPTION"])));
		}

		[Fact]
		public void J14_CloseAsksWhileAViewerRunsThenSavesAndClosesIt()
		{
			Serve("127.0.0.81", "--password", "secret", "--user", "taro");
			App app = Start();
			Connect(app, "127.0.0.81", Password("secret"));
			// The FPS change is not saved yet; closing must save it.
			Ui.Set(app.Form, "textBox_MaxFPS", "30");

			// While a viewer runs, closing asks first. Cancel leaves the form open.
			app.Press("button_Close_Click", Ui.Cancel);
			Assert.Equal("接続中のウィンドウもすべて切断されます\r\n終了してよろしいですか？", Ui.Messages.Single());
			Assert.False(app.Form.IsDisposed);

			app.Press("button_Close_Click", Ui.Ok);
			// After OK, the viewer process must exit, so the wait allows up to 10000 ms.
			Ui.Pump(() => app.Viewers()[0].HasExited, 10000);
			Assert.True(app.Form.IsDisposed);
			Assert.Equal(30, App.ConfigInt("MAX_FPS"));
		}

		[Fact]
		public void J15_DebugModeLogsTheStatusChecks()
		{
			App app = Start(debug: true);
			app.Import("Office", App.Csv("pcs.csv", "PC01,127.0.0.91,,Sales,Sato,sato"));
			app.Search("Office", "");
			WaitForStatus(app);

			// Debug mode appends each status check, naming the server address, to the debug text
			// file in the app directory.
			Assert.Contains("検索後状態確認 : SERVER[127.0.0.91]", File.ReadAllText(App.Dir + "RDeskClMgrDebug.txt"));
		}
	}
}
