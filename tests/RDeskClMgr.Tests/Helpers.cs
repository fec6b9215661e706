using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RDesk.Tests
{
	// Drives the program's forms: answers the modal dialogs and message boxes they open.
	static class Ui
	{
		public static readonly List<string> Messages = new List<string>();

		// Runs action; each modal dialog that opens (on any thread) gets the next answer, in order;
		// once they run out a message box gets OK and any other dialog キャンセル. Then pumps until
		// `until` holds, or, without it, until the answers are used and no dialog is open.
		public static void Run(Action action, Func<bool> until, params Action<Form>[] answers)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			Form lastTop = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form top = OpenDialogs().LastOrDefault();
				if (top == lastTop)
				{
					return;
				}
				lastTop = top;
				if (top != null && !(top is SearchWorker))	// SearchWorker closes itself
				{
					if (top.GetType().Name == "MessageBoxForm")
					{
						lock (Messages) Messages.Add(Field<string>(top, "msgbox_text"));
					}
					Action<Form> answer = queue.Count > 0 ? queue.Dequeue() : (top.GetType().Name == "MessageBoxForm" ? (Action<Form>)Ok : Cancel);
					top.BeginInvoke((MethodInvoker)delegate { answer(top); });
				}
			};
			timer.Start();
			try
			{
				action();
				Pump(until ?? (() => queue.Count == 0 && Idle()));
			}
			finally
			{
				timer.Dispose();
			}
		}

		public static void Pump(Func<bool> until, int timeoutMs = 30000)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!until())
			{
				if (sw.ElapsedMilliseconds > timeoutMs)
				{
					throw new TimeoutException("still waiting; messages: " + String.Join(" | ", Messages));
				}
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public static bool Idle()
		{
			return OpenDialogs().Length == 0;
		}

		static Form[] OpenDialogs()
		{
			try
			{
				return Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !f.IsDisposed).ToArray();
			}
			catch (InvalidOperationException)
			{
				return new Form[0];
			}
		}

		public static void Ok(Form f) { f.DialogResult = DialogResult.OK; }
		public static void Cancel(Form f) { f.DialogResult = DialogResult.Cancel; }

		// A form or control's private member, looked up through its base classes.
		public static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (fi != null)
				{
					return (T)fi.GetValue(o);
				}
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (mi != null)
				{
					try
					{
						return mi.Invoke(o, args);
					}
					catch (TargetInvocationException ex)
					{
						throw ex.InnerException;
					}
				}
			}
			throw new MissingMethodException(o.GetType().Name, name);
		}

		// Clicks a button by running its Click handler, as the form wires it.
		public static void Press(object form, string handler)
		{
			Call(form, handler, null, EventArgs.Empty);
		}

		public static void Set(object form, string control, string text)
		{
			Field<Control>(form, control).Text = text;
		}

		public static void Check(object form, string control, bool value)
		{
			Control c = Field<Control>(form, control);
			if (c is CheckBox) ((CheckBox)c).Checked = value; else ((RadioButton)c).Checked = value;
		}
	}

	// The program's main form, made as Program.Main makes it, in the folder it writes to.
	sealed class App : IDisposable
	{
		public static readonly string Dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "/";
		public RDeskClMgr Form;

		public App(bool supervisor, bool debug, Action<Form>[] answers)
		{
			Ui.Run(delegate { Form = new RDeskClMgr(debug, supervisor); Form.Show(); }, null, answers);
		}

		public T Get<T>(string name) { return Ui.Field<T>(Form, name); }
		public object Call(string name, params object[] args) { return Ui.Call(Form, name, args); }

		// Presses a main-form button; answers what it opens.
		public void Press(string handler, params Action<Form>[] answers)
		{
			Ui.Run(delegate { Ui.Press(Form, handler); }, null, answers);
		}

		public ListView Results { get { return Get<ListView>("listView_Result"); } }
		public ListView Lists { get { return Get<ListView>("listView_ConnList"); } }

		// 接続先リスト → 追加: fills ImportPCList as a user does and presses OK.
		public void Import(string name, string csv, params Action<Form>[] more)
		{
			List<Action<Form>> answers = new List<Action<Form>>();
			answers.Add(f => { Ui.Set(f, "textBox_Name", name); Ui.Set(f, "textBox_csvFile", csv); Ui.Press(f, "button_OK_Click"); });
			answers.AddRange(more);
			Press("button_Import_Click", answers.ToArray());
		}

		public void SelectList(int index)
		{
			Get<TabControl>("tabControl_Mgr").SelectedIndex = 2;
			Lists.SelectedItems.Clear();
			Lists.Items[index].Selected = true;
		}

		// 接続 tab: picks a list, types the search string and presses 検索.
		public void Search(string list, string text, params Action<Form>[] answers)
		{
			ComboBox lists = Get<ComboBox>("comboBox_ConnList");
			lists.SelectedIndex = lists.Items.IndexOf(list);
			Get<TextBox>("textBox_Search").Text = text;
			Press("button_Search_Click", answers);
		}

		public Process[] Viewers()
		{
			return Get<ArrayList>("clientProcesses").Cast<object>().Select(c => Ui.Field<Process>(c, "proc")).ToArray();
		}

		public void Dispose()
		{
			foreach (Process p in Viewers())
			{
				if (!p.HasExited) p.Kill();
			}
			Form.Dispose();
		}

		public static void Clean()
		{
			foreach (string f in Directory.GetFiles(Dir).Where(f => Path.GetFileName(f).StartsWith("CL_") || f.EndsWith(".csv")))
			{
				File.Delete(f);
			}
			File.Delete(Dir + "RDeskClient.xml");
			File.Delete(Dir + "RDeskClMgrDebug.txt");
		}

		public static DataSet Read(string file)
		{
			DataSet ds = new DataSet();
			ds.ReadXml(Dir + file, XmlReadMode.ReadSchema);
			return ds;
		}

		public static int ConfigInt(string name)
		{
			return Convert.ToInt32(Read("RDeskClient.xml").Tables["CFG_INT"].Select().First(r => (string)r["NAME"] == name)["VAL"]);
		}

		public static string Csv(string name, params string[] lines)
		{
			File.WriteAllLines(Dir + name, lines);
			return Dir + name;
		}
	}

	// The RDesk server stand-in (stubs/RDeskServer) on its own loopback address.
	sealed class Server : IDisposable
	{
		readonly Process proc;
		public readonly List<string> Output = new List<string>();

		public Server(string address, params string[] args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + App.Dir + "RDeskServer.exe\" --bind " + address + " " + String.Join(" ", args));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			proc = new Process();
			proc.StartInfo = psi;
			proc.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Output) Output.Add(e.Data); };
			proc.Start();
			proc.BeginOutputReadLine();
			Ui.Pump(() => { lock (Output) return Output.Count > 0; }, 10000);
		}

		public void Dispose()
		{
			if (!proc.HasExited) proc.Kill();
			proc.WaitForExit();
		}
	}

	// Each test starts from a clean program folder and stops what it started.
	public abstract class AppTest : IDisposable
	{
		readonly List<IDisposable> owned = new List<IDisposable>();

		protected AppTest()
		{
			App.Clean();
			Ui.Messages.Clear();
		}

		internal App Start(bool supervisor = true, bool debug = false, params Action<Form>[] answers)
		{
			App app = new App(supervisor, debug, answers);
			owned.Add(app);
			return app;
		}

		internal Server Serve(string address, params string[] args)
		{
			Server s = new Server(address, args);
			owned.Add(s);
			return s;
		}

		public void Dispose()
		{
			for (int i = owned.Count - 1; i >= 0; i--)
			{
				owned[i].Dispose();
			}
		}
	}
}
