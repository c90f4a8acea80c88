/*
 * Lets the user enter a server name and port and saves them to \Config.ini as a small XML
 * document. The port box is checked on every change; invalid text shows a red notice and disables
 * OK. OK writes the file and then closes; Cancel only closes. The soft input panel is enabled when
 * the form is built and disabled before either button closes the form.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources ;
using System.Reflection ;
using Microsoft.WindowsCE.Forms;
using System.Xml;

namespace Com.Beltetro.RD.TotalInput
{
    /// <summary>
    /// Summary description for frmSetup.
    /// </summary>
    public class frmSetup : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label PortError;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox EdServerPort;
        public System.Windows.Forms.TextBox EdServerName;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button Ok;
        private System.Windows.Forms.PictureBox OptionsLogo;
        /// <summary>
        /// The soft input panel, enabled in the constructor so text can be typed on the device.
        /// </summary>
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1 ;

        public frmSetup(SocketClientPDA SocketVar)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Unlike AboutClass, there is no try block here, so a failure to load ResourceLib.dll
            // or the bitmap reaches whoever creates the form.
            ResourceManager rm = new ResourceManager("ResourceLib.NetKeyboard", System.Reflection.Assembly.LoadFrom("ResourceLib.dll" ));
			OptionsLogo.Image = (Bitmap)rm.GetObject( "BeltetroLogo" ); 
            inputPanel1.Enabled = true ;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel() ;
            this.PortError = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.EdServerPort = new System.Windows.Forms.TextBox();
            this.EdServerName = new System.Windows.Forms.TextBox();
            this.Cancel = new System.Windows.Forms.Button();
            this.Ok = new System.Windows.Forms.Button();
            this.OptionsLogo = new System.Windows.Forms.PictureBox();
            // 
            // PortError
            // 
            this.PortError.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular);
            this.PortError.ForeColor = System.Drawing.Color.Red;
            this.PortError.Location = new System.Drawing.Point(116, 112);
            this.PortError.Size = new System.Drawing.Size(112, 27);
            this.PortError.Text = "(Please enter a correct port number)";
            this.PortError.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(12, 96);
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.Text = "Port Number";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(12, 56);
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.Text = "Server Name";
            // 
            // EdServerPort
            // 
            this.EdServerPort.Location = new System.Drawing.Point(12, 112);
            this.EdServerPort.Text = "";
            this.EdServerPort.GotFocus += new System.EventHandler(this.EdServerPort_GotFocus);
            this.EdServerPort.TextChanged += new System.EventHandler(this.EdServerPort_TextChanged);
            // 
            // EdServerName
            // 
            this.EdServerName.Location = new System.Drawing.Point(12, 72);
            this.EdServerName.Size = new System.Drawing.Size(176, 22);
            this.EdServerName.Text = "";
            // 
            // Cancel
            // 
            this.Cancel.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular);
            this.Cancel.Location = new System.Drawing.Point(136, 156);
            this.Cancel.Text = "Cancel";
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // Ok
            // 
            this.Ok.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular);
            this.Ok.Location = new System.Drawing.Point(12, 156);
            this.Ok.Text = "OK";
            this.Ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // OptionsLogo
            // 
            this.OptionsLogo.Location = new System.Drawing.Point(7, 0);
            this.OptionsLogo.Size = new System.Drawing.Size(225, 50);
            // 
            // frmSetup
            // 
            this.ClientSize = new System.Drawing.Size(240, 274);
            this.ControlBox = false;
            this.Controls.Add(this.OptionsLogo);
            this.Controls.Add(this.PortError);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.EdServerPort);
            this.Controls.Add(this.EdServerName);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Ok);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.frmSetup_Load);
        }
        #endregion

        /// <summary>
        /// Focuses and selects the server name so the first keystrokes replace any existing text.
        /// </summary>
        private void frmSetup_Load(object sender, System.EventArgs e)
        {
            EdServerName.Focus();
            EdServerName.SelectAll();
        }
        /// <summary>
        /// Writes \Config.ini at the device root, replacing any existing file. A reader must look
        /// for SERVERPORT and SERVERNAME under NetInfo. An error is shown and passed on, so OK
        /// leaves the form open when saving fails.
        /// </summary>
        private void WriteIni()
        {
            try
            {
                // The path constructor creates the file at the device root, and Encoding.Default
                // sets the bytes and the declared encoding.
                XmlTextWriter xmlini = new XmlTextWriter(@"\Config.ini", Encoding.Default);
                xmlini.Formatting = Formatting.Indented;
                xmlini.WriteStartDocument();
                xmlini.WriteStartElement("NetInfo");
                xmlini.WriteElementString("SERVERPORT", this.EdServerPort.Text);
                xmlini.WriteElementString("SERVERNAME", this.EdServerName.Text);
                xmlini.WriteEndElement();
                xmlini.WriteEndDocument();
                xmlini.Flush();
                xmlini.Close();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw;
            }
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The input panel is turned off before closing so it does not stay on screen after
                // the form is gone.
                inputPanel1.Enabled = false ;
                this.Close();
            }
            catch{}
        }

        private void Ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                // If WriteIni throws, the two lines after it are skipped, so the panel stays on
                // and the form stays open.
                WriteIni();
                inputPanel1.Enabled = false ;
                this.Close();
            }
            catch{}
        }

        /// <summary>
        /// Runs only when the text changes. The empty Text is set before this handler is attached,
        /// so the form opens with OK enabled and no notice until the port is first edited.
        /// </summary>
        private void EdServerPort_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The result is discarded. The call only checks that the text is a whole number
                // from 0 to 65535. Empty, non-numeric or out-of-range text throws, which
                // shows the error and disables OK.
                Convert.ToUInt16(this.EdServerPort.Text);
                this.PortError.Visible=false;
                this.Ok.Enabled=true;
            }
            catch
            {
                // Selecting the whole bad entry lets the next keystroke replace it.
                this.EdServerPort.Select(0,this.EdServerPort.Text.Length);
                this.PortError.Visible=true;
                this.Ok.Enabled=false;
            }
        }

        private void EdServerPort_GotFocus(object sender, System.EventArgs e)
        {
            // Selecting on focus means typing replaces the current port instead of adding to it.
            this.EdServerPort.SelectAll();        
        }
    }
}
