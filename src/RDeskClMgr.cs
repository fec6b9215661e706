/*
 * Runs a connection manager window for a remote desktop client: it keeps its settings, connection
 * history and registered server lists in one XML-backed DataSet next to the executable, turns
 * imported CSV lists into XML server lists, and shows the PCs found in a chosen list. Each listed
 * PC is probed over TCP for its version, MAC address, logon user and whether someone is already
 * connected. Three UI timers snapshot the list rows and hand them to one background worker per
 * kind, and the worker marshals each result back through Invoke to DisplayServerStatus. Connecting
 * runs a handshake that obtains a per-session key and sends credentials, then starts the client
 * executable with that key on its command line. Initialize must succeed before configData tables,
 * the static key arrays or the timers are used, and SaveConfigFile renumbers list order before
 * writing schema and data together.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;
using RDeskType;

namespace RDesk
{
	/// <summary>
	/// The form is the owner of all shared state: the UI thread and the worker threads both read
	/// configData, certset, lastServerName and lastIPAddress through this one instance.
	/// </summary>
	public class RDeskClMgr : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read and written under modulePath, and also handed to every launched client with the /C
		/// switch, so both programs use the same file.
		/// </summary>
		const string CONFIGFILENAME = "RDeskClient.xml";
		const string CLIENTFILENAME = "RDeskClient.exe";
		/// <summary>
		/// Caps the CMB_SERVER connection history at 10 names and also sizes resultSortDir, which
		/// is why a column click only sorts when its index is below this value (the result list has
		/// exactly 10 columns).
		/// </summary>
		const int MAX_SERVERNAMES = 10;
		const int DEFAULT_MAXFPS = 10;
		const int DEFAULT_PORTNUM = 50100;
		/// <summary>
		/// Destination port handed to WOLClass.Connect together with the WOLAddress setting when a
		/// power-on packet is sent.
		/// </summary>
		const int WOLPORT = 9;
		/// <summary>
		/// Timer periods in milliseconds: rows shown as unreachable are re-probed every 60 s,
		/// standby rows every 30 s and busy rows every 15 s. The 60 s value is also reused as the
		/// receive timeout while a remote user is being asked to allow a connection.
		/// </summary>
		const int DISABLETIMER_INTERVAL = 60000;
		const int ENABLETIMER_INTERVAL = 30000;
		const int NOENTRYTIMER_INTERVAL = 15000;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button button_Close;
		private System.Windows.Forms.TabControl tabControl_Mgr;
		private System.Windows.Forms.TabPage tabPage_Connect;
		private System.Windows.Forms.TabPage tabPage_Config;
		private System.Windows.Forms.GroupBox groupBox_ConnPort;
		private System.Windows.Forms.Label label_ConnPortWarn;
		private System.Windows.Forms.TextBox textBox_ConnectPort;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label_LimitMin;
		private System.Windows.Forms.Label label_LimitMax;
		private System.Windows.Forms.TextBox textBox_MaxFPS;
		private System.Windows.Forms.CheckBox checkBox_LimitFPS;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioButton_JPEG;
		private System.Windows.Forms.RadioButton radioButton_PNG;
		private System.Windows.Forms.CheckBox checkBox_ImgComp;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox checkBox_Permit;
		private System.Windows.Forms.TextBox textBox_PermitMsg;
		private System.Windows.Forms.Label label_PermitMsg;
		private System.Windows.Forms.Button button_Import;
		private System.Windows.Forms.Button button_Shortcut;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox textBox_Search;
		private System.Windows.Forms.Button button_Search;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button button_Connect;
		private System.Windows.Forms.ListView listView_Result;
		private System.Windows.Forms.ComboBox comboBox_ConnectPC;
		private System.Windows.Forms.Button button_WOL;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ComboBox comboBox_ConnList;
		private System.Windows.Forms.TabPage tabPage_ConnectList;
		private System.Windows.Forms.Button button_ImportDelete;
		private System.Windows.Forms.Button button_ImportEdit;
		private System.Windows.Forms.ListView listView_ConnList;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.Button button_CLDown;
		private System.Windows.Forms.Button button_CLUp;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button button_Default;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.CheckBox checkBox_Round;
		/// <summary>
		/// When true, UpdateServerStatus appends one line per probe to RDeskClMgrDebug.txt through
		/// DebugLog.
		/// </summary>
		private bool debugMode = false;
		/// <summary>
		/// Leaves the settings and connection-list controls enabled and adds /Supervisor to the
		/// client command line; otherwise Initialize disables those controls.
		/// </summary>
		private bool supervisorMode = false;
		/// <summary>
		/// Set from the assembly in Initialize; shown in the title and compared by major and minor
		/// number against each server's reported version.
		/// </summary>
		private Version moduleVersion = null;
		/// <summary>
		/// Folder of the entry assembly, always ending in a backslash once Initialize succeeds, so
		/// file names are appended directly; stays null if that step failed, and SaveConfigFile
		/// then writes nothing.
		/// </summary>
		private string modulePath = null;
		string windowTitle = "RDesk接続管理";
		/// <summary>
		/// Previous and current tab index; leaving tab 1 (the settings tab) triggers
		/// SaveSettingTab.
		/// </summary>
		private int beforeTabNum = 0;
		private int nowTabNum = 0;
		/// <summary>
		/// TripleDES key (24 bytes) and IV (8 bytes) for the static-key mode of Encrypt and
		/// Decrypt, copied from RDESK_STATIC_KEY during Initialize.
		/// </summary>
		private byte[] sKey = null;
		private byte[] sIV = null;
		/// <summary>
		/// Holds the tables CMB_SERVER (history), CFG_INT and CFG_STR (settings by NAME),
		/// CFG_COMMAND (shortcuts) and CONN_LIST (registered lists), either read from the config
		/// file or built by CreateConfigFile.
		/// </summary>
		private DataSet configData = new DataSet("RDeskClientConfig");
		/// <summary>
		/// Boxed ClientProcInfo values, one per client process that actually started; FormClosing
		/// counts the live ones and ShutdownClientProcesses asks each to close.
		/// </summary>
		private ArrayList clientProcesses = new ArrayList();
		/// <summary>
		/// Created in CreateRoundTimer and stay null until Initialize reaches that step.
		/// </summary>
		private System.Windows.Forms.Timer disableTimer = null;
		private System.Windows.Forms.Timer enableTimer = null;
		private System.Windows.Forms.Timer noentryTimer = null;
		/// <summary>
		/// Name of the list used by the last search; UpdateConnectionListInfo looks it up in
		/// CONN_LIST to find which XML file to write MAC and IP updates into.
		/// </summary>
		string SelectedConnListName = "";
		/// <summary>
		/// Credential cache keyed by the server string used for the connection, holding CERT_INFO
		/// values; filled after a successful handshake and emptied for a server whose password is
		/// rejected.
		/// </summary>
		Hashtable certset = new Hashtable();
		/// <summary>
		/// Name and IP of the row last selected in the result list; GetUsableConnectName falls back
		/// to this IP when a typed name does not resolve.
		/// </summary>
		string lastServerName = "";
		string lastIPAddress = "";
		private ListViewItemComparer resultSorter = new ListViewItemComparer();
		/// <summary>
		/// Per-column sort direction, flipped on each click of that column header.
		/// </summary>
		private bool[] resultSortDir = new bool[MAX_SERVERNAMES];
		/// <summary>
		/// One reference per kind of status worker; each worker clears its own reference when it
		/// ends, and the timer handlers start a new one only when the old one is gone or dead, so
		/// at most one worker of each kind runs.
		/// </summary>
		private Thread thDisable = null;
		private Thread thEnable = null;
		private Thread thNoentry = null;
		private Thread thOnetime = null;
		/// <summary>
		/// Serializes reads and rewrites of the server-list XML file, which several status workers
		/// and the connect worker may update at the same time.
		/// </summary>
		private object connListFileLock = new object();

		/// <summary>
		/// Pairs a started client process with the session key and IV obtained for it; it is passed
		/// by ref so the handshake can fill dKey and dIV in the caller's copy before the process is
		/// started.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct ClientProcInfo
		{
			public Process proc;
			public byte[] dKey;
			public byte[] dIV;

			/// <summary>
			/// Resets all three references so a fresh value starts with no process and no session
			/// key; SetDynamicCryptKey allocates the key arrays on first use.
			/// </summary>
			public void Initialize()
			{
				proc = null;
				dKey = null;
				dIV = null;
			}
		};

		/// <summary>
		/// Cached user and password for one server, stored in certset.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CERT_INFO
		{
			public string certuser;
			public string certpass;
		}

		/// <summary>
		/// Copy of one result row taken on the UI thread, so workers never read list view controls;
		/// imageIndex lets each timer kind pick only the rows in its state.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct LISTVIEWITEM_DATA
		{
			public string serverName;
			public string serverIP;
			public int listviewIndex;
			public int imageIndex;
		}

		/// <summary>
		/// Status decoded by SayHello_Info. A default value (Version null, Connect 0) is what
		/// callers see when the server could not be reached.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct SERVER_STATUS_INFO
		{
			public string Version;
			public string MACAddress;
			public string LogonUser;
			public int Connect;
			public string ConnectIP;
			public int ConnectPort;
			public string ConnectUser;
			public DateTime ConnectStartDateTime;
		}

		/// <summary>
		/// Carries a status result back to the UI with the row index plus the row's name and IP,
		/// which DisplayServerStatus uses to reject results for a row that has since changed.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct SERVER_STATUS_INFO_OPT
		{
			public int listviewID;
			public string serverName;
			public string serverIP;
			public SERVER_STATUS_INFO ssi;
		}

		/// <summary>
		/// Signature used with Control.Invoke to run DisplayServerStatus on the UI thread.
		/// </summary>
		private delegate void InvokeFuncDelegate(object arg);

		/// <summary>
		/// SetDotCOEPath runs before anything else, because ExpandDotCOEPath needs the static path
		/// fields it fills.
		/// </summary>
		public RDeskClMgr(bool debug, bool supervisor)
		{
			InitializeComponent();
			SetDotCOEPath();
			debugMode = debug;
			supervisorMode = supervisor;
		}

		// 明示的なDispose
		protected override void Dispose(bool disposing)
		{
			// Only designer-created components are disposed here; timers, sockets and client
			// processes are handled in FormClosing.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// Result list columns are, by index: 0 icon, 1 PC name, 2 IP, 3 MAC, 4 logon user, 5
		/// department, 6 user, 7 account, 8 connected-from IP, 9 version; the code elsewhere reads
		/// SubItems by these numbers. Image list entries 0 to 3 are the unreachable, standby, busy
		/// and version-mismatch icons. The form's Location and ClientSize are bound to a settings
		/// object so their values follow resizing and moving.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RDeskClMgr));
			RDesk.Properties.Settings settings = new RDesk.Properties.Settings();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button_Close = new System.Windows.Forms.Button();
			this.tabControl_Mgr = new System.Windows.Forms.TabControl();
			this.tabPage_Connect = new System.Windows.Forms.TabPage();
			this.listView_Result = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.comboBox_ConnList = new System.Windows.Forms.ComboBox();
			this.textBox_Search = new System.Windows.Forms.TextBox();
			this.button_Search = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.checkBox_Round = new System.Windows.Forms.CheckBox();
			this.button_WOL = new System.Windows.Forms.Button();
			this.comboBox_ConnectPC = new System.Windows.Forms.ComboBox();
			this.button_Connect = new System.Windows.Forms.Button();
			this.tabPage_Config = new System.Windows.Forms.TabPage();
			this.button_Default = new System.Windows.Forms.Button();
			this.button_Shortcut = new System.Windows.Forms.Button();
			this.groupBox_ConnPort = new System.Windows.Forms.GroupBox();
			this.label_ConnPortWarn = new System.Windows.Forms.Label();
			this.textBox_ConnectPort = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label_LimitMin = new System.Windows.Forms.Label();
			this.label_LimitMax = new System.Windows.Forms.Label();
			this.textBox_MaxFPS = new System.Windows.Forms.TextBox();
			this.checkBox_LimitFPS = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButton_JPEG = new System.Windows.Forms.RadioButton();
			this.radioButton_PNG = new System.Windows.Forms.RadioButton();
			this.checkBox_ImgComp = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBox_Permit = new System.Windows.Forms.CheckBox();
			this.textBox_PermitMsg = new System.Windows.Forms.TextBox();
			this.label_PermitMsg = new System.Windows.Forms.Label();
			this.tabPage_ConnectList = new System.Windows.Forms.TabPage();
			this.button_CLDown = new System.Windows.Forms.Button();
			this.button_CLUp = new System.Windows.Forms.Button();
			this.button_ImportDelete = new System.Windows.Forms.Button();
			this.button_ImportEdit = new System.Windows.Forms.Button();
			this.button_Import = new System.Windows.Forms.Button();
			this.listView_ConnList = new System.Windows.Forms.ListView();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.tabControl_Mgr.SuspendLayout();
			this.tabPage_Connect.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabPage_Config.SuspendLayout();
			this.groupBox_ConnPort.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage_ConnectList.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Gainsboro;
			this.panel1.Controls.Add(this.button_Close);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 403);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(624, 39);
			this.panel1.TabIndex = 0;
			// 
			// button_Close
			// 
			this.button_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Close.Location = new System.Drawing.Point(514, 8);
			this.button_Close.Name = "button_Close";
			this.button_Close.Size = new System.Drawing.Size(98, 24);
			this.button_Close.TabIndex = 0;
			this.button_Close.Text = "閉じる";
			this.button_Close.UseVisualStyleBackColor = true;
			this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
			// 
			// tabControl_Mgr
			// 
			this.tabControl_Mgr.Controls.Add(this.tabPage_Connect);
			this.tabControl_Mgr.Controls.Add(this.tabPage_Config);
			this.tabControl_Mgr.Controls.Add(this.tabPage_ConnectList);
			this.tabControl_Mgr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl_Mgr.ItemSize = new System.Drawing.Size(42, 18);
			this.tabControl_Mgr.Location = new System.Drawing.Point(0, 0);
			this.tabControl_Mgr.Name = "tabControl_Mgr";
			this.tabControl_Mgr.SelectedIndex = 0;
			this.tabControl_Mgr.Size = new System.Drawing.Size(624, 403);
			this.tabControl_Mgr.TabIndex = 0;
			this.tabControl_Mgr.SelectedIndexChanged += new System.EventHandler(this.tabControl_Mgr_SelectedIndexChanged);
			// 
			// tabPage_Connect
			// 
			this.tabPage_Connect.BackColor = System.Drawing.Color.LightGray;
			this.tabPage_Connect.Controls.Add(this.listView_Result);
			this.tabPage_Connect.Controls.Add(this.panel2);
			this.tabPage_Connect.Controls.Add(this.panel3);
			this.tabPage_Connect.Location = new System.Drawing.Point(4, 22);
			this.tabPage_Connect.Name = "tabPage_Connect";
			this.tabPage_Connect.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Connect.Size = new System.Drawing.Size(616, 377);
			this.tabPage_Connect.TabIndex = 0;
			this.tabPage_Connect.Text = "接続";
			// 
			// listView_Result
			// 
			this.listView_Result.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader11,
            this.columnHeader12});
			this.listView_Result.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView_Result.FullRowSelect = true;
			this.listView_Result.HideSelection = false;
			this.listView_Result.Location = new System.Drawing.Point(3, 46);
			this.listView_Result.MultiSelect = false;
			this.listView_Result.Name = "listView_Result";
			this.listView_Result.Size = new System.Drawing.Size(610, 290);
			this.listView_Result.SmallImageList = this.imageList;
			this.listView_Result.TabIndex = 1;
			this.listView_Result.UseCompatibleStateImageBehavior = false;
			this.listView_Result.View = System.Windows.Forms.View.Details;
			this.listView_Result.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_Result_ColumnClick);
			this.listView_Result.SelectedIndexChanged += new System.EventHandler(this.listView_Result_SelectedIndexChanged);
			this.listView_Result.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_Result_MouseDoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 23;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "PC名";
			this.columnHeader2.Width = 80;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "IPアドレス";
			this.columnHeader3.Width = 72;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "MACアドレス";
			this.columnHeader4.Width = 86;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "ログオン状況";
			this.columnHeader5.Width = 80;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "部署";
			this.columnHeader6.Width = 88;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "利用者";
			this.columnHeader7.Width = 79;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "アカウント";
			this.columnHeader8.Width = 81;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "接続中IPアドレス";
			this.columnHeader11.Width = 100;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Version";
			this.columnHeader12.Width = 100;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "object_computer_disable.png");
			this.imageList.Images.SetKeyName(1, "object_computer.png");
			this.imageList.Images.SetKeyName(2, "object_computer_noentry.png");
			this.imageList.Images.SetKeyName(3, "replace.png");
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.LightGray;
			this.panel2.Controls.Add(this.comboBox_ConnList);
			this.panel2.Controls.Add(this.textBox_Search);
			this.panel2.Controls.Add(this.button_Search);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(3, 3);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(610, 43);
			this.panel2.TabIndex = 0;
			// 
			// comboBox_ConnList
			// 
			this.comboBox_ConnList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_ConnList.FormattingEnabled = true;
			this.comboBox_ConnList.Location = new System.Drawing.Point(12, 11);
			this.comboBox_ConnList.Name = "comboBox_ConnList";
			this.comboBox_ConnList.Size = new System.Drawing.Size(275, 20);
			this.comboBox_ConnList.TabIndex = 0;
			this.comboBox_ConnList.SelectedIndexChanged += new System.EventHandler(this.comboBox_ConnList_SelectedIndexChanged);
			// 
			// textBox_Search
			// 
			this.textBox_Search.Enabled = false;
			this.textBox_Search.Location = new System.Drawing.Point(293, 12);
			this.textBox_Search.Name = "textBox_Search";
			this.textBox_Search.Size = new System.Drawing.Size(223, 19);
			this.textBox_Search.TabIndex = 1;
			// 
			// button_Search
			// 
			this.button_Search.Enabled = false;
			this.button_Search.Location = new System.Drawing.Point(522, 8);
			this.button_Search.Name = "button_Search";
			this.button_Search.Size = new System.Drawing.Size(83, 26);
			this.button_Search.TabIndex = 2;
			this.button_Search.Text = "検索";
			this.button_Search.UseVisualStyleBackColor = true;
			this.button_Search.Click += new System.EventHandler(this.button_Search_Click);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel3.Controls.Add(this.checkBox_Round);
			this.panel3.Controls.Add(this.button_WOL);
			this.panel3.Controls.Add(this.comboBox_ConnectPC);
			this.panel3.Controls.Add(this.button_Connect);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(3, 336);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(610, 38);
			this.panel3.TabIndex = 2;
			// 
			// checkBox_Round
			// 
			this.checkBox_Round.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBox_Round.AutoSize = true;
			this.checkBox_Round.Location = new System.Drawing.Point(12, 12);
			this.checkBox_Round.Name = "checkBox_Round";
			this.checkBox_Round.Size = new System.Drawing.Size(72, 16);
			this.checkBox_Round.TabIndex = 3;
			this.checkBox_Round.Text = "自動更新";
			this.checkBox_Round.UseVisualStyleBackColor = true;
			this.checkBox_Round.CheckedChanged += new System.EventHandler(this.checkBox_Round_CheckedChanged);
			// 
			// button_WOL
			// 
			this.button_WOL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_WOL.Enabled = false;
			this.button_WOL.Location = new System.Drawing.Point(522, 6);
			this.button_WOL.Name = "button_WOL";
			this.button_WOL.Size = new System.Drawing.Size(83, 26);
			this.button_WOL.TabIndex = 2;
			this.button_WOL.Text = "電源を入れる";
			this.button_WOL.UseVisualStyleBackColor = true;
			this.button_WOL.Click += new System.EventHandler(this.button_WOL_Click);
			// 
			// comboBox_ConnectPC
			// 
			this.comboBox_ConnectPC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox_ConnectPC.FormattingEnabled = true;
			this.comboBox_ConnectPC.Location = new System.Drawing.Point(243, 10);
			this.comboBox_ConnectPC.Name = "comboBox_ConnectPC";
			this.comboBox_ConnectPC.Size = new System.Drawing.Size(184, 20);
			this.comboBox_ConnectPC.TabIndex = 0;
			this.comboBox_ConnectPC.TextChanged += new System.EventHandler(this.comboBox_ConnectPC_TextChanged);
			// 
			// button_Connect
			// 
			this.button_Connect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Connect.Enabled = false;
			this.button_Connect.Location = new System.Drawing.Point(433, 6);
			this.button_Connect.Name = "button_Connect";
			this.button_Connect.Size = new System.Drawing.Size(83, 26);
			this.button_Connect.TabIndex = 1;
			this.button_Connect.Text = "接続";
			this.button_Connect.UseVisualStyleBackColor = true;
			this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
			// 
			// tabPage_Config
			// 
			this.tabPage_Config.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPage_Config.Controls.Add(this.button_Default);
			this.tabPage_Config.Controls.Add(this.button_Shortcut);
			this.tabPage_Config.Controls.Add(this.groupBox_ConnPort);
			this.tabPage_Config.Controls.Add(this.groupBox3);
			this.tabPage_Config.Controls.Add(this.groupBox2);
			this.tabPage_Config.Controls.Add(this.groupBox1);
			this.tabPage_Config.Location = new System.Drawing.Point(4, 22);
			this.tabPage_Config.Name = "tabPage_Config";
			this.tabPage_Config.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Config.Size = new System.Drawing.Size(616, 377);
			this.tabPage_Config.TabIndex = 1;
			this.tabPage_Config.Text = "設定";
			// 
			// button_Default
			// 
			this.button_Default.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Default.Location = new System.Drawing.Point(17, 345);
			this.button_Default.Name = "button_Default";
			this.button_Default.Size = new System.Drawing.Size(98, 26);
			this.button_Default.TabIndex = 5;
			this.button_Default.Text = "デフォルト値";
			this.button_Default.UseVisualStyleBackColor = true;
			this.button_Default.Click += new System.EventHandler(this.button_Default_Click);
			// 
			// button_Shortcut
			// 
			this.button_Shortcut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Shortcut.Location = new System.Drawing.Point(469, 292);
			this.button_Shortcut.Name = "button_Shortcut";
			this.button_Shortcut.Size = new System.Drawing.Size(139, 26);
			this.button_Shortcut.TabIndex = 4;
			this.button_Shortcut.Text = "ショートカットの設定";
			this.button_Shortcut.UseVisualStyleBackColor = true;
			this.button_Shortcut.Click += new System.EventHandler(this.button_Shortcut_Click);
			// 
			// groupBox_ConnPort
			// 
			this.groupBox_ConnPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox_ConnPort.Controls.Add(this.label_ConnPortWarn);
			this.groupBox_ConnPort.Controls.Add(this.textBox_ConnectPort);
			this.groupBox_ConnPort.Location = new System.Drawing.Point(18, 223);
			this.groupBox_ConnPort.Name = "groupBox_ConnPort";
			this.groupBox_ConnPort.Size = new System.Drawing.Size(588, 51);
			this.groupBox_ConnPort.TabIndex = 3;
			this.groupBox_ConnPort.TabStop = false;
			this.groupBox_ConnPort.Text = "接続ポート番号    ";
			// 
			// label_ConnPortWarn
			// 
			this.label_ConnPortWarn.AutoSize = true;
			this.label_ConnPortWarn.Location = new System.Drawing.Point(74, 24);
			this.label_ConnPortWarn.Name = "label_ConnPortWarn";
			this.label_ConnPortWarn.Size = new System.Drawing.Size(378, 12);
			this.label_ConnPortWarn.TabIndex = 1;
			this.label_ConnPortWarn.Text = "※接続先のポート番号も合わせて変更し、サービスを再起動する必要があります";
			// 
			// textBox_ConnectPort
			// 
			this.textBox_ConnectPort.Location = new System.Drawing.Point(17, 21);
			this.textBox_ConnectPort.MaxLength = 5;
			this.textBox_ConnectPort.Name = "textBox_ConnectPort";
			this.textBox_ConnectPort.Size = new System.Drawing.Size(40, 19);
			this.textBox_ConnectPort.TabIndex = 0;
			this.textBox_ConnectPort.Text = "50100";
			this.textBox_ConnectPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox3.Controls.Add(this.label_LimitMin);
			this.groupBox3.Controls.Add(this.label_LimitMax);
			this.groupBox3.Controls.Add(this.textBox_MaxFPS);
			this.groupBox3.Controls.Add(this.checkBox_LimitFPS);
			this.groupBox3.Location = new System.Drawing.Point(17, 154);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(589, 56);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "                          ";
			// 
			// label_LimitMin
			// 
			this.label_LimitMin.AutoSize = true;
			this.label_LimitMin.Location = new System.Drawing.Point(83, 26);
			this.label_LimitMin.Name = "label_LimitMin";
			this.label_LimitMin.Size = new System.Drawing.Size(26, 12);
			this.label_LimitMin.TabIndex = 3;
			this.label_LimitMin.Text = "FPS";
			// 
			// label_LimitMax
			// 
			this.label_LimitMax.AutoSize = true;
			this.label_LimitMax.Location = new System.Drawing.Point(16, 26);
			this.label_LimitMax.Name = "label_LimitMax";
			this.label_LimitMax.Size = new System.Drawing.Size(29, 12);
			this.label_LimitMax.TabIndex = 1;
			this.label_LimitMax.Text = "最大";
			// 
			// textBox_MaxFPS
			// 
			this.textBox_MaxFPS.Location = new System.Drawing.Point(51, 23);
			this.textBox_MaxFPS.MaxLength = 3;
			this.textBox_MaxFPS.Name = "textBox_MaxFPS";
			this.textBox_MaxFPS.Size = new System.Drawing.Size(26, 19);
			this.textBox_MaxFPS.TabIndex = 2;
			this.textBox_MaxFPS.Text = "10";
			this.textBox_MaxFPS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// checkBox_LimitFPS
			// 
			this.checkBox_LimitFPS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBox_LimitFPS.AutoSize = true;
			this.checkBox_LimitFPS.Checked = true;
			this.checkBox_LimitFPS.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_LimitFPS.Location = new System.Drawing.Point(6, 0);
			this.checkBox_LimitFPS.Name = "checkBox_LimitFPS";
			this.checkBox_LimitFPS.Size = new System.Drawing.Size(97, 16);
			this.checkBox_LimitFPS.TabIndex = 0;
			this.checkBox_LimitFPS.Text = "FPSを制限する";
			this.checkBox_LimitFPS.UseVisualStyleBackColor = true;
			this.checkBox_LimitFPS.CheckedChanged += new System.EventHandler(this.checkBox_LimitFPS_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupBox2.Controls.Add(this.radioButton_JPEG);
			this.groupBox2.Controls.Add(this.radioButton_PNG);
			this.groupBox2.Controls.Add(this.checkBox_ImgComp);
			this.groupBox2.Location = new System.Drawing.Point(17, 86);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(589, 56);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "                          ";
			// 
			// radioButton_JPEG
			// 
			this.radioButton_JPEG.AutoSize = true;
			this.radioButton_JPEG.Location = new System.Drawing.Point(103, 26);
			this.radioButton_JPEG.Name = "radioButton_JPEG";
			this.radioButton_JPEG.Size = new System.Drawing.Size(52, 16);
			this.radioButton_JPEG.TabIndex = 2;
			this.radioButton_JPEG.Text = "JPEG";
			this.radioButton_JPEG.UseVisualStyleBackColor = true;
			// 
			// radioButton_PNG
			// 
			this.radioButton_PNG.AutoSize = true;
			this.radioButton_PNG.Checked = true;
			this.radioButton_PNG.Location = new System.Drawing.Point(18, 26);
			this.radioButton_PNG.Name = "radioButton_PNG";
			this.radioButton_PNG.Size = new System.Drawing.Size(46, 16);
			this.radioButton_PNG.TabIndex = 1;
			this.radioButton_PNG.TabStop = true;
			this.radioButton_PNG.Text = "PNG";
			this.radioButton_PNG.UseVisualStyleBackColor = true;
			// 
			// checkBox_ImgComp
			// 
			this.checkBox_ImgComp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBox_ImgComp.AutoSize = true;
			this.checkBox_ImgComp.Checked = true;
			this.checkBox_ImgComp.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_ImgComp.Location = new System.Drawing.Point(6, 0);
			this.checkBox_ImgComp.Name = "checkBox_ImgComp";
			this.checkBox_ImgComp.Size = new System.Drawing.Size(100, 16);
			this.checkBox_ImgComp.TabIndex = 0;
			this.checkBox_ImgComp.Text = "画像を圧縮する";
			this.checkBox_ImgComp.UseVisualStyleBackColor = true;
			this.checkBox_ImgComp.CheckedChanged += new System.EventHandler(this.checkBox_ImgComp_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.checkBox_Permit);
			this.groupBox1.Controls.Add(this.textBox_PermitMsg);
			this.groupBox1.Controls.Add(this.label_PermitMsg);
			this.groupBox1.Location = new System.Drawing.Point(17, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(589, 65);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "                                        ";
			// 
			// checkBox_Permit
			// 
			this.checkBox_Permit.AutoSize = true;
			this.checkBox_Permit.Checked = true;
			this.checkBox_Permit.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_Permit.Location = new System.Drawing.Point(6, 0);
			this.checkBox_Permit.Name = "checkBox_Permit";
			this.checkBox_Permit.Size = new System.Drawing.Size(154, 16);
			this.checkBox_Permit.TabIndex = 0;
			this.checkBox_Permit.Text = "接続先の許可を必要とする";
			this.checkBox_Permit.UseVisualStyleBackColor = true;
			this.checkBox_Permit.CheckedChanged += new System.EventHandler(this.checkBox_Permit_CheckedChanged);
			// 
			// textBox_PermitMsg
			// 
			this.textBox_PermitMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textBox_PermitMsg.Location = new System.Drawing.Point(18, 41);
			this.textBox_PermitMsg.Multiline = true;
			this.textBox_PermitMsg.Name = "textBox_PermitMsg";
			this.textBox_PermitMsg.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox_PermitMsg.Size = new System.Drawing.Size(556, 20);
			this.textBox_PermitMsg.TabIndex = 2;
			this.textBox_PermitMsg.Text = "%USERNAME%(%COMPUTERNAME%)さんが接続を要求しています。接続を許可しますか？";
			// 
			// label_PermitMsg
			// 
			this.label_PermitMsg.AutoSize = true;
			this.label_PermitMsg.Location = new System.Drawing.Point(16, 22);
			this.label_PermitMsg.Name = "label_PermitMsg";
			this.label_PermitMsg.Size = new System.Drawing.Size(98, 12);
			this.label_PermitMsg.TabIndex = 1;
			this.label_PermitMsg.Text = "接続確認メッセージ";
			// 
			// tabPage_ConnectList
			// 
			this.tabPage_ConnectList.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tabPage_ConnectList.Controls.Add(this.button_CLDown);
			this.tabPage_ConnectList.Controls.Add(this.button_CLUp);
			this.tabPage_ConnectList.Controls.Add(this.button_ImportDelete);
			this.tabPage_ConnectList.Controls.Add(this.button_ImportEdit);
			this.tabPage_ConnectList.Controls.Add(this.button_Import);
			this.tabPage_ConnectList.Controls.Add(this.listView_ConnList);
			this.tabPage_ConnectList.Location = new System.Drawing.Point(4, 22);
			this.tabPage_ConnectList.Name = "tabPage_ConnectList";
			this.tabPage_ConnectList.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_ConnectList.Size = new System.Drawing.Size(616, 377);
			this.tabPage_ConnectList.TabIndex = 2;
			this.tabPage_ConnectList.Text = "接続先リスト";
			// 
			// button_CLDown
			// 
			this.button_CLDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_CLDown.Enabled = false;
			this.button_CLDown.Image = global::RDeskClMgr.Properties.Resources.move_down;
			this.button_CLDown.Location = new System.Drawing.Point(590, 104);
			this.button_CLDown.Name = "button_CLDown";
			this.button_CLDown.Size = new System.Drawing.Size(22, 24);
			this.button_CLDown.TabIndex = 2;
			this.button_CLDown.UseVisualStyleBackColor = true;
			this.button_CLDown.Click += new System.EventHandler(this.button_CLDown_Click);
			// 
			// button_CLUp
			// 
			this.button_CLUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_CLUp.Enabled = false;
			this.button_CLUp.Image = global::RDeskClMgr.Properties.Resources.move_up;
			this.button_CLUp.Location = new System.Drawing.Point(590, 74);
			this.button_CLUp.Name = "button_CLUp";
			this.button_CLUp.Size = new System.Drawing.Size(22, 24);
			this.button_CLUp.TabIndex = 1;
			this.button_CLUp.UseVisualStyleBackColor = true;
			this.button_CLUp.Click += new System.EventHandler(this.button_CLUp_Click);
			// 
			// button_ImportDelete
			// 
			this.button_ImportDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_ImportDelete.Enabled = false;
			this.button_ImportDelete.Location = new System.Drawing.Point(494, 343);
			this.button_ImportDelete.Name = "button_ImportDelete";
			this.button_ImportDelete.Size = new System.Drawing.Size(83, 26);
			this.button_ImportDelete.TabIndex = 5;
			this.button_ImportDelete.Text = "削除";
			this.button_ImportDelete.UseVisualStyleBackColor = true;
			this.button_ImportDelete.Click += new System.EventHandler(this.button_ImportDelete_Click);
			// 
			// button_ImportEdit
			// 
			this.button_ImportEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_ImportEdit.Enabled = false;
			this.button_ImportEdit.Location = new System.Drawing.Point(405, 343);
			this.button_ImportEdit.Name = "button_ImportEdit";
			this.button_ImportEdit.Size = new System.Drawing.Size(83, 26);
			this.button_ImportEdit.TabIndex = 4;
			this.button_ImportEdit.Text = "編集";
			this.button_ImportEdit.UseVisualStyleBackColor = true;
			this.button_ImportEdit.Click += new System.EventHandler(this.button_ImportEdit_Click);
			// 
			// button_Import
			// 
			this.button_Import.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button_Import.Location = new System.Drawing.Point(316, 343);
			this.button_Import.Name = "button_Import";
			this.button_Import.Size = new System.Drawing.Size(83, 26);
			this.button_Import.TabIndex = 3;
			this.button_Import.Text = "追加";
			this.button_Import.UseVisualStyleBackColor = true;
			this.button_Import.Click += new System.EventHandler(this.button_Import_Click);
			// 
			// listView_ConnList
			// 
			this.listView_ConnList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listView_ConnList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9,
            this.columnHeader10});
			this.listView_ConnList.FullRowSelect = true;
			this.listView_ConnList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView_ConnList.HideSelection = false;
			this.listView_ConnList.Location = new System.Drawing.Point(8, 9);
			this.listView_ConnList.Name = "listView_ConnList";
			this.listView_ConnList.Size = new System.Drawing.Size(576, 328);
			this.listView_ConnList.TabIndex = 0;
			this.listView_ConnList.UseCompatibleStateImageBehavior = false;
			this.listView_ConnList.View = System.Windows.Forms.View.Details;
			this.listView_ConnList.SelectedIndexChanged += new System.EventHandler(this.listView_ConnList_SelectedIndexChanged);
			this.listView_ConnList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_ConnList_MouseDoubleClick);
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "接続リスト名";
			this.columnHeader9.Width = 188;
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "接続リストファイル";
			this.columnHeader10.Width = 382;
			// 
			// RDeskClMgr
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Gainsboro;
			settings.Location = new System.Drawing.Point(100, 100);
			settings.SettingsKey = "";
			settings.Size = new System.Drawing.Size(624, 442);
			this.ClientSize = settings.Size;
			this.Controls.Add(this.tabControl_Mgr);
			this.Controls.Add(this.panel1);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Location", settings, "Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", settings, "Size", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = settings.Location;
			this.MinimumSize = new System.Drawing.Size(639, 479);
			this.Name = "RDeskClMgr";
			this.Text = "RDesk接続管理";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RDeskClMgr_FormClosing);
			this.Load += new System.EventHandler(this.RDeskClMgr_Load);
			this.panel1.ResumeLayout(false);
			this.tabControl_Mgr.ResumeLayout(false);
			this.tabPage_Connect.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.tabPage_Config.ResumeLayout(false);
			this.groupBox_ConnPort.ResumeLayout(false);
			this.groupBox_ConnPort.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage_ConnectList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Initialize returns 0 on success, 1 when the module folder cannot be found, 2 when the
		/// config file cannot be read or created, and 3 when the controls cannot be filled; any
		/// nonzero code disables the tabs and is shown in the error dialog.
		/// </summary>
		private void RDeskClMgr_Load(object sender, System.EventArgs e)
		{
			try
			{
				int nRet = 0;

				if ((nRet = Initialize()) == 0)
				{
					// Checks each registered list's source CSV for changes and may prompt the user
					// once per changed list before the form is usable.
					UpdateConnectionListFile();
					// リサイズの誘発 部分表示を防止
					this.Width += 1;
					// Growing and shrinking the width by one pixel forces a layout pass so docked
					// controls are not left partly drawn.
					this.Width -= 1;
				}
				else
				{
					// The tabs stay disabled so nothing can touch configData or the timers after a
					// failed start.
					tabControl_Mgr.Enabled = false;
					MessageBox.Show("アプリケーションの初期化中にエラーが発生しました (" + nRet + ")",
						windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Close raises FormClosing, where the confirm, save and shutdown steps happen.
		/// </summary>
		private void button_Close_Click(object sender, System.EventArgs e)
		{
			try
			{
				// 閉じる
				Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The closing sequence is: count live clients and ask for confirmation, then stop timers,
		/// abort the status workers, save settings, config and window settings, and finally ask the
		/// client processes to close. Declining the question cancels the close. The form is
		/// disabled during this and re-enabled in the finally block.
		/// </summary>
		private void RDeskClMgr_FormClosing(object sender, FormClosingEventArgs e)
		{
			// 起動状態中はフォームを操作させない
			this.Enabled = false;

			try
			{
				try
				{
					bool msg = false;

					// 接続中の数をカウント
					int nConnectCnt = 0;
					for (int ii = 0; ii < clientProcesses.Count; ii++)
					{
						// proc is never null here, because RunRDeskClient only adds an entry after
						// Process.Start returned true.
						if (!((ClientProcInfo)clientProcesses[ii]).proc.HasExited)
						{
							nConnectCnt++;
						}
					}
					// 接続中の端末がある場合は確認ダイアログを出す
					if (nConnectCnt > 0)
					{
						if (MessageBox.Show("接続中のウィンドウもすべて切断されます\r\n終了してよろしいですか？",
							windowTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
						{
							msg = true;
						}
					}

					// 自動更新用のタイマーが動作している場合、ここで停止する
					if (!msg)
					{
						// Timers are stopped before the workers are aborted so no tick can start a
						// new worker in between.
						if (disableTimer.Enabled)
						{
							disableTimer.Stop();
						}
						if (enableTimer.Enabled)
						{
							enableTimer.Stop();
						}
						if (noentryTimer.Enabled)
						{
							noentryTimer.Stop();
						}

						// 処理中のスレッドが動作している場合、ここで中断させる
						if (thDisable != null && thDisable.IsAlive)
						{
							thDisable.Abort();
						}
						if (thEnable != null && thEnable.IsAlive)
						{
							thEnable.Abort();
						}
						if (thNoentry != null && thNoentry.IsAlive)
						{
							thNoentry.Abort();
						}
						if (thOnetime != null && thOnetime.IsAlive)
						{
							thOnetime.Abort();
						}

						// 設定内容保存
						SaveSettingTab(false);
						SaveConfigFile();
						RDesk.Properties.Settings.Default.Save();

						// 接続中のクライアントプロセスの終了
						ShutdownClientProcesses();
					}
					else
					{
						// Keeps the form open when the user declines to disconnect the open client
						// windows.
						e.Cancel = true;
					}
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				// 使用可能状態に戻す
				this.Enabled = true;
			}
		}

		/// <summary>
		/// Runs after the index has changed, so beforeTabNum is the tab being left; only leaving
		/// the settings tab stores the settings, and true redraws the tab from what was saved.
		/// </summary>
		private void tabControl_Mgr_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			beforeTabNum = nowTabNum;
			nowTabNum = tabControl_Mgr.SelectedIndex;

			if (beforeTabNum == 1)
			{
				SaveSettingTab(true);
			}
		}

		[DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint procId);
		[DllImport("user32.dll")]
		private static extern Int32 EnumWindows(EnumerateWindowsCallback lpEnumFunc, int lParam);
		[DllImport("user32.dll", SetLastError = true)]
		public static extern int SendMessage(IntPtr hWnd, uint uMsg, int wParam, int lParam);
		/// <summary>
		/// Message id for a window close request, for use with SendMessage.
		/// </summary>
		const uint WM_CLOSE = 0x0010;
		/// <summary>
		/// Static target of the window search: ShutdownClientProcesses sets targetProc, and
		/// EnumerateWindows stores the first window found for it.
		/// </summary>
		private static Process targetProc = null;
		private static IntPtr targetHwnd = IntPtr.Zero;

		/// 列挙する（WindowsのAPIのドキュメントでは、こういうのをコールバック関数と呼ぶらしい）
		delegate Int32 EnumerateWindowsCallback(IntPtr hWnd, int lParam);
		/// <summary>
		/// Called once per top-level window by EnumWindows; returning 0 ends the enumeration at the
		/// first window owned by targetProc, and 1 continues. targetProc must be set before
		/// enumeration starts, or reading its Id throws.
		/// </summary>
		public Int32 EnumerateWindows(IntPtr hWnd, int lParam)
		{
			uint uProcId = 0;
			GetWindowThreadProcessId(hWnd, ref uProcId);

			if (uProcId == targetProc.Id)
			{
				targetHwnd = hWnd;
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// A Windows Forms timer tick runs on the UI thread, so the rows are copied here and only
		/// the copies go to the worker; a tick that finds the previous worker still alive is
		/// dropped.
		/// </summary>
		private void DisableTimerHandler(object sender, EventArgs e)
		{
			try
			{
				ArrayList lvitems = new ArrayList();
				foreach (ListViewItem itm in listView_Result.Items)
				{
					LISTVIEWITEM_DATA lvitem;
					lvitem = new LISTVIEWITEM_DATA();
					lvitem.serverName = itm.SubItems[1].Text;
					lvitem.serverIP = itm.SubItems[2].Text;
					lvitem.listviewIndex = itm.Index;
					lvitem.imageIndex = itm.ImageIndex;

					lvitems.Add(lvitem);
				}

				// The same snapshot rule applies to all three timers; each worker then filters the
				// copied rows by image index (0, 1 or 2).
				if (thDisable == null || !thDisable.IsAlive)
				{
					thDisable = new Thread(new ParameterizedThreadStart(DisableTimerHandlerWorker));
					thDisable.Start(lvitems);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Re-probes rows currently shown as unreachable (image 0); the port is read from
		/// configData on this thread.
		/// </summary>
		private void DisableTimerHandlerWorker(object argument)
		{
			try
			{
				try
				{
					ArrayList lvitems = (ArrayList)argument;

					int portNum = GetConnectPort();
					UpdateServerStatus(lvitems, portNum, 0);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				// Clearing the reference lets the next tick start a new worker, even when the
				// probe failed.
				thDisable = null;
			}
		}

		private void EnableTimerHandler(object sender, EventArgs e)
		{
			try
			{
				ArrayList lvitems = new ArrayList();
				foreach (ListViewItem itm in listView_Result.Items)
				{
					LISTVIEWITEM_DATA lvitem;
					lvitem = new LISTVIEWITEM_DATA();
					lvitem.serverName = itm.SubItems[1].Text;
					lvitem.serverIP = itm.SubItems[2].Text;
					lvitem.listviewIndex = itm.Index;
					lvitem.imageIndex = itm.ImageIndex;

					lvitems.Add(lvitem);
				}

				if (thEnable == null || !thEnable.IsAlive)
				{
					thEnable = new Thread(new ParameterizedThreadStart(EnableTimerHandlerWorker));
					thEnable.Start(lvitems);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Re-probes rows shown as standby (image 1).
		/// </summary>
		private void EnableTimerHandlerWorker(object argument)
		{
			try
			{
				try
				{
					ArrayList lvitems = (ArrayList)argument;

					int portNum = GetConnectPort();
					UpdateServerStatus(lvitems, portNum, 1);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				thEnable = null;
			}
		}

		private void NoentryTimerHandler(object sender, EventArgs e)
		{
			try
			{
				ArrayList lvitems = new ArrayList();
				foreach (ListViewItem itm in listView_Result.Items)
				{
					LISTVIEWITEM_DATA lvitem;
					lvitem = new LISTVIEWITEM_DATA();
					lvitem.serverName = itm.SubItems[1].Text;
					lvitem.serverIP = itm.SubItems[2].Text;
					lvitem.listviewIndex = itm.Index;
					lvitem.imageIndex = itm.ImageIndex;

					lvitems.Add(lvitem);
				}

				if (thNoentry == null || !thNoentry.IsAlive)
				{
					thNoentry = new Thread(new ParameterizedThreadStart(NoentryTimerHandlerWorker));
					thNoentry.Start(lvitems);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Re-probes rows shown as busy (image 2). Rows showing the version-mismatch icon (3) match
		/// none of the three timers and are only refreshed by a new search.
		/// </summary>
		private void NoentryTimerHandlerWorker(object argument)
		{
			try
			{
				try
				{
					ArrayList lvitems = (ArrayList)argument;

					int portNum = GetConnectPort();
					UpdateServerStatus(lvitems, portNum, 2);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				thNoentry = null;
			}
		}

		/// <summary>
		/// Passing 999 makes UpdateServerStatus probe every row regardless of icon; this is the
		/// pass started right after a search.
		/// </summary>
		private void OnetimeTimerHandlerWorker(object argument)
		{
			try
			{
				try
				{
					ArrayList lvitems = (ArrayList)argument;

					int portNum = GetConnectPort();
					UpdateServerStatus(lvitems, portNum, 999);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				thOnetime = null;
			}
		}

		private void comboBox_ConnList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Searching needs a selected list, so the search box and button follow whether the
				// combo box has a selection.
				if (comboBox_ConnList.SelectedIndex >= 0)
				{
					if (textBox_Search.Enabled == false)
					{
						textBox_Search.Enabled = true;
					}
					if (button_Search.Enabled == false)
					{
						button_Search.Enabled = true;
					}
				}
				else
				{
					if (textBox_Search.Enabled == true)
					{
						textBox_Search.Enabled = false;
					}
					if (button_Search.Enabled == true)
					{
						button_Search.Enabled = false;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Connect is enabled whenever there is any typed or selected text; the name is not checked
		/// until the worker resolves it.
		/// </summary>
		private void comboBox_ConnectPC_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (comboBox_ConnectPC.Text.Length > 0)
				{
					if (button_Connect.Enabled == false)
					{
						button_Connect.Enabled = true;
					}
				}
				else
				{
					if (button_Connect.Enabled == true)
					{
						button_Connect.Enabled = false;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_Search_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Both a selected index and non-empty text are required before the result list is
				// cleared.
				if (comboBox_ConnList.SelectedIndex >= 0)
				{
					if (comboBox_ConnList.Text.Length > 0)
					{
						// 登録済みの端末一覧をクリア
						listView_Result.Items.Clear();

						// Running workers are aborted because the row indexes in their snapshots
						// refer to the list being replaced.
						if (thDisable != null && thDisable.IsAlive)
						{
							thDisable.Abort();
							thDisable = null;
						}
						if (thEnable != null && thEnable.IsAlive)
						{
							thEnable.Abort();
							thEnable = null;
						}
						if (thNoentry != null && thNoentry.IsAlive)
						{
							thNoentry.Abort();
							thNoentry = null;
						}
						if (thOnetime != null && thOnetime.IsAlive)
						{
							thOnetime.Abort();
							thOnetime = null;
						}

						// 選択されている接続リスト名
						SelectedConnListName = comboBox_ConnList.Text;

						// 選択されている接続リストファイルの存在チェック
						string xmlPath = "";
						// Single quotes are doubled because the list name is placed inside a
						// quoted DataTable.Select filter; a name such as O'Neil becomes
						// NAME='O''Neil'.
						DataRow[] filDr = configData.Tables["CONN_LIST"].Select("NAME='" + comboBox_ConnList.Text.Replace("'", "''") + "'");
						if (filDr.Length > 0)
						{
							xmlPath = filDr[0]["LISTPATH"] != null ? filDr[0]["LISTPATH"].ToString() : "";
						}

						if (xmlPath.Length > 0)
						{
							// An empty LISTPATH means the CONN_LIST row is incomplete, and a
							// missing file means the XML was deleted; each gets its own message.
							if (File.Exists(xmlPath))
							{
								// 起動状態中はフォームを操作させない
								this.Enabled = false;

								try
								{
									// 検索スレッドの開始（ダイアログがモーダルで動作する）
									SearchWorker sw = new SearchWorker();
									// The dialog receives the list path, the search text and a
									// copy of the config, so nothing it does changes configData.
									sw.xmlPath = xmlPath;
									sw.searchString = textBox_Search.Text;
									sw.configData = configData.Copy();
									sw.ShowDialog();

									// sw.result is copied before use; its SERVERS table supplies
									// the PC, IP, MAC, DEPARTMENT, USER and ACCOUNT columns.
									DataSet dsResult = sw.result.Copy();

									// 取得したクライアント情報の反映
									if (dsResult.Tables["SERVERS"].Rows != null && dsResult.Tables["SERVERS"].Rows.Count > 0)
									{
										foreach (DataRow dr in dsResult.Tables["SERVERS"].Rows)
										{
											string pcName = dr["PC"] != null ? dr["PC"].ToString() : "";
											string ipAddress = dr["IP"] != null ? dr["IP"].ToString() : "";
											string macAddress = dr["MAC"] != null ? dr["MAC"].ToString() : "";
											string department = dr["DEPARTMENT"] != null ? dr["DEPARTMENT"].ToString() : "";
											string user = dr["USER"] != null ? dr["USER"].ToString() : "";
											string account = dr["ACCOUNT"] != null ? dr["ACCOUNT"].ToString() : "";

											// Ten cells, one per column; logon, connected IP and
											// version start empty and the icon starts as
											// unreachable until the first probe fills them.
											ListViewItem dispItem = new ListViewItem(new string[10]{ "", pcName, ipAddress, macAddress, "", department, user, account, "", ""});
											ListViewItem lvitem = listView_Result.Items.Add(dispItem);
											lvitem.ImageIndex = 0;
											lvitem.StateImageIndex = 0;
										}

										// 更新確認をすぐに行う
										{
											// Rows are copied after all have been added so each
											// snapshot carries its final index.
											ArrayList lvitems = new ArrayList();
											foreach (ListViewItem itm in listView_Result.Items)
											{
												LISTVIEWITEM_DATA lvitem;
												lvitem = new LISTVIEWITEM_DATA();
												lvitem.serverName = itm.SubItems[1].Text;
												lvitem.serverIP = itm.SubItems[2].Text;
												lvitem.listviewIndex = itm.Index;
												lvitem.imageIndex = itm.ImageIndex;

												lvitems.Add(lvitem);
											}

											// Started without checking for an old one-time worker,
											// since any was aborted above.
											thOnetime = new Thread(new ParameterizedThreadStart(OnetimeTimerHandlerWorker));
											thOnetime.Start(lvitems);
										}
									}
									else
									{
										// 検索に該当するPCが見つからなかった場合
										MessageBox.Show("検索条件に該当するPCはありません", 
											windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
									}
								}
								catch (Exception)
								{
								}
								finally
								{
									// 使用可能状態に戻す
									this.Enabled = true;
								}
							}
							else
							{
								// 接続リストファイルが存在しない
								MessageBox.Show("接続リストが見つからないため検索できません",
									windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else
						{
							// 接続リストファイルの設定が存在しない
							MessageBox.Show("接続リスト情報が壊れているため検索できません",
								windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void listView_Result_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// 一覧のリスト選択時の処理
				if (listView_Result.SelectedItems.Count > 0)
				{
					// The combo box gets the PC name when the row has one and otherwise the IP,
					// while both values are remembered for GetUsableConnectName.
					bool isComboPCSet = false;
					lastServerName = "";
					lastIPAddress = "";

					// 名前選択
					if (listView_Result.SelectedItems[0].SubItems[1].Text != null &&
						listView_Result.SelectedItems[0].SubItems[1].Text.Length > 0)
					{
						comboBox_ConnectPC.Text = listView_Result.SelectedItems[0].SubItems[1].Text;
						isComboPCSet = true;
						lastServerName = listView_Result.SelectedItems[0].SubItems[1].Text;
					}

					// IP選択
					if (listView_Result.SelectedItems[0].SubItems[2].Text != null &&
						listView_Result.SelectedItems[0].SubItems[2].Text.Length > 0)
					{
						if (!isComboPCSet)
						{
							comboBox_ConnectPC.Text = listView_Result.SelectedItems[0].SubItems[2].Text;
						}
						lastIPAddress = listView_Result.SelectedItems[0].SubItems[2].Text;
					}

					// MACアドレスが存在する場合
					ListViewItem lvi = listView_Result.SelectedItems[0];
					// Power-on needs a MAC address, so the button follows whether column 3 of the
					// selected row is filled.
					if (lvi.SubItems[3].Text.Length > 0)
					{
						if (!button_WOL.Enabled)
						{
							button_WOL.Enabled = true;
						}
					}
					else
					{
						if (button_WOL.Enabled)
						{
							button_WOL.Enabled = false;
						}
					}
				}
				else
				{
					// 選択を解除した場合
					if (button_WOL.Enabled)
					{
						button_WOL.Enabled = false;
					}
					lastServerName = "";
					lastIPAddress = "";
				}
			}
			catch (Exception)
			{
			}
		}

		private void listView_Result_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			try
			{
				if (listView_Result.SelectedItems.Count > 0)
				{
					// The PC name is preferred and the IP is used only when the name cell is
					// empty; a row with neither does nothing.
					string connName = "";
					if (listView_Result.SelectedItems[0].SubItems[1].Text != null &&
						listView_Result.SelectedItems[0].SubItems[1].Text.Length > 0)
					{
						// 名前選択
						connName = listView_Result.SelectedItems[0].SubItems[1].Text;
					}
					else if (listView_Result.SelectedItems[0].SubItems[2].Text != null &&
						listView_Result.SelectedItems[0].SubItems[2].Text.Length > 0)
					{
						// IP選択
						connName = listView_Result.SelectedItems[0].SubItems[2].Text;
					}
					if (connName.Length > 0)
					{
						// The history is updated on the UI thread before the worker starts, since
						// it also refreshes the combo box.
						SaveConnectServerName(connName);
						// The connect sequence blocks on DNS, sockets and dialogs, so it runs on
						// its own thread; it is not tracked and is not aborted on close.
						Thread th = new Thread(new ParameterizedThreadStart(ConnectHandlerWorker));
						th.Start(connName);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_Connect_Click(object sender, System.EventArgs e)
		{
			try
			{
				string connName = comboBox_ConnectPC.Text;
				if (connName.Length > 0)
				{
					SaveConnectServerName(connName);
					Thread th = new Thread(new ParameterizedThreadStart(ConnectHandlerWorker));
					th.Start(connName);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs off the UI thread, so every dialog it shows goes through Invoke. Order: resolve the
		/// name, probe status, update the list file if a MAC came back, then authenticate and start
		/// the client only when the server answered and nobody else is connected.
		/// </summary>
		private void ConnectHandlerWorker(object argument)
		{
			try
			{
				string connName = (string)argument;
				string gotIP = "";

				// 接続試行PCの確認
				string serverName = GetUsableConnectName(connName, null, ref gotIP);

				ClientProcInfo cpi = new ClientProcInfo();
				cpi.Initialize();

				// null when the permit setting is off; the handshake then sends an empty message
				// and keeps the shorter receive timeout.
				string confirmMsg = GetConfirmMessage();
				int portNum = GetConnectPort();
				// Opens its own short-lived connection, separate from the one ServerAuth opens
				// later.
				SERVER_STATUS_INFO ssi = ServerStatusInfo(serverName, portNum);

				if (ssi.MACAddress != null && ssi.MACAddress.Length > 0)
				{
					UpdateConnectionListInfo(serverName, gotIP, ssi);
				}

				// Connect 0 means the server reports no current session; a failed probe also
				// leaves Connect at 0, which is why Version is checked first.
				if (ssi.Version != null && ssi.Version.Length > 0 && ssi.Connect == 0)
				{
					// ServerAuth returns 0 only when the handshake succeeded and cpi now holds the
					// session key; it shows its own error messages.
					if (ServerAuth(ref cpi, confirmMsg, serverName, portNum) == 0)
					{
						RunRDeskClient(serverName, ref cpi);
					}
				}
				else if (ssi.Version == null || ssi.Version.Length == 0)
				{
					this.Invoke(new MethodInvoker(delegate { MessageBox.Show("サーバーからの応答がありません", windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand); }));
				}
				else if (ssi.Connect != 0)
				{
					// ConnectIP and ConnectUser are only filled when the server reported Connect
					// equal to 1, and otherwise appear blank.
					this.Invoke(new MethodInvoker(delegate { MessageBox.Show("サーバーに別ユーザーが接続中です\r\n\r\nIPアドレス : " + ssi.ConnectIP + "\r\nユーザー : " + ssi.ConnectUser,
						windowTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand); }));
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_WOL_Click(object sender, System.EventArgs e)
		{
			WOLClass wol = null;
			try
			{
				if (listView_Result.SelectedItems.Count > 0)
				{
					string macAddress = listView_Result.SelectedItems[0].SubItems[3].Text;
					if (macAddress.Length > 0)
					{
						// Colons and hyphens are removed so a MAC such as 00-11-22-33-44-55
						// becomes 12 hex digits, read two at a time below.
						macAddress = macAddress.Replace(":", "");
						macAddress = macAddress.Replace("-", "");

						wol = new WOLClass();
						// The target address comes from the WOLAddress setting rather than from
						// the PC's own IP.
						wol.Connect(IPAddress.Parse(RDesk.Properties.Settings.Default.WOLAddress), WOLPORT);
						wol.SetBroadcastMode();

						// The packet is the standard wake-on-LAN layout: 6 bytes of 0xFF followed
						// by the 6-byte MAC repeated 16 times, 102 bytes in total; only offset
						// bytes of the 1024-byte buffer are sent.
						int offset = 0;
						byte[] buffer = new byte[1024];

						// Synk
						for (int i = 0; i < 6; ++i)
						{
							buffer[offset++] = 0xff;
						}

						// Mac
						for (int i = 0; i < 16; ++i)
						{
							for (int j = 0; j < 6; ++j)
							{
								// A MAC shorter than 12 digits or with non-hex characters throws
								// here, before anything is sent, and the finally block still
								// releases the socket.
								buffer[offset++] = byte.Parse(
									macAddress.Substring(j * 2, 2),
									System.Globalization.NumberStyles.HexNumber);
							}
						}

						int nRet = wol.Send(buffer, offset);
						// Send reports the byte count; zero or less means nothing went out.
						if (nRet <= 0)
						{
							MessageBox.Show("電源投入指示が送信できません",
								windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}

						wol.Close();
					}
				}
				else
				{
					// PCが選択されていない
					MessageBox.Show("PCが選択されていません",
						windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// MACアドレスが不正で送信前に例外となった場合もソケットを解放する
				if (wol != null)
				{
					wol.Close();
				}
			}
		}

		private void checkBox_Round_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// 有効無効切り替え
				if (checkBox_Round.Checked)
				{
					// The three timers run together; their different periods decide how often each
					// icon state is re-probed.
					disableTimer.Start();
					enableTimer.Start();
					noentryTimer.Start();
				}
				else
				{
					disableTimer.Stop();
					enableTimer.Stop();
					noentryTimer.Stop();
				}
			}
			catch (Exception)
			{
			}
		}

		private void listView_Result_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				// クリックされた列でソートする
				if (e.Column < MAX_SERVERNAMES)
				{
					// Each click flips the stored direction of that column, so clicking the same
					// header twice reverses the order.
					this.resultSortDir[e.Column] = !this.resultSortDir[e.Column];

					// The comparer's fields must be set before Sort, which reads them for every
					// comparison.
					resultSorter.colType = 0;
					resultSorter.colNumber = e.Column;
					resultSorter.sortDir = this.resultSortDir[e.Column];

					listView_Result.Sort();
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_Shortcut_Click(object sender, System.EventArgs e)
		{
			try
			{
				ShortcutConfig dlg = new ShortcutConfig();
				// The dialog edits a copy; only on OK is the old table replaced and the file
				// saved, so cancelling leaves shortcuts unchanged.
				dlg.shortcutData = configData.Tables["CFG_COMMAND"].Copy();
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// Later lookups use the table name CFG_COMMAND, so the returned table has to
					// keep that name.
					configData.Tables.Remove("CFG_COMMAND");
					configData.Tables.Add(dlg.shortcutData);

					SaveConfigFile();
				}
			}
			catch (Exception)
			{
			}
		}

		private void button_Default_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (MessageBox.Show("「ショートカットの設定」を除く、設定タブの全設定をデフォルト値に戻します\r\nよろしいですか？",
					windowTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					// Loads the [DEFAULT] rows into the controls only; the live setting rows
					// change when SaveSettingTab next runs, such as on leaving the tab or closing.
					DisplaySettingTab(true);
					SaveConfigFile();
				}
			}
			catch (Exception)
			{
			}
		}

		private void checkBox_LimitFPS_CheckedChanged(object sender, System.EventArgs e)
		{
			// The FPS box is editable only while limiting is checked.
			textBox_MaxFPS.Enabled = checkBox_LimitFPS.Checked;
		}

		private void checkBox_ImgComp_CheckedChanged(object sender, System.EventArgs e)
		{
			// The format choice only matters while compression is on.
			radioButton_PNG.Enabled = checkBox_ImgComp.Checked;
			radioButton_JPEG.Enabled = checkBox_ImgComp.Checked;
		}

		private void checkBox_Permit_CheckedChanged(object sender, System.EventArgs e)
		{
			// The message box is editable only while asking for permission is enabled.
			textBox_PermitMsg.Enabled = checkBox_Permit.Checked;
		}

		private void button_Import_Click(object sender, EventArgs e)
		{
			try
			{
				ImportPCList dlg = new ImportPCList();
				dlg.modulePath = this.modulePath;
				// The dialog gets a copy of the config, and what it creates comes back through its
				// properties.
				dlg.configData = configData.Copy();
				if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					string name = dlg.listName;
					string csv = dlg.csvFile;
					string xml = dlg.xmlFile;
					string separator = dlg.separator;
					string hold = dlg.hold;
					string charset = dlg.charset;
					bool header = dlg.header;

					// 連番を取得
					int order = GetCLLastOrderNum();

					// 各チェックで失敗していた場合はorderに-1が入る
					if (order > 0)
					{
						// CSVファイルのタイムスタンプ
						DateTime srcDate = DateTime.MinValue;
						// The CSV's write time becomes SRCDATE, which UpdateConnectionListFile
						// later compares to detect a changed source file; a failed read stores
						// DateTime.MinValue, which disables that check for the list.
						try
						{
							FileInfo fi = new FileInfo(csv);
							srcDate = fi.LastWriteTime;
						}
						catch (Exception)
						{
							srcDate = DateTime.MinValue;
						}

						// テーブルに接続リスト情報を追加
						DataRow dr = configData.Tables["CONN_LIST"].NewRow();
						// GetCLLastOrderNum returns -1 on failure and at least 1 otherwise, so the
						// surrounding order > 0 test separates the two; the new list is placed
						// after all existing ones.
						dr["ORDER"] = order;
						dr["NAME"] = name;
						dr["SRCDATE"] = srcDate;
						dr["SRCPATH"] = csv;
						dr["LISTPATH"] = xml;
						dr["SEPARATOR"] = separator;
						dr["HOLD"] = hold;
						dr["CHARSET"] = charset;
						dr["HEADER"] = header;
						configData.Tables["CONN_LIST"].Rows.Add(dr);

						// コンフィグファイルを保存
						SaveConfigFile();

						// 接続リスト一覧の更新
						SetConnectionList(true);

						// 画面上の接続リスト一覧を更新
						DisplayConnectionList();
					}
					else
					{
						// Reached only when the next order number could not be computed.
						MessageBox.Show("接続リストが作成できません",
							windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("接続リストが作成できません\r\n\r\n[" + ex.Message + "]",
					windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void button_ImportEdit_Click(object sender, EventArgs e)
		{
			try
			{
				if (listView_ConnList.SelectedItems.Count > 0)
				{
					// The dialog edits a copy and returns only the new name; the row is still
					// found by the old name.
					EditPCList dlg = new EditPCList();
					dlg.modulePath = this.modulePath;
					dlg.configData = configData.Copy();
					string name = listView_ConnList.SelectedItems[0].SubItems[0].Text;
					dlg.listName = name;
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						string new_name = dlg.listName;

						// Only NAME changes; the file paths and order stay as they were.
						DataRow[] filDr = configData.Tables["CONN_LIST"].Select("NAME='" + name.Replace("'", "''") + "'");
						if (filDr.Length > 0)
						{
							// 内容を変更
							filDr[0]["NAME"] = new_name;

							// 番号の入れ直し
							RenumCLOrderNum();

							// コンフィグファイルを保存
							SaveConfigFile();

							// ListViewの値を更新
							listView_ConnList.SelectedItems[0].SubItems[0].Text = new_name;

							// 接続リスト一覧を更新
							SetConnectionList(true);
						}
					}
				}
				else
				{
					// 接続リストが未選択
					MessageBox.Show("接続リストが選択されていません",
						windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("接続リストが編集できません\r\n\r\n[" + ex.Message + "]",
					windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void button_ImportDelete_Click(object sender, EventArgs e)
		{
			try
			{
				if (listView_ConnList.SelectedItems.Count > 0)
				{
					if (MessageBox.Show("選択されている接続リストを削除します\r\nよろしいですか？",
						windowTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
					{
						// 対象の接続リスト登録情報を削除
						foreach (ListViewItem lvi in listView_ConnList.SelectedItems)
						{
							// Each selected list's XML file is deleted when it exists, then its
							// CONN_LIST row is marked deleted; SaveConfigFile commits the
							// deletion.
							DataRow[] filDr = configData.Tables["CONN_LIST"].Select("NAME='" + lvi.SubItems[0].Text.Replace("'", "''") + "'");
							if (filDr.Length > 0)
							{
								// ローカルにある接続リストファイルの削除を行う（ローカルにある接続リストで
								// なかった場合は何もしない）
								string listPath = filDr[0]["LISTPATH"] != null ? filDr[0]["LISTPATH"].ToString() : "";
								// Only the generated XML is removed; the source CSV is never
								// touched.
								if (listPath.Length > 0 && File.Exists(listPath))
								{
									try
									{
										File.Delete(listPath);
									}
									catch (Exception)
									{
									}
								}

								// 選択されている登録された接続リストの情報を削除
								try
								{
									filDr[0].Delete();
								}
								catch (Exception)
								{
								}
							}
						}

						// コンフィグファイルを保存
						SaveConfigFile();

						// 接続リスト一覧を更新
						SetConnectionList(true);

						// 画面上の接続リスト一覧を更新
						DisplayConnectionList();
						// Called directly because rebuilding the list leaves nothing selected, and
						// the edit, delete and move buttons must then be disabled.
						listView_ConnList_SelectedIndexChanged(null, null);
					}
				}
				else
				{
					// 接続リストが未選択
					MessageBox.Show("接続リストが選択されていません",
						windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("接続リストが削除できません\r\n\r\n[" + ex.Message + "]",
					windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void button_CLUp_Click(object sender, EventArgs e)
		{
			try
			{
				// １行以上のときのみ対象にする
				if (listView_ConnList.SelectedItems.Count > 0)
				{
					// 先頭でなければ入れ替えを行う
					ListViewItem lvi = listView_ConnList.SelectedItems[0];
					// Index 0 cannot move up, so nothing happens for the first row.
					if (lvi.Index > 0)
					{
						// 一覧にある先頭から二行目の接続リスト名
						string orgName = listView_ConnList.Items[lvi.Index].SubItems[0].Text;
						string newName = listView_ConnList.Items[lvi.Index - 1].SubItems[0].Text;

						// 検索結果のコレクションを抜き出す
						DataRow[] drOrg = configData.Tables["CONN_LIST"].Select("NAME='" + orgName.Replace("'", "''") + "'");
						DataRow[] drNew = configData.Tables["CONN_LIST"].Select("NAME='" + newName.Replace("'", "''") + "'");

						if (drOrg.Length > 0 && drNew.Length > 0)
						{
							// ひとつ上の行の入れ替えを行う
							int wk = (int)drOrg[0]["ORDER"];
							// The two rows exchange ORDER values; with A at 1 and B at 2 and B
							// selected, B gets 1 and A gets 2, and RenumCLOrderNum then keeps the
							// numbers contiguous.
							drOrg[0]["ORDER"] = drNew[0]["ORDER"];
							drNew[0]["ORDER"] = wk;

							// 番号の入れ直し
							RenumCLOrderNum();

							// コンフィグファイルを保存
							SaveConfigFile();

							// ListView選択行の移動
							string orgFile = listView_ConnList.Items[lvi.Index].SubItems[1].Text;
							string newFile = listView_ConnList.Items[lvi.Index - 1].SubItems[1].Text;
							// The list view text is swapped in place rather than rebuilt so the
							// selection can be moved to the new position.
							listView_ConnList.Items[lvi.Index].SubItems[0].Text = newName;
							listView_ConnList.Items[lvi.Index].SubItems[1].Text = newFile;
							listView_ConnList.Items[lvi.Index - 1].SubItems[0].Text = orgName;
							listView_ConnList.Items[lvi.Index - 1].SubItems[1].Text = orgFile;
							// The selection moves along with the row so repeated clicks keep
							// moving the same list.
							listView_ConnList.SelectedItems.Clear();
							listView_ConnList.Items[lvi.Index - 1].Selected = true;
							listView_ConnList.Select();

							// 接続リスト一覧を更新
							SetConnectionList(true);
						}
						else
						{
							// 入れ替えの処理に失敗
							MessageBox.Show("接続リストの入れ替えができません",
								windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				else
				{
					// 接続リストが未選択
					MessageBox.Show("接続リストが選択されていません",
						windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("接続リストの入れ替えができません\r\n\r\n[" + ex.Message + "]",
					windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void button_CLDown_Click(object sender, EventArgs e)
		{
			try
			{
				// １行以上のときのみ対象にする
				if (listView_ConnList.SelectedItems.Count > 0)
				{
					// 最終行でなければ入れ替えを行う
					ListViewItem lvi = listView_ConnList.SelectedItems[0];
					// The last row cannot move down.
					if (lvi.Index < listView_ConnList.Items.Count - 1)
					{
						// 一覧にある先頭から二行目の接続リスト名
						string orgName = listView_ConnList.Items[lvi.Index].SubItems[0].Text;
						string newName = listView_ConnList.Items[lvi.Index + 1].SubItems[0].Text;

						// 検索結果のコレクションを抜き出す
						DataRow[] drOrg = configData.Tables["CONN_LIST"].Select("NAME='" + orgName.Replace("'", "''") + "'");
						DataRow[] drNew = configData.Tables["CONN_LIST"].Select("NAME='" + newName.Replace("'", "''") + "'");

						if (drOrg.Length > 0 && drNew.Length > 0)
						{
							// ひとつ上の行の入れ替えを行う
							int wk = (int)drOrg[0]["ORDER"];
							// Same ORDER swap as moving up, with the following row.
							drOrg[0]["ORDER"] = drNew[0]["ORDER"];
							drNew[0]["ORDER"] = wk;

							// 番号の入れ直し
							RenumCLOrderNum();

							// コンフィグファイルを保存
							SaveConfigFile();

							// ListView選択行の移動
							string orgFile = listView_ConnList.Items[lvi.Index].SubItems[1].Text;
							string newFile = listView_ConnList.Items[lvi.Index + 1].SubItems[1].Text;
							listView_ConnList.Items[lvi.Index].SubItems[0].Text = newName;
							listView_ConnList.Items[lvi.Index].SubItems[1].Text = newFile;
							listView_ConnList.Items[lvi.Index + 1].SubItems[0].Text = orgName;
							listView_ConnList.Items[lvi.Index + 1].SubItems[1].Text = orgFile;
							listView_ConnList.SelectedItems.Clear();
							listView_ConnList.Items[lvi.Index + 1].Selected = true;
							listView_ConnList.Select();

							// 接続リスト一覧を更新
							SetConnectionList(true);
						}
						else
						{
							// 入れ替えの処理に失敗
							MessageBox.Show("接続リストの入れ替えができません",
								windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				else
				{
					// 接続リストが未選択
					MessageBox.Show("接続リストが選択されていません",
						windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("接続リストの入れ替えができません\r\n\r\n[" + ex.Message + "]",
					windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void listView_ConnList_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The four list-management buttons all need a selected row.
				if (listView_ConnList.SelectedItems.Count > 0)
				{
					if (!button_ImportEdit.Enabled)
					{
						button_ImportEdit.Enabled = true;
					}
					if (!button_ImportDelete.Enabled)
					{
						button_ImportDelete.Enabled = true;
					}
					if (!button_CLUp.Enabled)
					{
						button_CLUp.Enabled = true;
					}
					if (!button_CLDown.Enabled)
					{
						button_CLDown.Enabled = true;
					}
				}
				else
				{
					if (button_ImportEdit.Enabled)
					{
						button_ImportEdit.Enabled = false;
					}
					if (button_ImportDelete.Enabled)
					{
						button_ImportDelete.Enabled = false;
					}
					if (button_CLUp.Enabled)
					{
						button_CLUp.Enabled = false;
					}
					if (button_CLDown.Enabled)
					{
						button_CLDown.Enabled = false;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void listView_ConnList_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			try
			{
				// 編集ボタンをクリックしたのと同じにする
				button_ImportEdit_Click(null, null);
			}
			catch (Exception)
			{
			}
		}

		private int Initialize()
		{
			int nRet = 0;

			// アセンブリのバージョンを取得
			try
			{
				Assembly myAssembly = Assembly.GetExecutingAssembly();
				moduleVersion = myAssembly.GetName().Version;
			}
			catch (Exception)
			{
				moduleVersion = new Version("0.0.0.0");
			}

			string title = windowTitle;
			if (String.Compare(moduleVersion.ToString(), "0.0.0.0", false) != 0)
			{
				title = title + "   Version " + moduleVersion.ToString();
			}
			this.Text = title;

			// モジュール名取得
			try
			{
				// A failure here returns 1 and skips every later step, so no config is read and no
				// timers are created.
				modulePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
				if (!modulePath.EndsWith("\\"))
				{
					modulePath += "\\";
				}
			}
			catch (Exception)
			{
				nRet = 1;
			}

			// コンフィグファイル読み込み
			if (nRet == 0)
			{
				try
				{
					// A missing file is replaced by an empty config with default values; an
					// unreadable file gives code 2.
					if (modulePath != null && modulePath.Length > 0)
					{
						if (File.Exists(modulePath + CONFIGFILENAME))
						{
							// ReadSchema restores the column types, so VAL and ORDER come back as
							// Int32 and the casts elsewhere hold.
							configData.ReadXml(modulePath + CONFIGFILENAME, XmlReadMode.ReadSchema);
						}
						else
						{
							// ファイルがなかった場合は、空のデータで作成
							CreateConfigFile();
						}
					}
				}
				catch (Exception)
				{
					nRet = 2;
				}
			}

			// 初回表示時の画面初期化（接続先のコンボボックスの変更不可化・ドロップダウン化）
			if (nRet == 0)
			{
				try
				{
					// 検索クエリ系の初期化
					comboBox_ConnList.Items.Clear();
					// Search and connect inputs start empty; SetConnectionList(false) fills the
					// list names without selecting one.
					comboBox_ConnList.Text = "";
					textBox_Search.Text = "";

					// 検索結果の一覧をリセット
					listView_Result.Items.Clear();

					// 接続の初期化
					comboBox_ConnectPC.Text = "";

					// 接続リストの設定初期化
					SetConnectionList(false);

					// 接続PCの履歴設定初期化
					SetConnectServerList();
					// Set once here; column clicks only change the comparer's fields.
					listView_Result.ListViewItemSorter = resultSorter;

					// 設定編集系の初期化
					// 初期化と言っても、スタート時に表示するデータを編集して、コンフィグを保存し
					// 表示すべき設定値を保持しておく仕組みにする。supervisorモードでない場合は
					// 項目をdisableにしておく
					checkBox_Permit.Checked = false;
					// The controls are first cleared, then DisplaySettingTab(false) overwrites
					// them with the stored values.
					textBox_PermitMsg.Text = "";
					checkBox_ImgComp.Checked = false;
					radioButton_PNG.Checked = true;
					checkBox_LimitFPS.Checked = false;
					textBox_MaxFPS.Text = DEFAULT_MAXFPS.ToString();
					textBox_ConnectPort.Text = DEFAULT_PORTNUM.ToString();
					DisplaySettingTab(false);

					// 接続先管理タブの初期化
					listView_ConnList.Items.Clear();
					// Shows the registered lists on the connection-list tab in their stored order.
					DisplayConnectionList();

					// Supervisorモードでない場合は一部の設定変更の操作をdisable
					if (supervisorMode == false)
					{
						// Without supervisor mode, all settings and list-management controls are
						// disabled, so those values can only be changed by editing the config
						// file.
						checkBox_Permit.Enabled = false;
						textBox_PermitMsg.Enabled = false;
						checkBox_ImgComp.Enabled = false;
						radioButton_PNG.Enabled = false;
						radioButton_JPEG.Enabled = false;
						checkBox_LimitFPS.Enabled = false;
						textBox_MaxFPS.Enabled = false;
						textBox_ConnectPort.Enabled = false;
						button_Shortcut.Enabled = false;
						button_Default.Enabled = false;
						label_PermitMsg.Enabled = false;
						label_LimitMax.Enabled = false;
						label_LimitMin.Enabled = false;
						groupBox_ConnPort.Enabled = false;
						label_ConnPortWarn.Enabled = false;
						listView_ConnList.Enabled = false;
						button_CLUp.Enabled = false;
						button_CLDown.Enabled = false;
						button_Import.Enabled = false;
						button_ImportEdit.Enabled = false;
						button_ImportDelete.Enabled = false;
					}
				}
				catch (Exception)
				{
					nRet = 3;
				}
			}

			// 固定鍵の設定た初期化値の設定
			if (nRet == 0)
			{
				// The arrays are sized for TripleDES: a 24-byte key and an 8-byte IV.
				sKey = new Byte[24];
				sIV = new Byte[8];
				RDESK_STATIC_KEY.KEY.CopyTo(sKey, 0);
				RDESK_STATIC_KEY.IV.CopyTo(sIV, 0);
			}

			// 自動更新確認用のタイマーを作る
			if (nRet == 0)
			{
				// Timers are created last and started only if auto-refresh is already checked.
				CreateRoundTimer();
			}

			return nRet;
		}

		private int CreateConfigFile()
		{
			int nRet = 0;

			try
			{
				// データセットの初期化
				configData.Clear();

				// スキーマにあるテーブルの作成
				configData.Tables.Add("CMB_SERVER");
				// The column types set here are written with the schema and must match the casts
				// used elsewhere, such as Int32 for VAL and ORDER.
				configData.Tables["CMB_SERVER"].Columns.Add("TIME", System.Type.GetType("System.DateTime"));
				configData.Tables["CMB_SERVER"].Columns.Add("NAME", System.Type.GetType("System.String"));

				configData.Tables.Add("CFG_INT");
				configData.Tables["CFG_INT"].Columns.Add("NAME", System.Type.GetType("System.String"));
				configData.Tables["CFG_INT"].Columns.Add("VAL", System.Type.GetType("System.Int32"));

				configData.Tables.Add("CFG_STR");
				configData.Tables["CFG_STR"].Columns.Add("NAME", System.Type.GetType("System.String"));
				configData.Tables["CFG_STR"].Columns.Add("VAL", System.Type.GetType("System.String"));

				configData.Tables.Add("CFG_COMMAND");
				configData.Tables["CFG_COMMAND"].Columns.Add("ORDER", System.Type.GetType("System.Int32"));
				configData.Tables["CFG_COMMAND"].Columns.Add("SYSTEM", System.Type.GetType("System.Int32"));
				configData.Tables["CFG_COMMAND"].Columns.Add("NAME", System.Type.GetType("System.String"));
				configData.Tables["CFG_COMMAND"].Columns.Add("EXEPATH", System.Type.GetType("System.String"));
				configData.Tables["CFG_COMMAND"].Columns.Add("EXEOPTION", System.Type.GetType("System.String"));

				configData.Tables.Add("CONN_LIST");
				configData.Tables["CONN_LIST"].Columns.Add("ORDER", System.Type.GetType("System.Int32"));
				configData.Tables["CONN_LIST"].Columns.Add("NAME", System.Type.GetType("System.String"));
				configData.Tables["CONN_LIST"].Columns.Add("SRCDATE", System.Type.GetType("System.DateTime"));
				configData.Tables["CONN_LIST"].Columns.Add("SRCPATH", System.Type.GetType("System.String"));
				configData.Tables["CONN_LIST"].Columns.Add("LISTPATH", System.Type.GetType("System.String"));
				configData.Tables["CONN_LIST"].Columns.Add("SEPARATOR", System.Type.GetType("System.String"));
				configData.Tables["CONN_LIST"].Columns.Add("HOLD", System.Type.GetType("System.String"));
				configData.Tables["CONN_LIST"].Columns.Add("CHARSET", System.Type.GetType("System.String"));
				configData.Tables["CONN_LIST"].Columns.Add("HEADER", System.Type.GetType("System.Boolean"));

				// 必要なデータを追加
				DataRow dr;
				dr = configData.Tables["CFG_INT"].NewRow();
				// Each live setting has a twin row with a [DEFAULT] prefix that the default button
				// reloads from.
				dr["NAME"] = "ENABLE_PERMIT";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_STR"].NewRow();
				dr["NAME"] = "PERMIT";
				// Message text uses the ##%NAME%## form, the only form ExpandDotCOEPath expands,
				// so the user and computer names are filled in before it is sent.
				dr["VAL"] = "##%USERNAME%##(##%COMPUTERNAME%##)さんが接続を要求しています。\n接続を許可しますか？";
				configData.Tables["CFG_STR"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "ENABLE_VIEWMODE";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "VIEW_MODE";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "ENABLE_MAXFPS";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "MAX_FPS";
				dr["VAL"] = DEFAULT_MAXFPS;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "SERVER_PORT";
				dr["VAL"] = DEFAULT_PORTNUM;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				// デフォルト設定を追加
				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "[DEFAULT]ENABLE_PERMIT";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_STR"].NewRow();
				dr["NAME"] = "[DEFAULT]PERMIT";
				dr["VAL"] = "##%USERNAME%##(##%COMPUTERNAME%##)さんが接続を要求しています。\n接続を許可しますか？";
				configData.Tables["CFG_STR"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "[DEFAULT]ENABLE_VIEWMODE";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "[DEFAULT]VIEW_MODE";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "[DEFAULT]ENABLE_MAXFPS";
				dr["VAL"] = 1;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "[DEFAULT]MAX_FPS";
				dr["VAL"] = DEFAULT_MAXFPS;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				dr = configData.Tables["CFG_INT"].NewRow();
				dr["NAME"] = "[DEFAULT]SERVER_PORT";
				dr["VAL"] = DEFAULT_PORTNUM;
				configData.Tables["CFG_INT"].Rows.Add(dr);

				// accept
				if (SaveConfigFile() != 0)
				{
					// Code 1 means the tables were built but writing the file failed.
					nRet = 1;
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int CreateRoundTimer()
		{
			int nRet = 0;

			try
			{
				// 端末情報取得の自動更新確認用のタイマーを作る
				disableTimer = new System.Windows.Forms.Timer();
				// All three timers share the interval constants, and each handler snapshots rows
				// for its own worker.
				disableTimer.Tick += new System.EventHandler(DisableTimerHandler);
				disableTimer.Interval = DISABLETIMER_INTERVAL;
				enableTimer = new System.Windows.Forms.Timer();
				enableTimer.Tick += new System.EventHandler(EnableTimerHandler);
				enableTimer.Interval = ENABLETIMER_INTERVAL;
				noentryTimer = new System.Windows.Forms.Timer();
				noentryTimer.Tick += new System.EventHandler(NoentryTimerHandler);
				noentryTimer.Interval = NOENTRYTIMER_INTERVAL;

				// The designer leaves auto-refresh unchecked, so normally the timers start only
				// when the user ticks the box.
				if (checkBox_Round.Checked)
				{
					disableTimer.Start();
					enableTimer.Start();
					noentryTimer.Start();
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int SaveConfigFile()
		{
			int nRet = 0;

			try
			{
				// With modulePath unknown there is nowhere to write, and 0 is still returned.
				if (modulePath != null)
				{
					// 保存する前に、順を追って入れ直しておく
					RenumCLOrderNum();

					// accept
					configData.AcceptChanges();
					// AcceptChanges runs first so rows marked deleted are removed and not written;
					// WriteSchema stores the column types for the next ReadSchema.
					configData.WriteXml(modulePath + CONFIGFILENAME, XmlWriteMode.WriteSchema);
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int ShutdownClientProcesses()
		{
			int nRet = 0;

			try
			{
				for (int ii = 0; ii < clientProcesses.Count; ii++)
				{
					// Also sets the static targetProc used by EnumerateWindows.
					targetProc = ((ClientProcInfo)clientProcesses[ii]).proc;
					// CloseMainWindow only asks the client to close and does not wait; exited
					// processes are skipped.
					if (!targetProc.HasExited)
					{
						// END予約
						targetProc.CloseMainWindow();
					}
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		/// <summary>
		/// Each registered list whose source CSV has a different write time than SRCDATE is offered
		/// for rebuilding: the old XML keeps its schema, its SERVERS rows are replaced by the CSV
		/// contents, and the file is rewritten; a failed rebuild deletes the XML.
		/// </summary>
		private int UpdateConnectionListFile()
		{
			int nRet = 0;

			try
			{
				// Lists are checked in display order; the config is saved after the loop so new
				// SRCDATE values persist.
				foreach (DataRow dr in configData.Tables["CONN_LIST"].Select(null, "ORDER ASC"))
				{
					// 比較する元データの取得
					string name = dr["NAME"] != null ? dr["NAME"].ToString() : "";
					string srcPath = dr["SRCPATH"] != null ? dr["SRCPATH"].ToString() : "";
					// Every field except HEADER must be non-empty, and SRCDATE must not be
					// MinValue, for a list to be checked at all.
					DateTime srcDate = dr["SRCDATE"] != null ? Convert.ToDateTime(dr["SRCDATE"]) : DateTime.MinValue;
					string listPath = dr["LISTPATH"] != null ? dr["LISTPATH"].ToString() : "";
					string separator = dr["SEPARATOR"] != null ? dr["SEPARATOR"].ToString() : "";
					string hold = dr["HOLD"] != null ? dr["HOLD"].ToString() : "";
					string charset = dr["CHARSET"] != null ? dr["CHARSET"].ToString() : "";
					bool header = dr["HEADER"] != null ? Convert.ToBoolean(dr["HEADER"]) : false;

					// 比較するファイルがすべて有効な場合に限る
					if (name.Length > 0 && srcPath.Length > 0 && srcDate != DateTime.MinValue && listPath.Length > 0
						&& separator.Length > 0 && hold.Length > 0 && charset.Length > 0)
					{
						// CSVファイルがない場合は(ループを抜けるだけ)
						if (!File.Exists(srcPath))
						{
							// break leaves the whole loop, so lists after one with a missing CSV
							// are not checked during this call.
							break;
						}

						FileInfo fi = new FileInfo(srcPath);
						// Any difference, newer or older, counts as a change. SRCDATE is updated
						// before the question, so declining still marks the change as seen and it
						// is not offered again.
						if (DateTime.Compare(srcDate, fi.LastWriteTime) != 0)
						{
							// データセット上でも更新しておく
							dr["SRCDATE"] = fi.LastWriteTime;

							// 作成基準データと更新日付が異なっている場合
							// 確認メッセージを表示
							if (MessageBox.Show("接続リスト[" + name + "]のCSVファイルが更新されています\r\n" +
								"登録されている接続リストを更新しますか？",
								windowTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
							{
								// 元データを取り出し
								try
								{
									// step records the first failing stage: 1 XML read, 2 opening
									// the CSV, 3 unknown charset, 4 reading, 5 wrong column count,
									// 6 writing; any nonzero value skips the rest and deletes the
									// XML file.
									int step = 0;
									DataSet dsSrc = new DataSet();
									StreamReader sr = null;

									// XMLデータの取り出し
									try
									{
										dsSrc.ReadXml(listPath, XmlReadMode.ReadSchema);
										// Only the rows are cleared; the table and its schema are
										// reused for the new rows.
										dsSrc.Tables["SERVERS"].Clear();
										dsSrc.AcceptChanges();
									}
									catch (Exception)
									{
										step = 1;
									}

									// CSVデータ取り出し
									if (step == 0)
									{
										try
										{
											if (String.Compare(charset, "UTF-8") == 0)
											{
												sr = new StreamReader(srcPath, Encoding.UTF8);
											}
											else if (String.Compare(charset, "SHIFT-JIS") == 0)
											{
												sr = new StreamReader(srcPath, Encoding.GetEncoding("shift-jis"));
											}
											else
											{
												// Only the exact strings UTF-8 and SHIFT-JIS are
												// accepted, compared with case.
												step = 3;
											}
										}
										catch (Exception)
										{
											step = 2;
										}
									}

									if (step == 0)
									{
										try
										{
											// line counts physical lines so the first one can be
											// skipped when the CSV has a header row.
											int line = 0;
											while(!sr.EndOfStream)
											{
												string readline = null;
												string[] cols = null;
												readline = sr.ReadLine();
												line++;

												if (!header || line != 1)
												{
													// ReadLine returns null only at end of stream,
													// ending the loop early.
													if (readline == null) {
														break;
													}
													if (readline.Length > 0)
													{
														// The split ignores quoting, so a separator inside a
														// quoted field adds a column and fails the
														// six-column check.
														cols = readline.Split(new string[]{ separator }, System.StringSplitOptions.None);
														// Each line must give exactly six fields: PC, IP,
														// MAC, department, user, account.
														if(cols.Length != 6) {
															step = 5;
															break;
														}

														// Lines with both PC and IP empty are skipped, as
														// they could not be connected to.
														if (!(cols[0].Length == 0 && cols[1].Length == 0)) {
															for(int ii=0; ii<cols.Length; ii++) {
																string wk = cols[ii];
																// Only the first character of hold is used; a field
																// is unwrapped when it is at least 2 characters long
																// and starts and ends with it. With hold as a double
																// quote, "PC01" becomes PC01, a lone quote stays as
																// it is, and an empty quoted pair becomes empty.
																if(wk.Length>1 && wk[0]==hold[0] && wk[wk.Length-1]==hold[0]) {
																	cols[ii] = wk.Substring(1, wk.Length-2);
																}
															}
	
															DataRow newRow = dsSrc.Tables["SERVERS"].NewRow();
															newRow["PC"] = cols[0];
															newRow["IP"] = cols[1];
															newRow["MAC"] = cols[2];
															newRow["DEPARTMENT"] = cols[3];
															newRow["USER"] = cols[4];
															newRow["ACCOUNT"] = cols[5];
															dsSrc.Tables["SERVERS"].Rows.Add(newRow);
														}	// CSVに不備なデータがなければ
													}	// 空行でなければ
												}	// ヘッダあり解説行
											}	// 行ループ
										}
										catch (Exception)
										{
											step = 4;
										}
									}

									// XMLファイルへ出力
									if (step == 0)
									{
										try
										{
											// The rebuilt rows are committed before writing so the
											// file contains only current data.
											dsSrc.AcceptChanges();
											dsSrc.WriteXml(listPath, XmlWriteMode.WriteSchema);
										}
										catch (Exception)
										{
											step = 6;
										}
									}
									else
									{
										// 取り込みに失敗したら、接続リストファイルを削除する
										if (File.Exists(listPath))
										{
											try
											{
												// A failed rebuild removes the XML, so the list then
												// reports its file as missing until it is imported
												// again.
												File.Delete(listPath);
											}
											catch (Exception)
											{
											}
										}
									}

									// StreamReaderが生成されていれば破棄する
									if (sr != null)
									{
										sr.Close();
									}
								}
								catch (Exception)
								{
								}
							}
						}
					}
				}

				SaveConfigFile();
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int SetConnectionList(bool restore)
		{
			int nRet = 0;

			try
			{
				string wkName = "";
				if (restore)
				{
					// With restore, the previously selected name is reselected after the rebuild,
					// compared ignoring case.
					wkName = comboBox_ConnList.Text;
				}

				// コンボボックスの中身を再設置する
				comboBox_ConnList.Items.Clear();
				comboBox_ConnList.Text = "";
				foreach (DataRow dr in configData.Tables["CONN_LIST"].Select(null, "ORDER ASC"))
				{
					// Names are added in ORDER, matching the connection-list tab.
					comboBox_ConnList.Items.Add(dr["NAME"].ToString());
				}

				// 選択されていた内容を再選択する
				if (restore)
				{
					for (int ii = 0; ii < comboBox_ConnList.Items.Count; ii++)
					{
						// Setting SelectedIndex raises SelectedIndexChanged, which re-enables the
						// search controls.
						if (String.Compare(comboBox_ConnList.Items[ii].ToString(), wkName, true) == 0)
						{
							comboBox_ConnList.SelectedIndex = ii;
							break;
						}
					}
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int SetConnectServerList()
		{
			int nRet = 0;

			try
			{
				// The typed text is kept across the rebuild so refreshing the history does not
				// erase what the user entered.
				string wkName = comboBox_ConnectPC.Text;

				// コンボボックスの中身を再設置する
				comboBox_ConnectPC.Items.Clear();
				comboBox_ConnectPC.Text = "";
				// Most recently used first.
				foreach (DataRow dr in configData.Tables["CMB_SERVER"].Select(null, "TIME DESC"))
				{
					comboBox_ConnectPC.Items.Add(dr["NAME"].ToString());
				}

				// 元々設定されていた文字を再設定する
				comboBox_ConnectPC.Text = wkName;
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int SaveConnectServerName(string serverName)
		{
			int nRet = 0;

			try
			{
				// Looks up the name exactly as typed; each distinct spelling becomes its own
				// history entry.
				DataRow[] drs = configData.Tables["CMB_SERVER"].Select("NAME = '" + serverName + "'");
				if (drs == null || drs.Length == 0)
				{
					// 指定されているサーバー名を追加
					DataRow dr = configData.Tables["CMB_SERVER"].NewRow();
					// A new name is stamped with the current time and appended; when the table
					// grows beyond 10 entries, the oldest are removed.
					dr["TIME"] = DateTime.Now;
					dr["NAME"] = serverName;
					configData.Tables["CMB_SERVER"].Rows.Add(dr);

					// MAX_SERVERNAMESを超えた件数は削除する
					DataRow[] defDr = configData.Tables["CMB_SERVER"].Select(null, "TIME DESC");
					if (defDr != null && defDr.Length > MAX_SERVERNAMES)
					{
						// With 11 entries sorted newest first, deleteCnt is 1 and index 10, the
						// oldest, is deleted; deleted rows disappear when SaveConfigFile accepts
						// changes.
						int deleteCnt = defDr.Length - MAX_SERVERNAMES;
						int curPos = defDr.Length - 1;
						for (int ii = 0; ii < deleteCnt; ii++)
						{
							defDr[curPos].Delete();
							curPos--;
						}
					}
				}
				else
				{
					// 登録済みのサーバー名は使用日時を更新する
					drs[0]["TIME"] = DateTime.Now;
				}
			}
			catch (Exception)
			{
				// Saving and refreshing the combo box run even after a failure, so the UI always
				// matches the table.
				nRet = 10000;
			}

			// コンフィグファイルを保存
			SaveConfigFile();

			// コンボボックスを更新
			SetConnectServerList();

			return nRet;
		}

		private string GetConfirmMessage()
		{
			string retStr = null;

			int nPermit = 0;
			try
			{
				// Only an ENABLE_PERMIT value of exactly 1 enables the message; a missing row or
				// another value gives null.
				DataRow[] drs = configData.Tables["CFG_INT"].Select("NAME='ENABLE_PERMIT'");
				if (drs != null && drs.Length > 0 && (int)drs[0]["VAL"] == 1)
				{
					nPermit = 1;
				}
			}
			catch
			{
				nPermit = 0;
			}

			if (nPermit == 1)
			{
				try
				{
					DataRow[] drs = configData.Tables["CFG_STR"].Select("NAME='PERMIT'");
					if (drs != null && drs.Length > 0)
					{
						// When enabled, the stored text is returned, possibly empty; the handshake
						// treats null and empty alike.
						retStr = drs[0]["VAL"] != null ? drs[0]["VAL"].ToString() : "";
					}
				}
				catch (Exception)
				{
					retStr = null;
				}
			}

			return retStr;
		}

		private int GetConnectPort()
		{
			int portNum = DEFAULT_PORTNUM;

			try
			{
				DataRow[] drs = configData.Tables["CFG_INT"].Select("NAME='SERVER_PORT'");
				if (drs != null && drs.Length > 0)
				{
					// Falls back to 50100 when the row is missing, empty or not convertible.
					portNum = drs[0]["VAL"] != null ? Convert.ToInt32(drs[0]["VAL"]) : DEFAULT_PORTNUM;
				}
			}
			catch (Exception)
			{
				portNum = DEFAULT_PORTNUM;
			}

			return portNum;
		}

		private int RunRDeskClient(string serverName, ref ClientProcInfo cpi)
		{
			int nRet = 0;

			try
			{
				// Nothing starts and 0 is still returned when the client executable is missing
				// from modulePath.
				if (File.Exists(modulePath + CLIENTFILENAME))
				{
					// The 24-byte key and 8-byte IV become 64 lowercase hex characters passed with
					// /K.
					string dKeyHex = HexToStr(cpi.dKey);
					dKeyHex = dKeyHex + HexToStr(cpi.dIV);

					Process proc = new Process();
					proc.StartInfo.FileName = modulePath + CLIENTFILENAME;
					// The command line is: server, /C with the quoted config path, /K with the
					// session key, /MGR, and /Supervisor in supervisor mode.
					string arguments = serverName + " /C:\"" + modulePath + CONFIGFILENAME + "\" /K:" + dKeyHex + " /MGR";
					if (supervisorMode)
					{
						arguments = arguments + " /Supervisor";
					}
					proc.StartInfo.Arguments = arguments;

					try
					{
						// Only a process that actually started is recorded, with its session key,
						// for shutdown on close.
						if (proc.Start())
						{
							cpi.proc = proc;
							clientProcesses.Add(cpi);
						}
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		/// <summary>
		/// Runs on the connect worker. It uses cached credentials or asks for a password (the user
		/// is always the current Windows domain and user), runs SayHello_Auth on a fresh socket,
		/// caches the credentials on success, and reports errors on the UI thread. Returns 0 on
		/// success, -1 on cancel (no message), 99 to 102 for the server's specific refusals, and
		/// other positive codes for local failures.
		/// </summary>
		private int ServerAuth(ref ClientProcInfo cpi, string connectConfirmMsg, string server, int port)
		{
			int nRet = 0;

			string certuser = null;
			string certpass = null;

			// 認証情報の決定
			if (nRet == 0)
			{
				if (certset.Contains(server))
				{
					CERT_INFO tmpCert = (CERT_INFO)certset[server];
					certuser = tmpCert.certuser;
					certpass = tmpCert.certpass;
				} else {
					ServerAuthDlg dlg = new ServerAuthDlg();
					// The dialog must be shown on the UI thread, so it is invoked and its result
					// unboxed.
					if ((DialogResult)this.Invoke(new Func<DialogResult>(dlg.ShowDialog)) == DialogResult.OK)
					{
						certuser = Environment.UserDomainName + "\\" + Environment.UserName;
						certpass = dlg.password;
					} else {
						nRet = -1;
					}
				}
			}

			// Guards against a cached entry with an empty user.
			if (nRet >= 0 && (certuser == null || certuser.Length <= 0))
			{
				nRet = 1;
			}

			// 接続用ソケットの生成
			Socket socket = null;
			if (nRet == 0)
			{
				// 3-second send and receive timeouts are set on the new socket; SayHello_Auth
				// raises the receive timeout when a permit message is sent.
				socket = ConnectServer(server, port);
				if (socket != null)
				{
					// 同期モードで動作させる
					socket.Blocking = true;
					// Nagleのアルゴリズムを無効にする
					socket.NoDelay = true;
					// タイムアウトの設定
					socket.SendTimeout = 3000;
					socket.ReceiveTimeout = 3000;
				}
				else
				{
					nRet = 2;
				}
			}

			// 接続状態管理の確立
			if (nRet == 0)
			{
				// The session key obtained in the handshake is written into cpi even if a later
				// step fails; only a zero result leads to starting the client.
				int cret = SayHello_Auth(socket, ref cpi, certuser, certpass, connectConfirmMsg);
				if (cret == 0)
				{
					// Successful credentials replace or add the cache entry, so later connections
					// skip the dialog.
					if (certset.Contains(server))
					{
						CERT_INFO tmpCert = (CERT_INFO)certset[server];
						tmpCert.certuser = certuser;
						tmpCert.certpass = certpass;
						certset[server] = tmpCert;
					} else {
						CERT_INFO tmpCert = new CERT_INFO();
						tmpCert.certuser = certuser;
						tmpCert.certpass = certpass;
						certset.Add(server, tmpCert);
					}
				} else if (cret == 99) {
					nRet = 99;
				} else if (cret == 100) {
					nRet = 100;
				} else if (cret == 101) {
					nRet = 101;
				} else if (cret == 102) {
					nRet = 102;
				} else if (cret != 0) {
					nRet = 3;
				}
			}

			// 接続解除
			try
			{
				if (socket != null)
				{
					// The socket is only used for the handshake; the launched client opens its own
					// connection.
					socket.Shutdown(SocketShutdown.Both);
					socket.Close();
				}
			}
			catch (Exception)
			{
			}
			socket = null;

			// エラーメッセージ（メッセージは画面のスレッドで表示する）
			this.Invoke(new MethodInvoker(delegate
			{
				// A rejected password (99) also removes the cache entry so the next attempt shows
				// the dialog again.
				if (nRet == 99)
				{
					if (certset.Contains(server))
					{
						certset.Remove(server);
						MessageBox.Show("パスワードが不正です。\n認証キャッシュ情報を削除しましたので再度接続を行ってください。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					} else {
						MessageBox.Show("パスワードが不正です。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				} else if (nRet == 100) {
					MessageBox.Show("ログオンユーザーに接続を拒否されました。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (nRet == 101) {
					MessageBox.Show("ログオンユーザーが接続確認に応答しないためタイムアウトが発生しました。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (nRet == 102) {
					MessageBox.Show("ユーザーがログオンしていないため、接続確認が行えませんでした。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (nRet > 0) {
					MessageBox.Show("認証中にエラーが発生しました。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}));

			return nRet;
		}

		/// <summary>
		/// Same flow as ServerAuth, except that the user name is typed into its own dialog instead
		/// of being taken from the current Windows session; the handshake itself is still
		/// SayHello_Auth, which hashes the password.
		/// </summary>
		private int ServerAuthOS(ref ClientProcInfo cpi, string connectConfirmMsg, string server, int port)
		{
			int nRet = 0;

			string certuser = null;
			string certpass = null;

			// 認証情報の決定
			if (nRet == 0)
			{
				if (certset.Contains(server))
				{
					CERT_INFO tmpCert = (CERT_INFO)certset[server];
					certuser = tmpCert.certuser;
					certpass = tmpCert.certpass;
				}
				else
				{
					ServerAuthOSDlg dlg = new ServerAuthOSDlg();
					if ((DialogResult)this.Invoke(new Func<DialogResult>(dlg.ShowDialog)) == DialogResult.OK)
					{
						certuser = dlg.userName;
						certpass = dlg.password;
					}
					else
					{
						nRet = -1;
					}
				}
			}

			if (nRet >= 0 && (certuser == null || certuser.Length <= 0))
			{
				nRet = 1;
			}

			// 接続用ソケットの生成
			Socket socket = null;
			if (nRet == 0)
			{
				socket = ConnectServer(server, port);
				if (socket != null)
				{
					// 同期モードで動作させる
					socket.Blocking = true;
					// Nagleのアルゴリズムを無効にする
					socket.NoDelay = true;
					// タイムアウトの設定
					socket.SendTimeout = 3000;
					socket.ReceiveTimeout = 3000;
				}
				else
				{
					nRet = 2;
				}
			}

			// 接続状態管理の確立
			if (nRet == 0)
			{
				int cret = SayHello_Auth(socket, ref cpi, certuser, certpass, connectConfirmMsg);
				if (cret == 0)
				{
					if (certset.Contains(server))
					{
						CERT_INFO tmpCert = (CERT_INFO)certset[server];
						tmpCert.certuser = certuser;
						tmpCert.certpass = certpass;
						certset[server] = tmpCert;
					}
					else
					{
						CERT_INFO tmpCert = new CERT_INFO();
						tmpCert.certuser = certuser;
						tmpCert.certpass = certpass;
						certset.Add(server, tmpCert);
					}
				}
				else if (cret == 99)
				{
					nRet = 99;
				} else if (cret == 100) {
					nRet = 100;
				} else if (cret == 101) {
					nRet = 101;
				} else if (cret == 102) {
					nRet = 102;
				} else if (cret != 0) {
					nRet = 3;
				}
			}
			// 接続解除
			try
			{
				if (socket != null)
				{
					socket.Shutdown(SocketShutdown.Both);
					socket.Close();
				}
			}
			catch (Exception)
			{
			}
			socket = null;

			// エラーメッセージ（メッセージは画面のスレッドで表示する）
			this.Invoke(new MethodInvoker(delegate
			{
				if (nRet == 99)
				{
					if (certset.Contains(server))
					{
						certset.Remove(server);
						// Same cache removal on 99, with wording that covers a wrong user name as
						// well.
						MessageBox.Show("ユーザー/パスワードが不正です。\n認証キャッシュ情報を削除しましたので再度接続を行ってください。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					} else {
						MessageBox.Show("ユーザー/パスワードが不正です。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				} else if (nRet == 100) {
					MessageBox.Show("ログオンユーザーに接続を拒否されました。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (nRet == 101) {
					MessageBox.Show("ログオンユーザーが接続確認に応答しないためタイムアウトが発生しました。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (nRet == 102) {
					MessageBox.Show("ユーザーがログオンしていないため、接続確認が行えませんでした。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if (nRet > 0) {
					MessageBox.Show("認証中にエラーが発生しました。", "接続認証", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}));

			return nRet;
		}

		private Socket ConnectServer(string server, int port)
		{
			Socket socket = null;
			// DNS resolution takes the first IPv4 address; when there is none, building the
			// endpoint throws, and the method returns null like any other failure.
			try
			{
				// サーバーのアドレスをIPアドレスに解決する
				IPAddress ipAddr = Array.Find(Dns.GetHostAddresses(server), a => a.AddressFamily == AddressFamily.InterNetwork);
				// IPエンドポイントを作成
				IPEndPoint endPoint = new IPEndPoint(ipAddr, port);

				// ソケットを作成
				socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				// タイムアウトの設定（5秒）
				socket.ReceiveTimeout = 5000;
				// These timeouts cover send and receive, not the Connect call itself; callers set
				// their own values afterwards.
				socket.SendTimeout = 5000;

				// サーバーと接続
				socket.Connect(endPoint);
			}
			catch (Exception)
			{
				// Every failure returns null with no socket left open.
				if (socket != null)
				{
					socket.Close();
				}
				socket = null;
			}

			return socket;
		}

		/// <summary>
		/// Handshake, in order: send 8 bytes (values 0 to 7) encrypted with the static key behind a
		/// 4-byte zero prefix; receive and decrypt a 32-byte block giving the session key and IV;
		/// send, encrypted with that session key, [user length][UTF-16 user][hash length][SHA-512
		/// of UTF-16 password][message length][UTF-16 message]; receive a 4-byte result; send an
		/// empty request as the closing notice. Each step runs only if the previous ones succeeded,
		/// and the number returned names the first failing step.
		/// </summary>
		private int SayHello_Auth(Socket socket, ref ClientProcInfo cpi, string user, string password, string confirmMsg)
		{
			int nRet = 0;

			try
			{
				if (confirmMsg != null && confirmMsg.Length > 0)
				{
					// With a permit message the server waits for the remote user's answer, so the
					// receive timeout is raised to 60 s.
					socket.ReceiveTimeout = DISABLETIMER_INTERVAL;
				}

				// KEY／IV取得用のデータを送信
				Byte[] keyBuffer = new Byte[8];
				// TripleDES in its default CBC mode with PKCS7 padding turns these 8 bytes into
				// 16, so the request below is 4 + 16 = 20 bytes.
				for (int ii = 0; ii < 8; ii++)
				{
					keyBuffer[ii] = (Byte)ii;
				}
				
				//////// Encrypt ////////
				keyBuffer = Encrypt(keyBuffer, true, null, null);
				// Encrypt returns null on any failure, which becomes code 1.
				if (keyBuffer == null)
				{
					nRet = 1;
				}

				// 送信バッファの作成
				Byte[] requestBuffer = null;
				if (nRet == 0)
				{
					try
					{
						// The first 4 bytes stay zero.
						requestBuffer = new byte[4 + keyBuffer.Length];
						requestBuffer[0] = 0;
						requestBuffer[1] = 0;
						requestBuffer[2] = 0;
						requestBuffer[3] = 0;
						Array.Copy(keyBuffer, 0, requestBuffer, 4, keyBuffer.Length);
					}
					catch
					{
						nRet = 2;
					}
				}

				// GetKey要求
				if (nRet == 0)
				{
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, requestBuffer, requestBuffer.Length) != 0)
					{
						nRet = 3;
					}
				}

				// GetKey応答
				Byte[] dyKeyDatas = null;
				if (nRet == 0)
				{
					RDESK_NET_RESPONSE response = null;
					if (RecvResponse(socket, ref response, ref dyKeyDatas) != 0)
					{
						nRet = 4;
					}
				}

				//////// Decrypt ////////
				if (nRet == 0)
				{
					if (dyKeyDatas != null && dyKeyDatas.Length > 0)
					{
						// The reply is decrypted with the same static key.
						dyKeyDatas = Decrypt(dyKeyDatas, true, null, null);
						if (dyKeyDatas == null)
						{
							nRet = 5;
						}
					}
					else
					{
						nRet = 6;
					}
				}

				// 動的キーの決定
				if (nRet == 0)
				{
					// Exactly 32 decrypted bytes are required: 24 for the session key and 8 for
					// the IV.
					if (dyKeyDatas != null && dyKeyDatas.Length == 32)
					{
						if (SetDynamicCryptKey(dyKeyDatas, ref cpi.dKey, ref cpi.dIV) != 0)
						{
							nRet = 7;
						}
					}
					else
					{
						nRet = 8;
					}
				}

				// 認証用データの作成
				Byte[] userBytes = null;
				if (nRet == 0)
				{
					if (user != null && user.Length > 0)
					{
						// Encoding.Unicode gives 2 bytes per character, so a user of 3 characters
						// is written as 6 bytes with a length field of 6.
						userBytes = System.Text.Encoding.Unicode.GetBytes(user);
					}
					else
					{
						nRet = 9;
					}
				}

				Byte[] userLength = new byte[4];
				if (nRet == 0)
				{
					try
					{
						if (userBytes != null && userBytes.Length > 0)
						{
							// The length is written through a pinned pointer, which gives the int
							// in the machine's native byte order.
							GCHandle hUserLength = GCHandle.Alloc(userLength, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(userLength, 0);
							Marshal.WriteInt32(pData, userBytes.Length);
							hUserLength.Free();
						}
					}
					catch
					{
						nRet = 10;
					}
				}

				Byte[] passBytes = null;
				if (nRet == 0)
				{
					if (password != null && password.Length > 0)
					{
						// The password is sent as its SHA-512 hash, always 64 bytes, so the
						// password length field is 64.
						Byte[] tmpBytes = System.Text.Encoding.Unicode.GetBytes(password);
						SHA512 shaM = new SHA512Managed();
						passBytes = shaM.ComputeHash(tmpBytes);
					}
					else
					{
						nRet = 11;
					}
				}

				Byte[] passLength = new byte[4];
				if (nRet == 0)
				{
					try
					{
						if (passBytes != null && passBytes.Length > 0)
						{
							GCHandle hPassLength = GCHandle.Alloc(passLength, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(passLength, 0);
							Marshal.WriteInt32(pData, passBytes.Length);
							hPassLength.Free();
						}
					}
					catch
					{
						nRet = 12;
					}
				}

				Byte[] msgBytes = null;
				if (nRet == 0)
				{
					if (confirmMsg != null && confirmMsg.Length > 0)
					{
						// The message goes through ExpandDotCOEPath first, so ##%USERNAME%## style
						// markers become the local values.
						string tmpMsg = ExpandDotCOEPath(confirmMsg);

						msgBytes = System.Text.Encoding.Unicode.GetBytes(tmpMsg);
					}
				}

				Byte[] msgLength = new byte[4];
				if (nRet == 0)
				{
					try
					{
						if (msgBytes != null && msgBytes.Length > 0)
						{
							GCHandle hMsgLength = GCHandle.Alloc(msgLength, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(msgLength, 0);
							Marshal.WriteInt32(pData, msgBytes.Length);
							hMsgLength.Free();
						}
					}
					catch
					{
						nRet = 13;
					}
				}


				// 送信データのバッファ生成
				keyBuffer = null;
				if (nRet == 0)
				{
					try
					{
						// Without a message, its length field stays four zero bytes and no text
						// follows.
						System.IO.MemoryStream ms = new System.IO.MemoryStream();

						ms.Write(userLength, 0, 4);
						ms.Write(userBytes, 0, userBytes.Length);
						ms.Write(passLength, 0, 4);
						if (passBytes != null && passBytes.Length > 0)
						{
							ms.Write(passBytes, 0, passBytes.Length);
						}
						ms.Write(msgLength, 0, 4);
						if (msgBytes != null && msgBytes.Length > 0)
						{
							ms.Write(msgBytes, 0, msgBytes.Length);
						}

						keyBuffer = ms.ToArray();
					}
					catch
					{
						nRet = 14;
					}
				}

				///////// Encrypt ////////
				if (nRet == 0)
				{
					// The credential block is encrypted with the session key just received, not
					// the static key.
					keyBuffer = Encrypt(keyBuffer, false, cpi.dKey, cpi.dIV);
					if (keyBuffer == null)
					{
						nRet = 15;
					}
				}

				// 認証要求
				if (nRet == 0)
				{
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, keyBuffer, keyBuffer.Length) != 0)
					{
						nRet = 16;
					}
				}

				// 認証応答
				Byte[] authResult = null;
				if (nRet == 0)
				{
					RDESK_NET_RESPONSE response = null;
					if (RecvResponse(socket, ref response, ref authResult) != 0)
					{
						nRet = 17;
					}
				}

				// 切断通知
				if (nRet == 0)
				{
					// The empty request is the closing notice, sent before the result is
					// interpreted.
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, null, 0) != 0)
					{
						nRet = 18;
					}
				}

				// 認証結果の判定
				if (nRet == 0)
				{
					// The result must be exactly 4 bytes: 0 is success, 99 to 102 pass through as
					// specific refusals, and any other value becomes 19.
					if (authResult != null && authResult.Length == 4)
					{
						try
						{
							GCHandle hAuthResult = GCHandle.Alloc(authResult, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(authResult, 0);
							Int32 intAuthResult = Marshal.ReadInt32(pData);
							hAuthResult.Free();
							if (intAuthResult == 99)
							{
								nRet = 99;
							} else if (intAuthResult == 100) {
								nRet = 100;
							} else if (intAuthResult == 101) {
								nRet = 101;
							} else if (intAuthResult == 102) {
								nRet = 102;
							} else if (intAuthResult != 0) {
								nRet = 19;
							}
						}
						catch
						{
							nRet = 20;
						}
					}
					else
					{
						nRet = 21;
					}
				}
			}
			catch (Exception)
			{
				nRet = 22;
			}

			return nRet;
		}

		private int SayHello_AuthOS(Socket socket, ref ClientProcInfo cpi, string user, string password, string confirmMsg)
		{
			int nRet = 0;

			try
			{
				if (confirmMsg != null && confirmMsg.Length > 0)
				{
					socket.ReceiveTimeout = DISABLETIMER_INTERVAL;
				}

				// KEY／IV取得用のデータを送信
				Byte[] keyBuffer = new Byte[8];
				for (int ii = 0; ii < 8; ii++)
				{
					keyBuffer[ii] = (Byte)ii;
				}

				//////// Encrypt ////////
				keyBuffer = Encrypt(keyBuffer, true, null, null);
				if (keyBuffer == null)
				{
					nRet = 1;
				}

				// 送信バッファの作成
				Byte[] requestBuffer = null;
				if (nRet == 0)
				{
					try
					{
						requestBuffer = new byte[4 + keyBuffer.Length];
						requestBuffer[0] = 0;
						requestBuffer[1] = 0;
						requestBuffer[2] = 0;
						requestBuffer[3] = 0;
						Array.Copy(keyBuffer, 0, requestBuffer, 4, keyBuffer.Length);
					}
					catch
					{
						nRet = 2;
					}
				}

				// GetKey要求
				if (nRet == 0)
				{
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, requestBuffer, requestBuffer.Length) != 0)
					{
						nRet = 3;
					}
				}

				// GetKey応答
				Byte[] dyKeyDatas = null;
				if (nRet == 0)
				{
					RDESK_NET_RESPONSE response = null;
					if (RecvResponse(socket, ref response, ref dyKeyDatas) != 0)
					{
						nRet = 4;
					}
				}

				//////// Decrypt ////////
				if (nRet == 0)
				{
					if (dyKeyDatas != null && dyKeyDatas.Length > 0)
					{
						dyKeyDatas = Decrypt(dyKeyDatas, true, null, null);
						if (dyKeyDatas == null)
						{
							nRet = 5;
						}
					}
					else
					{
						nRet = 6;
					}
				}

				// 動的キーの決定
				if (nRet == 0)
				{
					if (dyKeyDatas != null && dyKeyDatas.Length == 32)
					{
						if (SetDynamicCryptKey(dyKeyDatas, ref cpi.dKey, ref cpi.dIV) != 0)
						{
							nRet = 7;
						}
					}
					else
					{
						nRet = 8;
					}
				}

				// 認証用データの作成
				Byte[] userBytes = null;
				if (nRet == 0)
				{
					if (user != null && user.Length > 0)
					{
						userBytes = System.Text.Encoding.Unicode.GetBytes(user);
					}
					else
					{
						nRet = 9;
					}
				}

				Byte[] userLength = new byte[4];
				if (nRet == 0)
				{
					try
					{
						if (userBytes != null && userBytes.Length > 0)
						{
							GCHandle hUserLength = GCHandle.Alloc(userLength, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(userLength, 0);
							Marshal.WriteInt32(pData, userBytes.Length);
							hUserLength.Free();
						}
					}
					catch
					{
						nRet = 10;
					}
				}
				Byte[] passBytes = null;
				if (nRet == 0)
				{
					if (password != null && password.Length > 0)
					{
						// This variant sends the password as plain UTF-16 bytes rather than a
						// SHA-512 hash, so its length field is twice the character count.
						passBytes = System.Text.Encoding.Unicode.GetBytes(password);
					}
					else
					{
						nRet = 11;
					}
				}

				Byte[] passLength = new byte[4];
				if (nRet == 0)
				{
					try
					{
						if (passBytes != null && passBytes.Length > 0)
						{
							GCHandle hPassLength = GCHandle.Alloc(passLength, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(passLength, 0);
							Marshal.WriteInt32(pData, passBytes.Length);
							hPassLength.Free();
						}
					}
					catch
					{
						nRet = 12;
					}
				}

				Byte[] msgBytes = null;
				if (nRet == 0)
				{
					if (confirmMsg != null && confirmMsg.Length > 0)
					{
						string tmpMsg = ExpandDotCOEPath(confirmMsg);

						msgBytes = System.Text.Encoding.Unicode.GetBytes(tmpMsg);
					}
				}

				Byte[] msgLength = new byte[4];
				if (nRet == 0)
				{
					try
					{
						if (msgBytes != null && msgBytes.Length > 0)
						{
							GCHandle hMsgLength = GCHandle.Alloc(msgLength, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(msgLength, 0);
							Marshal.WriteInt32(pData, msgBytes.Length);
							hMsgLength.Free();
						}
					}
					catch
					{
						nRet = 13;
					}
				}


				// 送信データのバッファ生成
				keyBuffer = null;
				if (nRet == 0)
				{
					try
					{
						System.IO.MemoryStream ms = new System.IO.MemoryStream();

						ms.Write(userLength, 0, 4);
						ms.Write(userBytes, 0, userBytes.Length);
						ms.Write(passLength, 0, 4);
						if (passBytes != null && passBytes.Length > 0)
						{
							ms.Write(passBytes, 0, passBytes.Length);
						}
						ms.Write(msgLength, 0, 4);
						if (msgBytes != null && msgBytes.Length > 0)
						{
							ms.Write(msgBytes, 0, msgBytes.Length);
						}

						keyBuffer = ms.ToArray();
					}
					catch
					{
						nRet = 14;
					}
				}

				///////// Encrypt ////////
				if (nRet == 0)
				{
					keyBuffer = Encrypt(keyBuffer, false, cpi.dKey, cpi.dIV);
					if (keyBuffer == null)
					{
						nRet = 15;
					}
				}

				// 認証要求
				if (nRet == 0)
				{
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, keyBuffer, keyBuffer.Length) != 0)
					{
						nRet = 16;
					}
				}

				// 認証応答
				Byte[] authResult = null;
				if (nRet == 0)
				{
					RDESK_NET_RESPONSE response = null;
					if (RecvResponse(socket, ref response, ref authResult) != 0)
					{
						nRet = 17;
					}
				}

				// 切断通知
				if (nRet == 0)
				{
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, null, 0) != 0)
					{
						nRet = 18;
					}
				}

				// 認証結果の判定
				if (nRet == 0)
				{
					if (authResult != null && authResult.Length == 4)
					{
						try
						{
							GCHandle hAuthResult = GCHandle.Alloc(authResult, GCHandleType.Pinned);
							IntPtr pData = Marshal.UnsafeAddrOfPinnedArrayElement(authResult, 0);
							Int32 intAuthResult = Marshal.ReadInt32(pData);
							hAuthResult.Free();
							// Unlike SayHello_Auth, a result of 102 is not kept separate and
							// becomes 19.
							if (intAuthResult == 99)
							{
								nRet = 99;
							}
							else if (intAuthResult == 100)
							{
								nRet = 100;
							}
							else if (intAuthResult == 101)
							{
								nRet = 101;
							}
							else if (intAuthResult != 0)
							{
								nRet = 19;
							}
						}
						catch
						{
							nRet = 20;
						}
					}
					else
					{
						nRet = 21;
					}
				}
			}
			catch (Exception)
			{
				nRet = 22;
			}

			return nRet;
		}

		/// <summary>
		/// Uses the static key and IV when staticKey is true, otherwise the given session key and
		/// IV, and returns null on any failure.
		/// </summary>
		private byte[] Encrypt(byte[] srcDatas, bool staticKey, byte[] dKey, byte[] dIV)
		{
			int nRet = 0;
			byte[] retDatas = null;

			try
			{
				TripleDESCryptoServiceProvider des = null;
				try
				{
					des = new TripleDESCryptoServiceProvider();
				}
				catch
				{
					des = null;
				}

				if (des == null)
				{
					nRet = 1;
				}

				MemoryStream ms = null;
				CryptoStream cst = null;

				if (nRet == 0)
				{
					try
					{
						ms = new MemoryStream();
						if (staticKey)
						{
							// The key and IV must have TripleDES sizes (24 or 16 bytes for the
							// key, 8 for the IV), or creating the encryptor throws and the result
							// is null.
							cst = new CryptoStream(ms, des.CreateEncryptor(sKey, sIV), CryptoStreamMode.Write);
						} else {
							cst = new CryptoStream(ms, des.CreateEncryptor(dKey, dIV), CryptoStreamMode.Write);
						}
					}
					catch
					{
						nRet = 2;
					}
				}

				if (nRet == 0)
				{
					try
					{
						if (cst != null)
						{
							cst.Write(srcDatas, 0, srcDatas.Length);
						}
					}
					catch
					{
						nRet = 3;
					}
				}

				// Closing the CryptoStream writes the final padded block, so it has to happen
				// before ToArray; ToArray still works on the closed MemoryStream.
				if (cst != null)
				{
					cst.Close();
				}

				if (nRet == 0)
				{
					try
					{
						if (ms != null)
						{
							// The ciphertext is always padded to a multiple of 8 bytes, with at
							// least one added byte.
							retDatas = ms.ToArray();
						}
					}
					catch
					{
						nRet = 4;
					}
				}

				if (ms != null)
				{
					ms.Close();
				}
			}
			catch
			{
				nRet = 5;
			}

			if (nRet != 0)
			{
				retDatas = null;
			}

			return retDatas;
		}

		/// <summary>
		/// Mirror of Encrypt. A wrong key or corrupt data usually surfaces as a padding error when
		/// the stream is closed, which reaches the outer catch and returns null.
		/// </summary>
		private byte[] Decrypt(byte[] encDatas, bool staticKey, byte[] dKey, byte[] dIV)
		{
			int nRet = 0;
			byte[] retDatas = null;

			try
			{
				TripleDESCryptoServiceProvider des = null;
				try
				{
					des = new TripleDESCryptoServiceProvider();
				}
				catch
				{
					des = null;
				}

				if (des == null)
				{
					nRet = 1;
				}

				MemoryStream ms = null;
				CryptoStream cst = null;

				if (nRet == 0)
				{
					try
					{
						ms = new MemoryStream();
						if (staticKey)
						{
							cst = new CryptoStream(ms, des.CreateDecryptor(sKey, sIV), CryptoStreamMode.Write);
						} else {
							cst = new CryptoStream(ms, des.CreateDecryptor(dKey, dIV), CryptoStreamMode.Write);
						}
					}
					catch
					{
						nRet = 2;
					}
				}

				if (nRet == 0)
				{
					try
					{
						if (cst != null)
						{
							cst.Write(encDatas, 0, encDatas.Length);
						}
					}
					catch
					{
						nRet = 3;
					}
				}

				if (cst != null)
				{
					cst.Close();
				}

				if (nRet == 0)
				{
					try
					{
						if (ms != null)
						{
							retDatas = ms.ToArray();
						}
					}
					catch
					{
						nRet = 4;
					}
				}

				if (ms != null)
				{
					ms.Close();
				}
			}
			catch
			{
				nRet = 5;
			}

			if (nRet != 0)
			{
				retDatas = null;
			}

			return retDatas;
		}

		/// <summary>
		/// Sends an RDESK_NET_REQUEST header built as raw bytes from the marshalled struct, then
		/// dataSize bytes of data when data is non-null and dataSize is positive. Returns 1 when
		/// the header failed and 2 when the data failed; the data is still attempted after a header
		/// failure.
		/// </summary>
		int SendRequest(Socket socket, RDESK_NET_COMMAND command, Byte[] data, int dataSize)
		{
			int nRet = 0;

			// ヘッダの送信
			try
			{
				// ヘッダの作成
				RDESK_NET_REQUEST request = new RDESK_NET_REQUEST();
				request.command = command;
				request.dataSize = dataSize;

				// The header's size and byte layout are whatever the struct marshals to, and the
				// receiver must read the same layout.
				int cmdSize = Marshal.SizeOf(typeof(RDESK_NET_REQUEST));
				byte[] cmdBuff = new Byte[cmdSize];
				GCHandle hCmdBuff = GCHandle.Alloc(cmdBuff, GCHandleType.Pinned);
				IntPtr pCmdBuff = Marshal.UnsafeAddrOfPinnedArrayElement(cmdBuff, 0);
				Marshal.StructureToPtr(request, pCmdBuff, false);
				hCmdBuff.Free();

				// ヘッダの送信
				int size;
				int sent = 0;
				do
				{
					size = cmdSize - sent;
					// Each Send is limited to the socket's send buffer size, and the loop
					// continues until the whole header has gone.
					if (size > socket.SendBufferSize)
					{
						size = socket.SendBufferSize;
					}
					sent += socket.Send(cmdBuff, sent, size, SocketFlags.None);
				} while (sent < cmdSize);
			}
			catch
			{
				nRet = 1;
			}

			// データの送信
			try
			{
				if (data != null && dataSize > 0)
				{
					int size;
					int sent = 0;
					do
					{
						size = dataSize - sent;
						if (size > socket.SendBufferSize)
						{
							size = socket.SendBufferSize;
						}
						sent += socket.Send(data, sent, size, SocketFlags.None);
					} while (sent < dataSize);
				}
			}
			catch
			{
				nRet = 2;
			}

			return nRet;
		}

		/// <summary>
		/// Reads a fixed-size RDESK_NET_RESPONSE header and then dataSize body bytes into a new
		/// array. A read returning 0 bytes ends a loop early. If not a single header byte arrives,
		/// response stays null, reading its dataSize throws, and the result is 3.
		/// </summary>
		int RecvResponse(Socket socket, ref RDESK_NET_RESPONSE response, ref Byte[] data)
		{
			int nRet = 0;

			if (nRet == 0)
			{
				try
				{
					int resSize = Marshal.SizeOf(typeof(RDESK_NET_RESPONSE));
					byte[] resBuff = new Byte[resSize];
					int size = 0;
					int recvSize = 0;
					int recvCount = 0;

					// レスポンスの受信
					do
					{
						size = resSize - recvCount;
						if (size > socket.ReceiveBufferSize)
						{
							size = socket.ReceiveBufferSize;
						}
						// Receive returns 0 when the peer has closed the connection, which ends
						// the loop.
						recvSize = socket.Receive(resBuff, recvCount, size, SocketFlags.None);
						if (recvSize <= 0)
						{
							break;
						}
						recvCount += recvSize;
					} while (recvCount < resSize);

					// レスポンスの取り出し
					if (recvCount > 0)
					{
						// The header is decoded even when fewer than resSize bytes arrived.
						GCHandle hResBuff = GCHandle.Alloc(resBuff, GCHandleType.Pinned);
						IntPtr pResBuff = Marshal.UnsafeAddrOfPinnedArrayElement(resBuff, 0);
						response = (RDESK_NET_RESPONSE)Marshal.PtrToStructure(pResBuff, typeof(RDESK_NET_RESPONSE));
						hResBuff.Free();
					}
				}
				catch
				{
					nRet = 2;
				}
			}


			// レスポンスの取得に失敗した場合は処理しない
			if (nRet != 0)
			{
				response = null;
			}

			if (nRet == 0)
			{
				try
				{
					// A dataSize of 0 or less leaves data as it was passed in, usually null.
					if (response.dataSize > 0)
					{
						int recvSize = 0;
						int recvCount = 0;
						int size = 0;
						// The array is allocated at the full announced size before the body is
						// read.
						data = new byte[response.dataSize];

						do
						{
							size = response.dataSize - recvCount;
							if (size > socket.ReceiveBufferSize)
							{
								size = socket.ReceiveBufferSize;
							}
							recvSize = socket.Receive(data, recvCount, size, SocketFlags.None);
							if (recvSize <= 0)
							{
								break;
							}
							recvCount += recvSize;
						} while (recvCount < response.dataSize);
					}
				}
				catch (Exception)
				{
					nRet = 3;
				}
			}

			return nRet;
		}

		int SetDynamicCryptKey(byte[] keyDatas, ref byte[] dKey, ref byte[] dIV)
		{
			int nRet = 0;

			try
			{
				// The arrays are allocated only when missing, so a ClientProcInfo reused for
				// another handshake has its key overwritten in place.
				if (dKey == null) {
					dKey = new byte[24];
				}
				if (dIV == null) {
					dIV = new byte[8];
				}

				// Access Key
				for (int ii = 0; ii < 24; ii++)
				{
					// Bytes 0 to 23 become the key and bytes 24 to 31 the IV; callers guarantee a
					// 32-byte input.
					dKey[ii] = keyDatas[ii];
				}

				// Access IV
				for (int ii = 0; ii < 8; ii ++ )
				{
					dIV[ii] = keyDatas[24 + ii];
				}
			}
			catch
			{
				nRet = 1;
			}

			return nRet;
		}

		public string HexToStr(byte[] datas)
		{
			// Despite its name, this turns bytes into text: two lowercase hex digits per byte,
			// 0x0A giving 0a and 0xFF giving ff, so 32 bytes give 64 characters.
			StringBuilder sb = new StringBuilder(datas.Length * 2);

			foreach (Byte bt in datas)
			{
				//１バイト16進数表記変換
				if (bt < 0x10)
				{
					// Convert.ToString gives a single digit below 0x10, so a leading zero keeps
					// every byte at two characters.
					sb.Append('0');
				}
				sb.Append(Convert.ToString(bt, 16));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Opens a connection with 2-second timeouts, runs SayHello_Info and closes it again. On
		/// any failure the default struct is returned, with Version null, which callers treat as
		/// unreachable.
		/// </summary>
		private SERVER_STATUS_INFO ServerStatusInfo(string server, int port)
		{
			SERVER_STATUS_INFO ssi;
			ssi = new SERVER_STATUS_INFO();

			int nRet = 0;

			// 接続用ソケットの生成
			Socket socket = ConnectServer(server, port);
			if (socket != null)
			{
				// 同期モードで動作させる
				socket.Blocking = true;
				// Nagleのアルゴリズムを無効にする
				socket.NoDelay = true;
				// タイムアウトの設定
				socket.SendTimeout = 2000;
				// Shorter than the handshake's timeouts, since this runs for every row on each
				// timer pass.
				socket.ReceiveTimeout = 2000;
			}
			else
			{
				nRet = 1;
			}

			// サーバー情報の確認
			if (nRet == 0)
			{
				if (SayHello_Info(socket, ref ssi) != 0)
				{
					nRet = 2;
				}
			}

			// 接続切断
			try
			{
				if (socket != null)
				{
					socket.Shutdown(SocketShutdown.Both);
					socket.Close();
				}
			}
			catch (Exception)
			{
			}
			socket = null;

			return ssi;
		}

		/// <summary>
		/// Sends an empty request, reads the reply, sends the closing notice, then parses the body:
		/// [length][UTF-16 version][length][logon user][length][MAC][int connect], and only when
		/// connect is 1: [length][connected IP][int port][length][connected user][six ints: year,
		/// month, day, hour, minute, second]. Lengths are in bytes, and a length of 0 leaves that
		/// string null. Output fields are written only if everything parsed.
		/// </summary>
		private int SayHello_Info(Socket socket, ref SERVER_STATUS_INFO serverStatusInfo)
		{
			int nRet = 0;

			string serverVersion = null;
			string logonUser = null;
			string macAddress = null;
			int connect = -1;
			string connectIPAddress = null;
			int connectPort = -1;
			string connectUserName = null;
			DateTime connectStartDateTime = DateTime.MaxValue;
			GCHandle hRecvBuff = new GCHandle();

			try
			{
				// サーバー情報の要求
				if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, null, 0) != 0)
				{
					// Each stage depends on the previous one; the number returned names the first
					// failing stage.
					nRet = 1;
				}

				// サーバー情報を取得
				RDESK_NET_RESPONSE response = null;
				byte[] recvBuff = null;
				if (nRet == 0)
				{
					if (RecvResponse(socket, ref response, ref recvBuff) != 0)
					{
						nRet = 2;
					}
				}

				// 切断通知
				if (nRet == 0)
				{
					if (SendRequest(socket, RDESK_NET_COMMAND.REQUEST, null, 0) != 0)
					{
						nRet = 3;
					}
				}

				// サーバー情報の取得
				if (nRet == 0)
				{
					// 読み取り中にGCで移動しないよう受信バッファを固定する
					hRecvBuff = GCHandle.Alloc(recvBuff, GCHandleType.Pinned);
					// byteOffset advances by 4 for every length or integer and by that length for
					// every string; a version of 3 characters, for example, moves it by 4 + 6.
					Int32 byteOffset = 0;
					IntPtr pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);

					// バージョン
					Int32 intByteSize = Marshal.ReadInt32(pRecvBuff);
					byteOffset += 4;
					if (intByteSize > 0)
					{
						serverVersion = System.Text.Encoding.Unicode.GetString(recvBuff, byteOffset, intByteSize);
						byteOffset += intByteSize;
					}

					// ログオンユーザー
					pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
					intByteSize = Marshal.ReadInt32(pRecvBuff);
					byteOffset += 4;
					if (intByteSize > 0)
					{
						logonUser = System.Text.Encoding.Unicode.GetString(recvBuff, byteOffset, intByteSize);
						byteOffset += intByteSize;
					}

					// MACアドレス
					pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
					intByteSize = Marshal.ReadInt32(pRecvBuff);
					byteOffset += 4;
					if (intByteSize > 0)
					{
						macAddress = System.Text.Encoding.Unicode.GetString(recvBuff, byteOffset, intByteSize);
						byteOffset += intByteSize;
					}

					// 他ユーザー接続の有無
					pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
					// Only the value 1 reads the connection details; any other value leaves them
					// at null, -1 and DateTime.MaxValue.
					connect = Marshal.ReadInt32(pRecvBuff);
					byteOffset += 4;

					if (connect == 1)
					{
						// 接続元のアドレス
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						intByteSize = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						if (intByteSize > 0)
						{
							connectIPAddress = System.Text.Encoding.Unicode.GetString(recvBuff, byteOffset, intByteSize);
							byteOffset += intByteSize;
						}

						// 接続元のポート番号
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						connectPort = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;

						// 接続元のログオンユーザー
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						intByteSize = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						if (intByteSize > 0)
						{
							connectUserName = System.Text.Encoding.Unicode.GetString(recvBuff, byteOffset, intByteSize);
							byteOffset += intByteSize;
						}

						// 接続開始日時
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						// The six integers are read in struct-tm field order, and each one moves
						// the offset by 4.
						Int32 tm_year = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						Int32 tm_mon = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						Int32 tm_mday = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						Int32 tm_hour = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						Int32 tm_min = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						pRecvBuff = Marshal.UnsafeAddrOfPinnedArrayElement(recvBuff, byteOffset);
						Int32 tm_sec = Marshal.ReadInt32(pRecvBuff);
						byteOffset += 4;
						// A year of 0 or less leaves the start time at DateTime.MaxValue. The
						// parse uses the current culture, and a value it cannot read throws, which
						// gives code 4.
						if (tm_year > 0)
						{
							connectStartDateTime = DateTime.Parse(tm_year + "/" + tm_mon + "/" + tm_mday + " " + tm_hour + ":"+ tm_min + ":" + tm_sec);
						}
					}
				}
			}
			catch
			{
				nRet = 4;
			}
			finally
			{
				// The pin is released whether or not parsing succeeded; IsAllocated guards the
				// case where Alloc was never reached.
				if (hRecvBuff.IsAllocated)
				{
					hRecvBuff.Free();
				}
			}

			if (nRet == 0)
			{
				serverStatusInfo.Version = serverVersion;
				serverStatusInfo.LogonUser = logonUser;
				serverStatusInfo.MACAddress = macAddress;
				serverStatusInfo.Connect = connect;
				serverStatusInfo.ConnectIP = connectIPAddress;
				serverStatusInfo.ConnectPort = connectPort;
				serverStatusInfo.ConnectUser = connectUserName;
				serverStatusInfo.ConnectStartDateTime = connectStartDateTime;
			}

			return nRet;
		}

		private int UpdateServerStatus(ArrayList lvitems, int portNum, int iconIndexType)
		{
			int nRet = 0;

			try
			{
				for (int ii = 0; ii < lvitems.Count; ii++)
				{
					// Each copied row is probed only when its icon matches iconIndexType, or for
					// every row when it is 999.
					LISTVIEWITEM_DATA lvitem = (LISTVIEWITEM_DATA)lvitems[ii];

					// 指定されているアイコンインデックスと同一の場合
					if (iconIndexType == 999 || lvitem.imageIndex == iconIndexType)
					{
						string serverName = lvitem.serverName.Length > 0 ? lvitem.serverName : "";
						string serverIP = lvitem.serverIP.Length > 0 ? lvitem.serverIP : "";

						// 接続試行PCの確認
						string gotIP = "";
						// Picks the name or IP to probe and fills gotIP when the name resolves to
						// IPv4.
						string serverNameKeep = GetUsableConnectName(serverName, serverIP, ref gotIP);

						// 端末情報を取り出す
						SERVER_STATUS_INFO ssi = ServerStatusInfo(serverNameKeep, portNum);

						// MACAddressが存在する場合は接続リスト情報を更新する
						if (ssi.MACAddress != null && ssi.MACAddress.Length > 0)
						{
							// A returned MAC is written back into the selected list's XML, so
							// later searches can show it and power-on can use it.
							UpdateConnectionListInfo(serverNameKeep, gotIP, ssi);
						}

						// Log prefixes name the pass: 0 unreachable, 1 standby, 2 busy, 999 after
						// a search.
						if (debugMode)
						{
							string wkStr = "";
							if (iconIndexType == 0)
							{
								wkStr += "非接続状態確認 : ";
							}
							else if (iconIndexType == 1)
							{
								wkStr += "接続スタンバイ状態確認 : ";
							}
							else if (iconIndexType == 2)
							{
								wkStr += "接続中状態確認 : ";
							}
							else if (iconIndexType == 999)
							{
								wkStr += "検索後状態確認 : ";
							}
							wkStr += "SERVER[" + serverNameKeep + "] Version[" + ssi.Version + "] MAC[" + ssi.MACAddress + "] Conn[" + ssi.Connect + "] Logon[" + ssi.LogonUser + "]　ConnTime[" + ssi.ConnectStartDateTime + "]";
							DebugLog(wkStr);
						}

						// The row index, name and IP come from the snapshot, so
						// DisplayServerStatus can check the row is still the same one.
						SERVER_STATUS_INFO_OPT opt;
						opt = new SERVER_STATUS_INFO_OPT();
						opt.listviewID = lvitem.listviewIndex;
						opt.serverName = lvitem.serverName;
						opt.serverIP = lvitem.serverIP;
						opt.ssi = ssi;
						// A row listed without an IP gets the address DNS resolved for its name.
						if (gotIP != null && gotIP.Length > 0)
						{
							if (opt.serverIP == null || opt.serverIP.Length == 0)
							{
								opt.serverIP = gotIP;
							}
						}

						// Invoke blocks this worker until the UI thread has applied the result, so
						// rows are updated one at a time in order.
						InvokeFuncDelegate d = new InvokeFuncDelegate(DisplayServerStatus);
						this.Invoke(d, new object[] { opt });
					}
				}
			}
			catch (Exception)
			{
			}

			return nRet;
		}

		/// <summary>
		/// Writes a server's MAC, and its IP when known, into the XML file of the list used by the
		/// last search. The file is read, changed and rewritten under connListFileLock so workers
		/// cannot overwrite each other's changes.
		/// </summary>
		private int UpdateConnectionListInfo(string serverName, string ipAddress, SERVER_STATUS_INFO ssi)
		{
			int nRet = 0;

			try
			{
				// 現在利用中の接続リスト情報を取得
				if (SelectedConnListName != null && SelectedConnListName.Length > 0)
				{
					// 選択されている接続リストファイルの存在チェック
					string xmlPath = "";
					// Without a previous search there is no list name and nothing is updated.
					DataRow[] filDr = configData.Tables["CONN_LIST"].Select("NAME='" + SelectedConnListName.Replace("'", "''") + "'");
					if (filDr.Length > 0)
					{
						xmlPath = filDr[0]["LISTPATH"] != null ? filDr[0]["LISTPATH"].ToString() : "";
					}

					if (xmlPath.Length > 0)
					{
						// 元データを取り出し（複数のスレッドから同じファイルを更新するため排他する）
						lock (connListFileLock)
						{
							// Read and write errors are ignored, leaving the file as it was.
							try
							{
								DataSet dsSrc = new DataSet();
								bool updateXml = false;

								// XMLデータの取り出し
								dsSrc.ReadXml(xmlPath, XmlReadMode.ReadSchema);

								// 対象クライアントを条件で取り出し、MAC情報を更新する
								// 指定されているサーバー名が端末名と一致するか
								DataRow[] srDr = dsSrc.Tables["SERVERS"].Select("PC='" + serverName + "'");
								// First the row whose PC column equals serverName is tried.
								if (srDr != null && srDr.Length > 0)
								{
									srDr[0]["MAC"] = ssi.MACAddress;
									if (ipAddress != null && ipAddress.Length > 0)
									{
										srDr[0]["IP"] = ipAddress;
									}
									updateXml = true;
								}
								else
								{
									// 指定されている端末名がIPアドレスと指定されている場合のケアも行う
									if (ipAddress != null && ipAddress.Length > 0)
									{
										serverName = ipAddress;
									}

									// Only the first matching row is changed.
									DataRow[] ssDr = dsSrc.Tables["SERVERS"].Select("IP='" + serverName + "'");
									if (ssDr != null && ssDr.Length > 0)
									{
										ssDr[0]["MAC"] = ssi.MACAddress;
										if (ipAddress != null && ipAddress.Length > 0)
										{
											ssDr[0]["IP"] = ipAddress;
										}
										updateXml = true;
									}
								}

								// 指定されているサーバーの情報を更新した場合は、XMLファイルへ出力
								if (updateXml)
								{
									// The file is rewritten only when a row changed.
									dsSrc.AcceptChanges();
									dsSrc.WriteXml(xmlPath, XmlWriteMode.WriteSchema);
								}
							}
							catch (Exception)
							{
							}
						}
					}
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private string GetUsableConnectName(string serverName, string serverIP, ref string gotIP)
		{
			string retStr = serverName;

			try
			{
				// Returns the name when it resolves to an IPv4 address, with gotIP set to that
				// address. Otherwise it returns serverIP when one is given, then lastIPAddress
				// when the name equals lastServerName ignoring case, and otherwise the name
				// unchanged.
				bool isTryIP = false;
				if (gotIP != null)
				{
					gotIP = "";
				}

				// 端末名でTCP接続を試し、失敗したらIPアドレスでTCP接続を試す
				try
				{
					// サーバーのアドレスをIPアドレスに解決する
					if (serverName != null && serverName.Length > 0)
					{
						// A name with no IPv4 address makes Find return null, and ToString then
						// throws, which also leads to the IP fallback.
						IPAddress ipAddr = Array.Find(Dns.GetHostAddresses(serverName), a => a.AddressFamily == AddressFamily.InterNetwork);
						retStr = serverName;
						gotIP = ipAddr.ToString();
					}
					else
					{
						isTryIP = true;
					}
				}
				catch (Exception)
				{
					isTryIP = true;
				}

				// IPアドレスでトライ
				if (isTryIP)
				{
					// An empty or unresolvable name falls back to the row's own IP first, and only
					// then to the last selected row.
					if (serverIP != null && serverIP.Length > 0)
					{
						retStr = serverIP;
					}
					else
					{
						// 端末名はひとつ前に使用した文字列と同じ場合
						if (String.Compare(serverName, lastServerName, true) == 0 && lastIPAddress.Length > 0)
						{
							retStr = lastIPAddress;
						}
					}
				}
			}
			catch (Exception)
			{
				retStr = serverName;
			}

			return retStr;
		}

		private int DisplaySettingTab(bool defaultFlag)
		{
			int nRet = 0;

			try
			{
				// 接続確認のダイアログ表示
				string enable_permitStr = defaultFlag ? "[DEFAULT]ENABLE_PERMIT" : "ENABLE_PERMIT";
				// For each setting the control is first set to a fallback, then overwritten when
				// the row exists. defaultFlag chooses the [DEFAULT] rows instead of the live ones.
				checkBox_Permit.Checked = true;
				DataRow[] drws = configData.Tables["CFG_INT"].Select("NAME = '" + enable_permitStr + "'");
				if (drws != null && drws.Length > 0)
				{
					int nValue = Convert.ToInt32(drws[0]["VAL"]);
					checkBox_Permit.Checked = (nValue == 0 ? false : true);
				}
				string enable_permitMsgStr = defaultFlag ? "[DEFAULT]PERMIT" : "PERMIT";
				textBox_PermitMsg.Text = "";
				drws = configData.Tables["CFG_STR"].Select("NAME = '" + enable_permitMsgStr + "'");
				if (drws != null && drws.Length > 0)
				{
					textBox_PermitMsg.Text = drws[0]["VAL"] != null ? drws[0]["VAL"].ToString() : "";
				}

				// クライアント画面の圧縮
				string enable_viewmodeStr = defaultFlag ? "[DEFAULT]ENABLE_VIEWMODE" : "ENABLE_VIEWMODE";
				checkBox_ImgComp.Checked = true;
				drws = configData.Tables["CFG_INT"].Select("NAME = '" + enable_viewmodeStr + "'");
				if (drws != null && drws.Length > 0)
				{
					int nValue = Convert.ToInt32(drws[0]["VAL"]);
					checkBox_ImgComp.Checked = (nValue == 0 ? false : true);
				}
				string viewmodeStr = defaultFlag ? "[DEFAULT]VIEW_MODE" : "VIEW_MODE";
				radioButton_PNG.Checked = true;
				drws = configData.Tables["CFG_INT"].Select("NAME = '" + viewmodeStr + "'");
				if (drws != null && drws.Length > 0)
				{
					int nValue = Convert.ToInt32(drws[0]["VAL"]);
					// VIEW_MODE 1 selects PNG and 2 selects JPEG; any other value keeps the PNG
					// fallback.
					switch (nValue)
					{
						case 1: radioButton_PNG.Checked = true; break;
						case 2: radioButton_JPEG.Checked = true; break;
					}
				}

				// FPS制限
				string enable_maxfpsStr = defaultFlag ? "[DEFAULT]ENABLE_MAXFPS" : "ENABLE_MAXFPS";
				checkBox_LimitFPS.Checked = true;
				drws = configData.Tables["CFG_INT"].Select("NAME = '" + enable_maxfpsStr + "'");
				if (drws != null && drws.Length > 0)
				{
					int nValue = Convert.ToInt32(drws[0]["VAL"]);
					checkBox_LimitFPS.Checked = (nValue == 0 ? false : true);
				}
				string enable_maxfpsMsgStr = defaultFlag ? "[DEFAULT]MAX_FPS" : "MAX_FPS";
				textBox_MaxFPS.Text = DEFAULT_MAXFPS.ToString();
				drws = configData.Tables["CFG_INT"].Select("NAME = '" + enable_maxfpsMsgStr + "'");
				if (drws != null && drws.Length > 0)
				{
					textBox_MaxFPS.Text = drws[0]["VAL"] != null ? drws[0]["VAL"].ToString() : "";
				}

				// 接続ポート番号
				string portNumStr = defaultFlag ? "[DEFAULT]SERVER_PORT" : "SERVER_PORT";
				textBox_ConnectPort.Text = DEFAULT_PORTNUM.ToString();
				drws = configData.Tables["CFG_INT"].Select("NAME = '" + portNumStr + "'");
				if (drws != null && drws.Length > 0)
				{
					textBox_ConnectPort.Text = drws[0]["VAL"] != null ? drws[0]["VAL"].ToString() : "";
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int SaveSettingTab(bool reset)
		{
			int nRet = 0;

			try
			{
				// FPS数量チェック
				if (nRet == 0)
				{
					// The regex only admits digits, minus signs and dots; Convert.ToInt32 then
					// rejects "1.5" with a format error (code 1), and "-3" or "0" fail the
					// positive check (code 2).
					Regex regex = new Regex("^[-.0-9]+$");
					Match match = regex.Match(textBox_MaxFPS.Text);
					if (!match.Success)
					{
						nRet = 1;
					}
					else
					{
						try
						{
							// No upper limit is checked here; the 999 in the message comes from
							// the text box's MaxLength of 3.
							int fpsWk = Convert.ToInt32(textBox_MaxFPS.Text);
							if (fpsWk <= 0)
							{
								nRet = 2;
							}
						}
						catch (Exception)
						{
							nRet = 1;
						}
					}

					if (nRet == 1)
					{
						MessageBox.Show("設定タブ\r\nFPSは数値を設定してください",
							windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else if (nRet == 2)
					{
						MessageBox.Show("設定タブ\r\nFPSは[1～999]の範囲を設定してください",
							windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				// 待ち受けポート番号チェック
				if (nRet == 0)
				{
					// The port must be numeric and within 1 to 65535; with MaxLength 5, "99999"
					// reaches the range check and fails with code 4.
					Regex regex = new Regex("^[-.0-9]+$");
					Match match = regex.Match(textBox_ConnectPort.Text);
					if (!match.Success)
					{
						nRet = 3;
					}
					else
					{
						try
						{
							// Validation stops at the first failure, and nothing is stored when
							// either field is invalid.
							int portWk = Convert.ToInt32(textBox_ConnectPort.Text);
							if (portWk <= 0 || portWk > 65535)
							{
								nRet = 4;
							}
						}
						catch (Exception)
						{
							nRet = 3;
						}
					}

					if (nRet == 3)
					{
						MessageBox.Show("設定タブ\r\nポート番号は数値を設定してください",
							windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else if (nRet == 4)
					{
						MessageBox.Show("設定タブ\r\nポート番号は[1～65535]の範囲を設定してください",
							windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

				// 設定を反映させる
				if (nRet == 0)
				{
					// 接続確認のダイアログ表示
					try
					{
						DataRow[] drws;
						drws = configData.Tables["CFG_INT"].Select("NAME='ENABLE_PERMIT'");
						// Each setting is an upsert: the existing row's VAL is replaced, or a new
						// row is added when the name is missing.
						int nSetVal = checkBox_Permit.Checked ? 1 : 0;
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = nSetVal;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_INT"].NewRow();
							dr["NAME"] = "ENABLE_PERMIT";
							dr["VAL"] = nSetVal;
							configData.Tables["CFG_INT"].Rows.Add(dr);
						}

						drws = configData.Tables["CFG_STR"].Select("NAME='PERMIT'");
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = textBox_PermitMsg.Text;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_STR"].NewRow();
							dr["NAME"] = "PERMIT";
							dr["VAL"] = textBox_PermitMsg.Text;
							configData.Tables["CFG_STR"].Rows.Add(dr);
						}
					}
					catch (Exception)
					{
						nRet = 10;
					}

					// クライアント画面の圧縮
					try
					{
						DataRow[] drws;
						drws = configData.Tables["CFG_INT"].Select("NAME='ENABLE_VIEWMODE'");
						int nSetVal = checkBox_ImgComp.Checked ? 1 : 0;
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = nSetVal;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_INT"].NewRow();
							dr["NAME"] = "ENABLE_VIEWMODE";
							dr["VAL"] = nSetVal;
							configData.Tables["CFG_INT"].Rows.Add(dr);
						}

						drws = configData.Tables["CFG_INT"].Select("NAME='VIEW_MODE'");
						// PNG stores 1 and anything else stores 2, matching what DisplaySettingTab
						// reads back.
						int viewSel = 0;
						if (radioButton_PNG.Checked) {
							viewSel = 1;
						} else {
							viewSel = 2;
						}
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = viewSel;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_INT"].NewRow();
							dr["NAME"] = "VIEW_MODE";
							dr["VAL"] = viewSel;
							configData.Tables["CFG_INT"].Rows.Add(dr);
						}
					}
					catch (Exception)
					{
						nRet = 11;
					}

					// FPS上限
					try
					{
						DataRow[] drws;
						drws = configData.Tables["CFG_INT"].Select("NAME='ENABLE_MAXFPS'");
						int nSetVal = checkBox_LimitFPS.Checked ? 1 : 0;
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = nSetVal;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_INT"].NewRow();
							dr["NAME"] = "ENABLE_MAXFPS";
							dr["VAL"] = nSetVal;
							configData.Tables["CFG_INT"].Rows.Add(dr);
						}

						drws = configData.Tables["CFG_INT"].Select("NAME='MAX_FPS'");
						// Already validated above, so this conversion succeeds in practice.
						int nMaxfps = Convert.ToInt32(textBox_MaxFPS.Text);
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = nMaxfps;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_INT"].NewRow();
							dr["NAME"] = "MAX_FPS";
							dr["VAL"] = nMaxfps;
							configData.Tables["CFG_INT"].Rows.Add(dr);
						}
					}
					catch (Exception)
					{
						nRet = 12;
					}

					// 接続ポート番号
					try
					{
						// Stored as an integer; GetConnectPort reads it for the next probe or
						// connection.
						int nPortNum = Convert.ToInt32(textBox_ConnectPort.Text);
						DataRow[] drws = configData.Tables["CFG_INT"].Select("NAME='SERVER_PORT'");
						if (drws != null && drws.Length > 0)
						{
							drws[0]["VAL"] = nPortNum;
						}
						else
						{
							DataRow dr = configData.Tables["CFG_INT"].NewRow();
							dr["NAME"] = "SERVER_PORT";
							dr["VAL"] = nPortNum;
							configData.Tables["CFG_INT"].Rows.Add(dr);
						}
					}
					catch (Exception)
					{
						nRet = 13;
					}

					// ここまでたどり着いたらコンフィグファイルを保存
					SaveConfigFile();

					// reset が有効であれば、保存した設定値で入力欄を表示し直す
					if (reset)
					{
						// Redisplays the stored values so the controls show exactly what was
						// saved.
						DisplaySettingTab(false);
					}

					// データの保存に失敗した場合は処理中断
					if (nRet != 0)
					{
						// Codes 10 to 13 mark the section that failed; the other sections are
						// still stored and saved.
						MessageBox.Show("設定タブ\r\n設定の保存中にエラーが発生したため処理を中断しました",
							windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				nRet = 10000;

				MessageBox.Show("設定タブ\r\n設定の保存ができません\r\n\r\n[" + ex.Message + "]",
					windowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return nRet;
		}

		private int DisplayConnectionList()
		{
			int nRet = 0;

			try
			{
				listView_ConnList.Items.Clear();
				foreach (DataRow dr in configData.Tables["CONN_LIST"].Select(null, "ORDER ASC"))
				{
					// The second column shows the source CSV path (SRCPATH), not the generated
					// XML.
					ListViewItem dispItem = new ListViewItem(new string[]{dr["NAME"].ToString(), dr["SRCPATH"].ToString()});
					listView_ConnList.Items.Add(dispItem);
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		private int GetCLLastOrderNum()
		{
			int nRet = -1;

			try
			{
				DataRow[] filDr = configData.Tables["CONN_LIST"].Select(null, "ORDER DESC");
				if (filDr != null && filDr.Length > 0)
				{
					// Returns the highest ORDER plus one, 1 for an empty table, and -1 on error;
					// callers test for a positive value.
					nRet = (int)filDr[0]["ORDER"] + 1;
				}
				else
				{
					// 一件もない場合は1を返却
					nRet = 1;
				}
			}
			catch(Exception)
			{
				nRet = -1;
			}

			return nRet;
		}

		private int RenumCLOrderNum()
		{
			int nRet = 0;

			try
			{
				int renum = 1;
				// Renumbers from 1 in the current order, so 2, 5, 9 become 1, 2, 3; Select skips
				// deleted rows, so gaps left by deletions close.
				foreach (DataRow dr in configData.Tables["CONN_LIST"].Select(null, "ORDER ASC"))
				{
					dr["ORDER"] = renum++;
				}
			}
			catch (Exception)
			{
				nRet = 10000;
			}

			return nRet;
		}

		/// <summary>
		/// Runs on the UI thread through Invoke. The row index must still exist and the row's name
		/// or IP must still match the snapshot, otherwise the result is dropped. Icons: 0 no
		/// answer, 1 answered and free, 2 answered and in use, 3 version differs.
		/// </summary>
		private void DisplayServerStatus(object arg)
		{
			Version appVersion = null;

			try
			{
				SERVER_STATUS_INFO_OPT opt = (SERVER_STATUS_INFO_OPT)arg;

				// A search may have replaced the rows since the snapshot, hence both the range
				// check and the name or IP comparison.
				if (listView_Result.Items.Count > opt.listviewID)
				{
					// 名前違い、IPクエリー違いは送出しない
					if (String.Compare(listView_Result.Items[opt.listviewID].SubItems[1].Text,
						opt.serverName, false) == 0 || String.Compare(listView_Result.Items[opt.listviewID].SubItems[2].Text,
						opt.serverIP, false) == 0)
					{
						// バージョン番号なし
						if (opt.ssi.Version == null || opt.ssi.Version.Length == 0)
						{
							// 非接続状態
							listView_Result.Items[opt.listviewID].ImageIndex = 0;
						}
						else
						{
							// 接続状態
							if (opt.ssi.Connect == 0)
							{
								// 接続スタンバイ
								listView_Result.Items[opt.listviewID].ImageIndex = 1;
								// Column 8 shows the connected-from IP: none when free, unknown
								// when busy but the server gave no address.
								listView_Result.Items[opt.listviewID].SubItems[8].Text = "なし";
							}
							else
							{
								// 接続中
								listView_Result.Items[opt.listviewID].ImageIndex = 2;
								// A busy server that reported no client IP is shown as unknown.
								if (opt.ssi.ConnectIP == null || opt.ssi.ConnectIP.Length == 0)
								{
									listView_Result.Items[opt.listviewID].SubItems[8].Text = "不明";
								}
								else
								{
									listView_Result.Items[opt.listviewID].SubItems[8].Text = opt.ssi.ConnectIP;
								}
							}

							// バージョンアプリケーションの取り出し
							try
							{
								appVersion = new Version(opt.ssi.Version);
							}
							catch (Exception)
							{
								appVersion = new Version("0.0.0.0");
							}

							// バージョンが異なっていた場合
							if (moduleVersion.Major != 0 && appVersion.Major != 0)
							{
								// Only major and minor are compared, and only when both majors are
								// nonzero: with this module at 2.1, a server at 2.3 or 3.0 gets
								// icon 3, while 2.1.7 keeps its state icon.
								if (moduleVersion.Major != appVersion.Major || moduleVersion.Minor != appVersion.Minor)
								{
									// バージョン相違を示すアイコンを表示させる
									listView_Result.Items[opt.listviewID].ImageIndex = 3;
								}
							}

							// 端末名空の場合はここで補足
							if (listView_Result.Items[opt.listviewID].SubItems[1].Text.Length == 0)
							{
								// Empty name and IP cells are filled from the probe, but existing
								// values are never overwritten.
								if (opt.serverName != null && opt.serverName.Length > 0)
								{
									listView_Result.Items[opt.listviewID].SubItems[1].Text = opt.serverName;
								}
							}
							if (listView_Result.Items[opt.listviewID].SubItems[2].Text.Length == 0)
							{
								if (opt.serverIP != null && opt.serverIP.Length > 0)
								{
									listView_Result.Items[opt.listviewID].SubItems[2].Text = opt.serverIP;
								}
							}

							// MACアドレス
							if (opt.ssi.MACAddress == null || opt.ssi.MACAddress.Length == 0)
							{
								// MAC, logon user and version cells are refreshed on every
								// answered probe; an unanswered probe changes only the icon.
								listView_Result.Items[opt.listviewID].SubItems[3].Text = "";
							}
							else
							{
								listView_Result.Items[opt.listviewID].SubItems[3].Text = opt.ssi.MACAddress;
							}

							// ログオンユーザー
							if (opt.ssi.LogonUser == null || opt.ssi.LogonUser.Length == 0)
							{
								listView_Result.Items[opt.listviewID].SubItems[4].Text = "なし";
							}
							else
							{
								listView_Result.Items[opt.listviewID].SubItems[4].Text = opt.ssi.LogonUser;
							}

							// Version
							if (opt.ssi.Version == null || opt.ssi.Version.Length == 0)
							{
								listView_Result.Items[opt.listviewID].SubItems[9].Text = "不明";
							}
							else
							{
								listView_Result.Items[opt.listviewID].SubItems[9].Text = opt.ssi.Version;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reads a machine-wide registry key and a subkey named by DOTCOE_RUNVERSION, then builds
		/// the static directory fields from the PROOT, SROOT and (for the SLAVE and MASTER types
		/// only) IROOT values. Each step runs only if the previous ones succeeded, so the return
		/// code names the first missing item; the fields are shared by every instance.
		/// </summary>
		private int SetDotCOEPath()
		{
            int nRet = 0;
            RegistryKey rk1 = null;
            RegistryKey rk2 = null;

            try
            {
                // レジストリ情報の取り出し
                if (nRet == 0)
                {
                    // コンポーネントのルートパスを取り出す
                    rk1 = Registry.LocalMachine.OpenSubKey(DOTCOE_REG_ROOTKEY);
                    // Codes 1 and 2 mean the key or its version subkey is absent, and every path
                    // stays null.
                    if (rk1 == null)
                    {
                        nRet = 1;
                    }
                }

                if (nRet == 0)
                {
                    // ランタイムのバージョン
                    rk2 = rk1.OpenSubKey(DOTCOE_RUNVERSION);
                    if (rk2 == null)
                    {
                        nRet = 2;
                    }
                }

				string coeType = null;
                if (nRet == 0)
                {
                    // COETYPE decides whether the IROOT-based paths are needed.
                    coeType = (string)rk1.GetValue("COETYPE", null);
                    if (coeType == null)
                    {
                        nRet = 5;
                    }
                }

                if (nRet == 0)
                {
                    // Each root is expanded with ExpandDotCOEPath while the other path fields are
                    // still null, and then given a trailing backslash.
                    pRoot = (string)rk2.GetValue("PROOT", null);
                    if (pRoot == null)
                    {
                        nRet = 9;
                    }
                    else
                    {
                        pRoot = ExpandDotCOEPath(pRoot);
                        if (!pRoot.EndsWith("\\")) {
                            pRoot += "\\";
                        }
                    }
                }

                if (nRet == 0)
                {
                    sRoot = (string)rk2.GetValue("SROOT", null);
                    if (sRoot == null)
                    {
                        nRet = 11;
                    }
                    else
                    {
                        sRoot = ExpandDotCOEPath(sRoot);
                        if (!sRoot.EndsWith("\\")) {
                            sRoot += "\\";
                        }
                    }
                }

                if (nRet == 0)
                {
                    // Compared ignoring case through ToUpper; other types never read IROOT and
                    // leave the IIS paths null.
                    if (coeType.ToUpper() == "SLAVE" || coeType.ToUpper() == "MASTER")
                    {
                        iRoot = (string)rk2.GetValue("IROOT", null);
                        if (iRoot == null)
                        {
                            nRet = 13;
                        }
                        else
                        {
                            iRoot = ExpandDotCOEPath(iRoot);
                            if (!iRoot.EndsWith("\\")) {
                                iRoot += "\\";
                            }
                        }
                    }
                }

                // ユーザ毎の共通領域を取り出す
                if (nRet == 0)
                {
                    try
                    {
                        // The per-user folder is a fixed subfolder of the roaming application data
                        // folder; a failure here is ignored and leaves dirProfile null.
                        dirProfile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        if (!dirProfile.EndsWith("\\"))
                        {
                            dirProfile += "\\";
                        }
                        dirProfile += "DotCOE\\";
                    }
                    catch
                    {
                    }
                }

                // パスの編集
                if (nRet == 0)
                {
                    // The bin, config, data, log and tmp folders are pRoot, then the run version,
                    // then the folder name, each ending in a backslash.
                    dirBin = pRoot + DOTCOE_RUNVERSION + "\\Bin\\";
                }

                if (nRet == 0)
                {
                    dirConfig = pRoot + DOTCOE_RUNVERSION + "\\Config\\";
                }

                if (nRet == 0)
                {
                    dirData = pRoot + DOTCOE_RUNVERSION + "\\Data\\";
                }

                if (nRet == 0)
                {
                    dirLog = pRoot + DOTCOE_RUNVERSION + "\\Log\\";
                }

                if (nRet == 0)
                {
                    dirTmp = pRoot + DOTCOE_RUNVERSION + "\\Tmp\\";
                }

                if (nRet == 0)
                {
                    // The download, upload and package folders sit directly under sRoot, without
                    // the version segment.
                    dirDownload = sRoot + "Download\\";
                }

                if (nRet == 0)
                {
                    dirUpload = sRoot + "Upload\\";
                }

                if (nRet == 0)
                {
                    dirPackage = sRoot + "Package\\";
                }

                if (nRet == 0)
                {
                    dirUpdate = pRoot + "Update\\";
                }

                if (nRet == 0)
                {
                    // The IIS paths repeat the same type test and are set only for the SLAVE and
                    // MASTER types.
                    if (coeType.ToUpper() == "SLAVE" || coeType.ToUpper() == "MASTER")
                    {
                        dirIISConfig = iRoot + DOTCOE_RUNVERSION + "\\Config\\";
                    }
                }

                if (nRet == 0)
                {
                    if (coeType.ToUpper() == "SLAVE" || coeType.ToUpper() == "MASTER")
                    {
                        dirIISConsole = iRoot + DOTCOE_RUNVERSION + "\\Console\\";
                    }
                }

                if (nRet == 0)
                {
                    if (coeType.ToUpper() == "SLAVE" || coeType.ToUpper() == "MASTER")
                    {
                        dirIISPackage = iRoot + "Package\\";
                    }
                }

                if (nRet == 0)
                {
                    if (coeType.ToUpper() == "SLAVE" || coeType.ToUpper() == "MASTER")
                    {
                        dirIISUpdate = iRoot + "Update\\";
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns 99; whatever paths were already set keep their values.
                nRet = 99;
            }

            // リソースの開放
            if (rk1 != null) rk1.Close();
            if (rk2 != null) rk2.Close();

            return nRet;
		}

        private string ExpandDotCOEPath(string path)
        {
            string retPath = path;

            try
            {
                // Expands two kinds of markers. ##%NAME%## is an environment variable that gets
                // expanded; a bare % is protected by a temporary placeholder, so plain %TEMP% or
                // "50%" stay literal. ##$$NAME$$## is replaced with one of the static path fields.
                // Example: ##%USERNAME%##(##%COMPUTERNAME%##) becomes the user name and the
                // computer name, with the ## marks removed.
                retPath = retPath.Replace("##$$", "[[SHRP]][[SHRP]][[DLLR]][[DLLR]]");
                retPath = retPath.Replace("$$##", "[[DLLR]][[DLLR]][[SHRP]][[SHRP]]");
                retPath = retPath.Replace("##%", "[[SHRP]][[SHRP]][[PCNT]]");
                retPath = retPath.Replace("%##", "[[PCNT]][[SHRP]][[SHRP]]");
                // Every remaining bare % is hidden before the two ##% and %## forms are put back,
                // so only marked variables reach ExpandEnvironmentVariables.
                retPath = retPath.Replace("%", "[[PCNT]]");

                retPath = retPath.Replace("[[SHRP]][[SHRP]][[PCNT]]", "##%");
                retPath = retPath.Replace("[[PCNT]][[SHRP]][[SHRP]]", "%##");

                // After expansion the ## marks around each value are still there; they are removed
                // just below.
                retPath = Environment.ExpandEnvironmentVariables(retPath);

                retPath = retPath.Replace("##%", "[[SHRP]][[SHRP]][[PCNT]]");
                retPath = retPath.Replace("%##", "[[PCNT]][[SHRP]][[SHRP]]");
                // Removing every ## would also break ##$$ markers, which is why they were replaced
                // by placeholders at the start and are only restored after this.
                retPath = retPath.Replace("##", "");

                retPath = retPath.Replace("[[SHRP]][[SHRP]][[PCNT]]", "##%");
                retPath = retPath.Replace("[[PCNT]][[SHRP]][[SHRP]]", "%##");
                retPath = retPath.Replace("[[PCNT]]", "%");


                retPath = retPath.Replace("[[SHRP]][[SHRP]][[DLLR]][[DLLR]]", "##$$");
                retPath = retPath.Replace("[[DLLR]][[DLLR]][[SHRP]][[SHRP]]", "$$##");

                // The path fields already end in a backslash, so a backslash following a marker is
                // dropped first: ##$$LOG$$##\app.log becomes dirLog followed by app.log, with no
                // doubled backslash.
                retPath = retPath.Replace("##$$PROOT$$##\\", "##$$PROOT$$##");
                retPath = retPath.Replace("##$$SROOT$$##\\", "##$$SROOT$$##");
                retPath = retPath.Replace("##$$IROOT$$##\\", "##$$IROOT$$##");
                retPath = retPath.Replace("##$$BIN$$##\\", "##$$BIN$$##");
                retPath = retPath.Replace("##$$CONFIG$$##\\", "##$$CONFIG$$##");
                retPath = retPath.Replace("##$$DATA$$##\\", "##$$DATA$$##");
                retPath = retPath.Replace("##$$LOG$$##\\", "##$$LOG$$##");
                retPath = retPath.Replace("##$$TMP$$##\\", "##$$TMP$$##");
                retPath = retPath.Replace("##$$UPDATE$$##\\", "##$$UPDATE$$##");
                retPath = retPath.Replace("##$$UPLOAD$$##\\", "##$$UPLOAD$$##");
                retPath = retPath.Replace("##$$DOWNLOAD$$##\\", "##$$DOWNLOAD$$##");
                retPath = retPath.Replace("##$$PACKAGE$$##\\", "##$$PACKAGE$$##");
                retPath = retPath.Replace("##$$IISUPDATE$$##\\", "##$$IISUPDATE$$##");
                retPath = retPath.Replace("##$$IISPACKAGE$$##\\", "##$$IISPACKAGE$$##");
                retPath = retPath.Replace("##$$IISCONFIG$$##\\", "##$$IISCONFIG$$##");
                retPath = retPath.Replace("##$$IISCONSOLE$$##\\", "##$$IISCONSOLE$$##");
				retPath = retPath.Replace("##$$PROFILE$$##\\", "##$$PROFILE$$##");

                // TEMP is accepted as another name for TMP.
                retPath = retPath.Replace("##$$PROOT$$##", pRoot);
                retPath = retPath.Replace("##$$SROOT$$##", sRoot);
                retPath = retPath.Replace("##$$IROOT$$##", iRoot);
                retPath = retPath.Replace("##$$BIN$$##", dirBin);
                retPath = retPath.Replace("##$$CONFIG$$##", dirConfig);
                retPath = retPath.Replace("##$$DATA$$##", dirData);
                retPath = retPath.Replace("##$$LOG$$##", dirLog);
                retPath = retPath.Replace("##$$TMP$$##", dirTmp);
                retPath = retPath.Replace("##$$TEMP$$##", dirTmp);
                retPath = retPath.Replace("##$$UPDATE$$##", dirUpdate);
                retPath = retPath.Replace("##$$UPLOAD$$##", dirUpload);
                retPath = retPath.Replace("##$$DOWNLOAD$$##", dirDownload);
                retPath = retPath.Replace("##$$PACKAGE$$##", dirPackage);
                retPath = retPath.Replace("##$$IISUPDATE$$##", dirIISUpdate);
                retPath = retPath.Replace("##$$IISPACKAGE$$##", dirIISPackage);
                retPath = retPath.Replace("##$$IISCONFIG$$##", dirIISConfig);
                retPath = retPath.Replace("##$$IISCONSOLE$$##", dirIISConsole);
                retPath = retPath.Replace("##$$PROFILE$$##", dirProfile);
            }
            catch (Exception)
            {
                retPath = path;
            }

            return retPath;
        }

        private void DebugLog(string msg)
        {
            System.IO.StreamWriter sw = null;

            try
            {
                // 書き込み用のストリーム
                sw = new System.IO.StreamWriter(modulePath + "RDeskClMgrDebug.txt", true);
                // The file is opened in append mode and closed after every line, so each probe
                // adds one timestamped line.
                sw.WriteLine(DateTime.Now.ToString() + " : " + msg);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (sw != null) sw.Close();
            }
        }
        /// <summary>
        /// The registry path under the local machine hive that SetDotCOEPath opens.
        /// </summary>
        private static string DOTCOE_REG_ROOTKEY  = @"Software\ZENTAVIK\DotCOE";
		/// <summary>
		/// Used both as the registry subkey name and as a folder segment in the derived paths.
		/// </summary>
		private static string DOTCOE_RUNVERSION   = "0200";
		/// <summary>
		/// Static roots filled once by SetDotCOEPath in the constructor and read by
		/// ExpandDotCOEPath.
		/// </summary>
		private static string pRoot = null;
		private static string sRoot = null;
		private static string iRoot = null;

		private static string dirUpdate = null;
		private static string dirConfig = null;
		private static string dirData = null;
		private static string dirBin = null;
		private static string dirLog = null;
		private static string dirTmp = null;
		private static string dirUpload = null;
		private static string dirDownload = null;
		private static string dirPackage = null;
		private static string dirProfile = null;
		private static string dirIISPackage = null;
		private static string dirIISConfig = null;
		private static string dirIISConsole = null;
		private static string dirIISUpdate = null;
	}
}
