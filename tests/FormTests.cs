/*
 * Drives the frmSetup and frmMain windows in-process. The frmSetup tests check port validation and
 * what OK and Cancel do to \Config.ini. The frmMain tests run a full exchange against a
 * TcpListener on the loopback address. Connect writes the ini file and clicks Connect, ReadUntil
 * collects what the window sent, and WaitFor pumps the message loop while replies cross from the
 * socket thread. The tests share \Config.ini and the process-wide event-log setting, so the
 * assembly attribute runs them one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Com.Beltetro.RD.TotalInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The windows, shown under Xvfb; run from the output folder, where ResourceLib.dll and \Config.ini are.
/// </summary>
public class FormTests
{
	/// <summary>
	/// The same file frmMain reads, so each test overwrites or deletes it.
	/// </summary>
	const string Ini = @"\Config.ini";

	/// <summary>
	/// Pumping messages lets queued BeginInvoke work and form closing run on this thread. After ten
	/// seconds it returns without failing, and the assertion that follows reports the timeout.
	/// </summary>
	static void WaitFor(Func<bool> Done)
	{
		DateTime End = DateTime.Now.AddSeconds(10);
		while (!Done() && DateTime.Now < End)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}

	/// <summary>
	/// Searches top-level controls only, by exact Text, and returns null when none match.
	/// </summary>
	static Control Find(Form Window, string Text)
	{
		foreach (Control Item in Window.Controls)
		{
			if (Item.Text == Text) return Item;
		}
		return null;
	}

	static void Raise(Control Target, string Method, EventArgs e)
	{
		// Calls the protected On… method through reflection so the window's handlers run as if the
		// user had acted.
		typeof(Control).GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Target, new object[] { e });
	}

	/// <summary>
	/// Reads what the client sent until Marker has arrived.
	/// </summary>
	static string ReadUntil(NetworkStream Stream, StringBuilder Received, string Marker)
	{
		// Received is kept across calls, so bytes past one marker remain for the next search. A
		// read of 0 means the client closed, and a read waiting longer than ten seconds throws.
		byte[] Buffer = new byte[4096];
		Stream.ReadTimeout = 10000;
		while (!Received.ToString().Contains(Marker))
		{
			int Count = Stream.Read(Buffer, 0, Buffer.Length);
			if (Count == 0) break;
			Received.Append(Encoding.UTF8.GetString(Buffer, 0, Count));
		}
		return Received.ToString();
	}

	/// <summary>
	/// Points \Config.ini at Port on this machine, opens the main window and connects.
	/// </summary>
	static frmMain Connect(int Port)
	{
		// Element order does not matter, since frmMain selects each node by its path.
		File.WriteAllText(Ini, "<NetInfo><SERVERPORT>" + Port + "</SERVERPORT><SERVERNAME>127.0.0.1</SERVERNAME></NetInfo>");
		frmMain Main = new frmMain();
		Main.Show();
		// PerformClick runs menuConnect_Click synchronously, so the window has connected or failed
		// by the time this returns.
		Main.menuConnect.PerformClick();
		return Main;
	}

	[Fact]
	public void OptionsChecksThePortAndOkWritesConfig()
	{
		// Deleting first means only the OK path can have created the file checked below.
		File.Delete(Ini);
		frmSetup Options = new frmSetup(null);
		Options.Show();
		Control Error = Find(Options, "(Please enter a correct port number)");
		Control Ok = Find(Options, "OK");
		Options.EdServerName.Text = "127.0.0.1";
		// The error label and OK state are asserted straight after each edit, so the checks must
		// run as the text changes.
		Options.EdServerPort.Text = "66x";
		Assert.True(Error.Visible);
		Assert.False(Ok.Enabled);
		Options.EdServerPort.Text = "6606";
		Assert.False(Error.Visible);
		Assert.True(Ok.Enabled);
		((Button)Ok).PerformClick();
		WaitFor(() => Options.IsDisposed);
		Assert.True(Options.IsDisposed);
		XmlDocument Config = new XmlDocument();
		Config.LoadXml(File.ReadAllText(Ini));
		Assert.Equal("127.0.0.1", Config.SelectSingleNode("NetInfo/SERVERNAME").InnerText);
		Assert.Equal("6606", Config.SelectSingleNode("NetInfo/SERVERPORT").InnerText);
	}

	[Fact]
	public void OptionsCancelWritesNothing()
	{
		File.Delete(Ini);
		frmSetup Options = new frmSetup(null);
		Options.Show();
		Options.EdServerName.Text = "127.0.0.1";
		Options.EdServerPort.Text = "6606";
		((Button)Find(Options, "Cancel")).PerformClick();
		WaitFor(() => Options.IsDisposed);
		Assert.True(Options.IsDisposed);
		Assert.False(File.Exists(Ini));
	}

	[Fact]
	public void MainWindowConnectsSendsReceivesAndDisconnects()
	{
		string LogFolder = RLogTests.UseLogFolder();
		// Port 0 lets the system choose a free port, read back from LocalEndpoint.
		TcpListener Server = new TcpListener(IPAddress.Loopback, 0);
		Server.Start();
		frmMain Main = Connect(((IPEndPoint)Server.LocalEndpoint).Port);
		Assert.Equal("Disconnect", Main.menuConnect.Text);
		Assert.Contains("Connected to 127.0.0.1", RLogTests.ReadLog(LogFolder));
		// The listener holds the pending connection, so the client's connect completed before this
		// accept.
		TcpClient Client = Server.AcceptTcpClient();
		NetworkStream Stream = Client.GetStream();
		StringBuilder Received = new StringBuilder();
		Assert.Contains("<STARTTRANSACTION>", ReadUntil(Stream, Received, "</STARTTRANSACTION>"));

		byte[] List = Encoding.UTF8.GetBytes("<ACTIVEWINDOWSLIST><WINDOW><TITLE>Doc1</TITLE><WHDL>11</WHDL></WINDOW>"
			+ "<WINDOW><TITLE>Mail</TITLE><WHDL>12</WHDL></WINDOW></ACTIVEWINDOWSLIST>");
		Stream.Write(List, 0, List.Length);
		WaitFor(() => Main.lstWindows.Items.Count == 2);
		Assert.Equal("Doc1", Main.lstWindows.Items[0]);
		Assert.Equal("Mail", Main.lstWindows.Items[1]);

		byte[] Error = Encoding.UTF8.GetBytes("<ERRORMESSAGE><MESSAGETEXT>Window closed</MESSAGETEXT></ERRORMESSAGE>");
		Stream.Write(Error, 0, Error.Length);
		WaitFor(() => Main.lblStatus.Text == "Window closed");
		Assert.Equal("Window closed", Main.lblStatus.Text);
		Assert.Contains("Window closed", RLogTests.ReadLog(LogFolder));

		// KeyDown with Shift sets LastKey; the KeyPress of 'A' then sends SHIFT True, KEYCODE A
		// and CHARINT 65.
		Raise(Main.txtKeyboard, "OnKeyDown", new KeyEventArgs(Keys.A | Keys.Shift));
		Raise(Main.txtKeyboard, "OnKeyPress", new KeyPressEventArgs('A'));
		string Key = ReadUntil(Stream, Received, "</KEYBOARD>");
		Assert.Contains("<SHIFT>True</SHIFT>", Key);
		Assert.Contains("<KEYCODE>A</KEYCODE>", Key);
		Assert.Contains("<CHARINT>65</CHARINT>", Key);
		Raise(Main.pnlTouchPad, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0));
		string Mouse = ReadUntil(Stream, Received, "</MOUSE>");
		Assert.Contains("<MOUSEX>10</MOUSEX>", Mouse);
		Assert.Contains("<MOUSEY>20</MOUSEY>", Mouse);
		Assert.Contains("<LEFTBUTTON>True</LEFTBUTTON>", Mouse);

		// A second click while connected disconnects and sends the end transaction.
		Main.menuConnect.PerformClick();
		Assert.Contains("<ENDTRANSACTION>", ReadUntil(Stream, Received, "</ENDTRANSACTION>"));
		Assert.Equal("Connect", Main.menuConnect.Text);
		Main.Close();
		Client.Close();
		Server.Stop();
	}

	[Fact]
	public void MainWindowShowsWhenTheServerCloses()
	{
		TcpListener Server = new TcpListener(IPAddress.Loopback, 0);
		Server.Start();
		frmMain Main = Connect(((IPEndPoint)Server.LocalEndpoint).Port);
		// Accepting and closing at once ends the session from the server side; the window learns
		// of it on the socket thread, hence WaitFor.
		Server.AcceptTcpClient().Close();
		WaitFor(() => Main.menuConnect.Text == "Connect");
		Assert.Equal("Not connected", Main.lblStatus.Text);
		Main.Close();
		Server.Stop();
	}

	[Fact]
	public void MainWindowWithoutServerShowsNotConnected()
	{
		string LogFolder = RLogTests.UseLogFolder();
		TcpListener Server = new TcpListener(IPAddress.Loopback, 0);
		Server.Start();
		int Port = ((IPEndPoint)Server.LocalEndpoint).Port;
		// Stopping frees the port, so nothing listens there and the connect attempt fails.
		Server.Stop();
		frmMain Main = Connect(Port);
		Assert.Equal("Not connected", Main.lblStatus.Text);
		Assert.Equal("Connect", Main.menuConnect.Text);
		Assert.Contains("Could not connect to 127.0.0.1:" + Port, RLogTests.ReadLog(LogFolder));
		Main.Close();
	}
}
