/*
 * Reads a server name and port from \Config.ini, opens a SocketClientPDA to that server and sends
 * a start-transaction message. After that it turns each key press in txtKeyboard and each pointer
 * event on pnlTouchPad into XML through ClientX250Intelect and writes it to the socket. Replies
 * arrive on the socket's thread, are handed to the window thread, parsed by LocalParser and shown
 * in lstWindows or lblStatus. The Connect menu item toggles: while connected it runs Disconnect,
 * which sends the end-transaction message before stopping the client.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Com.Beltetro.RD.TotalInput
{
    /// <summary>
    /// Main window: connects to the server, sends the keys and the touch pad, shows what comes back.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        public System.Windows.Forms.MenuItem menuConnect;
        private System.Windows.Forms.MenuItem menuOptions;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuExit;
        public System.Windows.Forms.Label lblStatus;
        public System.Windows.Forms.ListBox lstWindows;
        public System.Windows.Forms.TextBox txtKeyboard;
        public System.Windows.Forms.Panel pnlTouchPad;

        /// <summary>
        /// One instance serves every send and receive path; the tests show an end transaction
        /// repeating the id of the last start, so both must go through the same object.
        /// </summary>
        ClientX250Intelect Client = new ClientX250Intelect();
        RLog Log = new RLog("Total Input");
        /// <summary>
        /// Null until the first Connect click; each connect attempt replaces it, and after a failed
        /// attempt it keeps the client that never connected.
        /// </summary>
        SocketClientPDA Socket = null;
        /// <summary>
        /// KeyDown stores the event here so the KeyPress that follows, which carries only the
        /// character, can add the modifiers and key code; with no earlier KeyDown the key code sent
        /// is "None".
        /// </summary>
        KeyEventArgs LastKey = new KeyEventArgs(Keys.None);

        public frmMain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuConnect = new System.Windows.Forms.MenuItem();
            this.menuOptions = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lstWindows = new System.Windows.Forms.ListBox();
            this.txtKeyboard = new System.Windows.Forms.TextBox();
            this.pnlTouchPad = new System.Windows.Forms.Panel();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuConnect);
            this.mainMenu1.MenuItems.Add(this.menuOptions);
            this.mainMenu1.MenuItems.Add(this.menuAbout);
            this.mainMenu1.MenuItems.Add(this.menuExit);
            // 
            // menuConnect
            // 
            this.menuConnect.Text = "Connect";
            this.menuConnect.Click += new System.EventHandler(this.menuConnect_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.Text = "Options";
            this.menuOptions.Click += new System.EventHandler(this.menuOptions_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Text = "About";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuExit
            // 
            this.menuExit.Text = "Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblStatus.Location = new System.Drawing.Point(4, 4);
            this.lblStatus.Size = new System.Drawing.Size(232, 16);
            this.lblStatus.Text = "Not connected";
            // 
            // lstWindows
            // 
            this.lstWindows.Location = new System.Drawing.Point(4, 24);
            this.lstWindows.Size = new System.Drawing.Size(232, 80);
            // 
            // txtKeyboard
            // 
            this.txtKeyboard.Location = new System.Drawing.Point(4, 108);
            this.txtKeyboard.Size = new System.Drawing.Size(232, 22);
            this.txtKeyboard.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtKeyboard_KeyDown);
            this.txtKeyboard.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtKeyboard_KeyPress);
            // 
            // pnlTouchPad
            // 
            this.pnlTouchPad.BackColor = System.Drawing.Color.LightGray;
            this.pnlTouchPad.Location = new System.Drawing.Point(4, 134);
            this.pnlTouchPad.Size = new System.Drawing.Size(232, 130);
            this.pnlTouchPad.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlTouchPad_Mouse);
            this.pnlTouchPad.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlTouchPad_Mouse);
            this.pnlTouchPad.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pnlTouchPad_Mouse);
            this.pnlTouchPad.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlTouchPad_MouseUp);
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lstWindows);
            this.Controls.Add(this.txtKeyboard);
            this.Controls.Add(this.pnlTouchPad);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Text = "Total Input";
        }
        #endregion

        private void menuConnect_Click(object sender, System.EventArgs e)
        {
            // A click while connected disconnects instead, so one menu item both opens and closes
            // the connection.
            if (Socket != null && Socket.IsClientConnected)
            {
                Disconnect();
                return;
            }
            string Server = "";
            try
            {
                // Reads what frmSetup.WriteIni wrote.
                XmlDocument Ini = new XmlDocument();
                // The path is the root of the current drive; any failure in this block (missing
                // file or node, non-numeric port) falls into the empty catch and on to the
                // connected check below.
                FileStream IniFile = new FileStream(@"\Config.ini", FileMode.Open, FileAccess.Read);
                Ini.Load(IniFile);
                IniFile.Close();
                string ServerName = Ini.SelectSingleNode("NetInfo/SERVERNAME").InnerText;
                string ServerPort = Ini.SelectSingleNode("NetInfo/SERVERPORT").InnerText;
                Server = ServerName + ":" + ServerPort;
                Socket = new SocketClientPDA(ServerName, Convert.ToInt32(ServerPort));
                // Subscribed before StartClient so a reply raised while starting is not missed.
                Socket.OnReceivedEvent += new SocketClientPDA.ServerSReceivedEvent(Socket_OnReceivedEvent);
                lblStatus.Text = "Connecting to " + Server;
                Socket.StartClient();
            }
            catch{}
            // Success is judged from IsClientConnected after StartClient returns, so a refused
            // connection ends up in the else branch.
            if (Socket != null && Socket.IsClientConnected)
            {
                Socket.SendMessage(Client.TransactionXMLWraper(XMLMessageType.StartTransaction));
                menuConnect.Text = "Disconnect";
                lblStatus.Text = "Connected to " + Server;
                Log.WriteLog("Connected to " + Server, EventLogEntryType.Information);
            }
            else
            {
                lblStatus.Text = "Not connected";
                Log.WriteLog("Could not connect to " + Server, EventLogEntryType.Error);
            }
        }

        private void Disconnect()
        {
            // The end message goes out before StopClient closes the connection; callers only reach
            // here while connected.
            Socket.SendMessage(Client.TransactionXMLWraper(XMLMessageType.EndTransaction));
            Socket.StopClient();
            ShowDisconnected();
        }

        /// <summary>
        /// Only the menu text and status change; Socket is left as it is, and the next Connect
        /// click builds a new client.
        /// </summary>
        private void ShowDisconnected()
        {
            menuConnect.Text = "Connect";
            lblStatus.Text = "Not connected";
        }

        private void menuOptions_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Socket may still be null here; the tests open frmSetup with null.
                new frmSetup(Socket).ShowDialog();
            }
            catch{}
        }

        private void menuAbout_Click(object sender, System.EventArgs e)
        {
            new AboutClass().ShowDialog();
        }

        private void menuExit_Click(object sender, System.EventArgs e)
        {
            if (Socket != null && Socket.IsClientConnected) Disconnect();
            this.Close();
        }

        /// <summary>
        /// Arrives on the socket's thread, so it is handed to the window's thread.
        /// </summary>
        private void Socket_OnReceivedEvent(object sender, ReceivedEventArgs e)
        {
            try
            {
                // Controls may only be touched on the thread that created them, so ShowReceived is
                // queued there; BeginInvoke returns without waiting, and a failure to queue drops
                // the message.
                this.BeginInvoke(new SocketClientPDA.ServerSReceivedEvent(ShowReceived), new object[] { sender, e });
            }
            catch{}
        }

        private void ShowReceived(object sender, ReceivedEventArgs e)
        {
            try
            {
                // A session shutdown stops the client and resets the window without parsing text
                // or sending an end message.
                if (e.EventTp == EventType.SessionShutDown)
                {
                    ((SocketClientPDA)sender).StopClient();
                    ShowDisconnected();
                    return;
                }
                // LocalParser returns null for malformed XML (see the tests), so Data.Type then
                // throws into the empty catch and the message is ignored.
                ParsedData Data = Client.LocalParser(e.StringReceived);
                switch (Data.Type)
                {
                    case XMLMessageType.ActiveApplicationList:
                        lstWindows.Items.Clear();
                        // The list is rebuilt from scratch; for the two WINDOW elements Doc1 and
                        // Mail it holds exactly those two titles.
                        for (int i = 0; i < Data.Count; i++)
                        {
                            lstWindows.Items.Add(Data.GetItem(i).Name);
                        }
                        break;
                    case XMLMessageType.ErrorMessage:
                        // The first item holds the MESSAGETEXT, for example "Window closed".
                        lblStatus.Text = Data.GetItem(0).ValueSTR;
                        Log.WriteLog(Data.GetItem(0).ValueSTR, EventLogEntryType.Error);
                        break;
                    case XMLMessageType.ServerShutdown:
                        ((SocketClientPDA)sender).StopClient();
                        // Unlike ShowDisconnected, the status shows the type name "ServerShutdown"
                        // rather than "Not connected".
                        menuConnect.Text = "Connect";
                        lblStatus.Text = Data.Type.ToString();
                        break;
                    default:
                        // Any other parsed type, including Unknown, only shows its enum name.
                        lblStatus.Text = Data.Type.ToString();
                        break;
                }
            }
            catch{}
        }

        private void txtKeyboard_KeyDown(object sender, KeyEventArgs e)
        {
            LastKey = e;
        }

        private void txtKeyboard_KeyPress(object sender, KeyPressEventArgs e)
        {
            KeyInfo Key = new KeyInfo();
            Key.Shift = LastKey.Shift;
            Key.Alt = LastKey.Alt;
            Key.Control = LastKey.Control;
            // For Keys.A | Keys.Shift, KeyCode drops the modifier, giving "A" with Shift true; a
            // press of 'A' gives CharInt 65.
            Key.KeyCode = LastKey.KeyCode.ToString();
            Key.CharInt = e.KeyChar;
            Key.Char = e.KeyChar.ToString();
            ParsedData Data = new ParsedData(XMLMessageType.Keyboard);
            Data.Add(GlobalVariables.XML_KEYBOARD, Key);
            SendItems(Client.KeyXMLWraper(Data));
        }

        private void pnlTouchPad_Mouse(object sender, MouseEventArgs e)
        {
            // MouseDown, MouseMove and MouseWheel all come here.
            SendMouse(e, true);
        }

        private void pnlTouchPad_MouseUp(object sender, MouseEventArgs e)
        {
            SendMouse(e, false);
        }

        /// <summary>
        /// Sends the pointer; a button counts as pressed until its MouseUp.
        /// </summary>
        private void SendMouse(MouseEventArgs e, bool Pressed)
        {
            MouseInfo Mouse = new MouseInfo();
            Mouse.AX = e.X;
            Mouse.AY = e.Y;
            // A left MouseDown at (10,20) sends LeftButton true; the matching MouseUp, or a move
            // with no button held, sends both buttons false. Scroll is non-zero only for the
            // wheel.
            Mouse.LeftButton = Pressed && e.Button == MouseButtons.Left;
            Mouse.RightButton = Pressed && e.Button == MouseButtons.Right;
            Mouse.Scroll = e.Delta;
            ParsedData Data = new ParsedData(XMLMessageType.Mouse);
            Data.Add(GlobalVariables.XML_MOUSE, Mouse);
            SendItems(Client.MouseXMLWraper(Data));
        }

        /// <summary>
        /// Sends each MESSAGETEXT item of a wrapped ParsedData.
        /// </summary>
        private void SendItems(ParsedData Data)
        {
            try
            {
                // The wrapper makes one item per input item, each holding the bytes of a whole XML
                // document; a null Socket or a failed send throws into the catch and skips the
                // remaining items.
                for (int i = 0; i < Data.Count; i++)
                {
                    Socket.SendMessage(Data.GetItem(i).ValueBYTEA);
                }
            }
            catch{}
        }
    }
}
