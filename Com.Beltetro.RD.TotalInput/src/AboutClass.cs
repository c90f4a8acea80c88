/*
 * Shows a fixed About dialog with product labels, a logo bitmap read from the NetKeyboard resource
 * set in ResourceLib.dll, and an OK button that only closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using Microsoft.WindowsCE.Forms;

namespace Com.Beltetro.RD.TotalInput 
{
	public class AboutClass : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnAboutOK;
		private System.Windows.Forms.PictureBox Logo;
		private System.Windows.Forms.Label label5;

		public AboutClass()
		{
			try
			{
				InitializeComponent();
				// Loading the DLL or the bitmap can fail; the empty catch swallows that and any
				// error from InitializeComponent, so the dialog still opens without a logo.
				ResourceManager rm = new ResourceManager("ResourceLib.NetKeyboard", System.Reflection.Assembly.LoadFrom("ResourceLib.dll" ));
				Logo.Image = (Bitmap)rm.GetObject( "BeltetroLogo" ); 
			}
			catch{}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.Logo = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnAboutOK = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();

            // 
            // Logo
            // 
            this.Logo.Location = new System.Drawing.Point(7, 0);
            this.Logo.Size = new System.Drawing.Size(225, 50);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(8, 64);
            this.label1.Size = new System.Drawing.Size(224, 20);
            this.label1.Text = "Total Input for Pocket PC";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(8, 88);
            this.label2.Size = new System.Drawing.Size(224, 20);
            this.label2.Text = "Versoin 1.0";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(8, 112);
            this.label3.Size = new System.Drawing.Size(224, 20);
            this.label3.Text = "Copyright © 2003  All rights reserved";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(8, 136);
            this.label4.Size = new System.Drawing.Size(224, 20);
            this.label4.Text = "Beltetro Information Technology Inc.";
            // 
            // btnAboutOK
            // 
            this.btnAboutOK.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular);
            this.btnAboutOK.Location = new System.Drawing.Point(80, 232);
            this.btnAboutOK.Text = "OK";
            this.btnAboutOK.Click += new System.EventHandler(this.btnAboutOK_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 160);
            this.label5.Size = new System.Drawing.Size(224, 16);
            this.label5.Text = "www.beltetro.example";
            // 
            // AboutClass
            // 
            this.ControlBox = false;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnAboutOK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Logo);
            this.Text = "About";
		}
        private void btnAboutOK_Click(object sender, System.EventArgs e)
		{
			try
			{
			    this.Close();
			}
			catch{}
		}
	}
}
