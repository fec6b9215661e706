// Stand-in for the viewer RDeskClient.exe that RDeskClMgr starts after a successful
// authentication: it only shows (and prints) the arguments it was started with.
using System;
using System.Windows.Forms;

namespace RDeskClient
{
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			string line = String.Join(" ", args);
			Console.WriteLine("RDeskClient " + line);

			Form form = new Form();
			form.Text = "RDeskClient (stand-in)";
			form.ClientSize = new System.Drawing.Size(480, 160);
			TextBox text = new TextBox();
			text.Multiline = true;
			text.ReadOnly = true;
			text.Dock = DockStyle.Fill;
			text.Text = String.Join("\r\n", args);
			form.Controls.Add(text);
			Application.Run(form);
		}
	}
}
