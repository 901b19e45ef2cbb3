/*
 * Shows a caught exception in a fixed, always-on-top dialog. The constructor stores the exception
 * and selects the first combo entry. That fires SelectedIndexChanged, which fills the text box
 * with the chosen view: full text, message, type or stack trace. Save writes the message, type and
 * stack trace to Exception.html in the working directory, and OK sets DialogResult so a modally
 * shown dialog closes. The class is named Exception, so inside Tron the framework type must be
 * written System.Exception.
 */
namespace Tron{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.IO;

	public class Exception : System.Windows.Forms.Form{
		
		#region " Members "
		private System.Windows.Forms.ComboBox m_CMBMain;
		private System.Windows.Forms.TextBox m_TXTMain;
		private System.Windows.Forms.Button m_BTNOK;
		private System.Windows.Forms.Label m_LBL01;
		private System.Windows.Forms.Button m_BTNSAVE;
		#endregion
		
		#region " Form-Methods "
		private System.Exception exception = null;

		private System.ComponentModel.Container components = null;

		public Exception(System.Exception ex)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			exception = ex;
			// This must come after the exception is stored, because selecting an index fires the
			// change handler and that handler reads the exception.
			m_CMBMain.SelectedIndex = 0;
		}
		
		private void InitializeComponent()
		{
		    this.m_CMBMain = new System.Windows.Forms.ComboBox();
		    this.m_TXTMain = new System.Windows.Forms.TextBox();
		    this.m_BTNOK = new System.Windows.Forms.Button();
		    this.m_LBL01 = new System.Windows.Forms.Label();
		    this.m_BTNSAVE = new System.Windows.Forms.Button();
		    this.SuspendLayout();
		    // 
		    // m_CMBMain 
		    // 
		    this.m_CMBMain.Items.AddRange(
		                    new object[] {"Overview", "Message", "Exception Type", "Stack Trace"});
		    this.m_CMBMain.Location = new System.Drawing.Point(184, 8);
		    this.m_CMBMain.Name = "m_CMBMain";
		    this.m_CMBMain.Size = new System.Drawing.Size(280, 21);
		    this.m_CMBMain.TabIndex = 11;
		    this.m_CMBMain.SelectedIndexChanged 
		        += new System.EventHandler(this.m_CMBMain_SelectedIndexChanged);
		    // 
		    // m_TXTMain 
		    // 
		    this.m_TXTMain.Font 
		        = new System.Drawing.Font("Microsoft Sans Serif", 9F, 
		                System.Drawing.FontStyle.Regular, 
		                System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    this.m_TXTMain.Location = new System.Drawing.Point(8, 40);
		    this.m_TXTMain.Multiline = true;
		    this.m_TXTMain.Name = "m_TXTMain";
		    this.m_TXTMain.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		    this.m_TXTMain.Size = new System.Drawing.Size(456, 200);
		    this.m_TXTMain.TabIndex = 12;
		    this.m_TXTMain.Text = "";
		    // 
		    // m_BTNOK 
		    // 
		    this.m_BTNOK.BackColor = System.Drawing.Color.SteelBlue;
		    this.m_BTNOK.Font 
		        = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
		                System.Drawing.FontStyle.Bold, 
		                System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    this.m_BTNOK.Location = new System.Drawing.Point(388, 246);
		    this.m_BTNOK.Name = "m_BTNOK";
		    this.m_BTNOK.TabIndex = 13;
		    this.m_BTNOK.Text = "&OK";
		    this.m_BTNOK.Click += new System.EventHandler(this.m_BTNOK_Click);
		    // 
		    // m_LBL01 
		    // 
		    this.m_LBL01.AutoSize = true;
		    this.m_LBL01.Font 
		        = new System.Drawing.Font("Microsoft Sans Serif", 9F, 
		                System.Drawing.FontStyle.Bold, 
		                System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    this.m_LBL01.Location = new System.Drawing.Point(8, 10);
		    this.m_LBL01.Name = "m_LBL01";
		    this.m_LBL01.Size = new System.Drawing.Size(164, 17);
		    this.m_LBL01.TabIndex = 14;
		    this.m_LBL01.Text = "Specify needed information:";
		    // 
		    // m_BTNSAVE 
		    // 
		    this.m_BTNSAVE.BackColor = System.Drawing.Color.SteelBlue;
		    this.m_BTNSAVE.Font 
		        = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, 
		                System.Drawing.FontStyle.Bold, 
		                System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    this.m_BTNSAVE.Location = new System.Drawing.Point(8, 246);
		    this.m_BTNSAVE.Name = "m_BTNSAVE";
		    this.m_BTNSAVE.TabIndex = 15;
		    this.m_BTNSAVE.Text = "&Save";
		    this.m_BTNSAVE.Click += new System.EventHandler(this.m_BTNSAVE_Click);
		    // 
		    // Exception 
		    // 
		    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		    this.BackColor = System.Drawing.Color.White;
		    this.ClientSize = new System.Drawing.Size(471, 276);
		    this.ControlBox = false;
		    this.Controls.Add(this.m_BTNSAVE);
		    this.Controls.Add(this.m_LBL01);
		    this.Controls.Add(this.m_TXTMain);
		    this.Controls.Add(this.m_BTNOK);
		    this.Controls.Add(this.m_CMBMain);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.Name = "Exception";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		    this.Text = "TRON - EXCEPTION";
		    this.TopMost = true;
		    this.ResumeLayout(false);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void m_CMBMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The cases match the item texts added in InitializeComponent. Renaming an item there
			// sends it to default, which shows the full ToString text.
			switch(m_CMBMain.Text)
			{
			case "Overview":
				m_TXTMain.Text = exception.ToString();
				break;
				
			case "Message":
				m_TXTMain.Text = exception.Message;
				break;
				
			case "Exception Type":
				m_TXTMain.Text = exception.GetType().ToString();
				break;
				
			case "Stack Trace":
				m_TXTMain.Text = exception.StackTrace;
				break;
				
			default:
				m_TXTMain.Text = exception.ToString();
				break;	
			}
		}

		private void m_BTNSAVE_Click(object sender, System.EventArgs e)
		{
			// FileMode.Create overwrites any earlier Exception.html, so only the latest save is
			// kept.
			FileStream fileStream
						= new FileStream("Exception.html", FileMode.Create, 
						                                  FileAccess.Write);
			
			StreamWriter streamWriter = new StreamWriter(fileStream);
			
			// The page has a header table, then one titled section each for message, exception
			// type and stack trace, in that order.
			streamWriter.Write("<html><head><title>Exception</title></head>");
			streamWriter.Write("<body><font face='courier new'>");
			
			streamWriter.Write("<table border='0' cellspacing='0' ");
			streamWriter.Write("cellpadding='0' width='100%%' ");
			streamWriter.Write("bgcolor='#DFDFE5'>\n<tr>\n<td>\n<font face='arial'");
			streamWriter.Write("size='5'>\n<b>HotRod Exception - Author: John Doe");
			streamWriter.Write("</b></font>\n</td>\n</tr>\n</table>\n<br>");
			streamWriter.Write("<a href='mailto:author@mail.example?subject=Logfile'>");
			streamWriter.Write("Send E-Mail to me</a><br><br>");
			streamWriter.Write("<br><br><br>");
			
			streamWriter.Write("<table border='0' cellspacing='0' ");
			streamWriter.Write("cellpadding='0' width='100%%' ");
			streamWriter.Write("bgcolor='#DFDFE5'>\n<tr>\n<td>\n<font face='arial'");
			streamWriter.Write("size='3'>\n<b>Message");
			streamWriter.Write("</b></font>\n</td>\n</tr>\n</table>\n<br>");
			streamWriter.Write("<font color=red size='2'>");
			streamWriter.Write(exception.Message);
			streamWriter.Write("</font>");
			streamWriter.Write("<br><br><br>");

			streamWriter.Write("<table border='0' cellspacing='0' ");
			streamWriter.Write("cellpadding='0' width='100%%' ");
			streamWriter.Write("bgcolor='#DFDFE5'>\n<tr>\n<td>\n<font face='arial'");
			streamWriter.Write("size='3'>\n<b>Exception Type");
			streamWriter.Write("</b></font>\n</td>\n</tr>\n</table>\n<br>");
			streamWriter.Write("<font color=red size='2'>");
			streamWriter.Write(exception.GetType().ToString());
			streamWriter.Write("</font>");
			streamWriter.Write("<br><br><br>");

			streamWriter.Write("<table border='0' cellspacing='0' ");
			streamWriter.Write("cellpadding='0' width='100%%' ");
			streamWriter.Write("bgcolor='#DFDFE5'>\n<tr>\n<td>\n<font face='arial'");
			streamWriter.Write("size='3'>\n<b>Stack Trace");
			streamWriter.Write("</b></font>\n</td>\n</tr>\n</table>\n<br>");
			streamWriter.Write("<font color=red size='2'>");
			streamWriter.Write(exception.StackTrace);
			streamWriter.Write("</font>");

			// Flushing pushes the buffered text to the file stream before both are closed.
			streamWriter.Flush();
			
			streamWriter.Close();
			
			fileStream.Close();
		}

		private void m_BTNOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog. With ControlBox off, this
			// button is the dialog's way out.
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
