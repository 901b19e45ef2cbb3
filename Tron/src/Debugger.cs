/*
 * Shows a fixed-size diagnostics window with tabs for log messages, tracked tasks and stored XML
 * text. Messages and tasks live in static DataTables inside one static DataSet, which the
 * constructor rebuilds, so every instance shares them and the most recently constructed instance
 * replaces them. Message and StartTask append rows with increasing IDs and bind the grids, and
 * EndTask marks a task row finished. AddXML keeps each XML string under a unique label shown in a
 * list, and selecting a label puts its text in the read-only box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Tron {
	public class Debugger : System.Windows.Forms.Form {
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabPageMessages;
		private System.Windows.Forms.TabPage tabPageTasks;
		private System.Windows.Forms.TabPage tabPageXMLViewer;

		private System.Windows.Forms.DataGrid gridTasks;
		private System.Windows.Forms.DataGrid gridMessages;

		/// <summary>
		/// Reset to 0 by the constructor and incremented before use, so message IDs start at 1.
		/// </summary>
		private static int messageIDCounter;

		private static int taskIDCounter;

		public static DataSet data;
		public static DataTable messageTable;
		public static DataTable tasksTable;
		public static DataColumn colMessageID;
		public static DataColumn colMessage;
		public static DataColumn colTaskID;
		public static DataColumn colTaskDescription;
		private System.Windows.Forms.ListBox lstBoxXMLViewer;
		private System.Windows.Forms.TextBox txtXMLViewer;
		public static DataColumn colTaskStatus;

		private Hashtable xmlTable = new Hashtable();

		#region Windows Form Designer generated code

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// One counter shared by every label and every instance, so suffixes keep rising instead of
		/// restarting per name.
		/// </summary>
		private static int xmlCounter = 0;

		private void InitializeComponent() {
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabPageMessages = new System.Windows.Forms.TabPage();
			this.gridMessages = new System.Windows.Forms.DataGrid();
			this.tabPageTasks = new System.Windows.Forms.TabPage();
			this.gridTasks = new System.Windows.Forms.DataGrid();
			this.tabPageXMLViewer = new System.Windows.Forms.TabPage();
			this.txtXMLViewer = new System.Windows.Forms.TextBox();
			this.lstBoxXMLViewer = new System.Windows.Forms.ListBox();
			this.tabMain.SuspendLayout();
			this.tabPageMessages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMessages)).BeginInit();
			this.tabPageTasks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridTasks)).BeginInit();
			this.tabPageXMLViewer.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tabPageMessages);
			this.tabMain.Controls.Add(this.tabPageTasks);
			this.tabMain.Controls.Add(this.tabPageXMLViewer);
			this.tabMain.Location = new System.Drawing.Point(-2, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(792, 576);
			this.tabMain.TabIndex = 0;
			// 
			// tabPageMessages
			// 
			this.tabPageMessages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabPageMessages.Controls.Add(this.gridMessages);
			this.tabPageMessages.Location = new System.Drawing.Point(4, 22);
			this.tabPageMessages.Name = "tabPageMessages";
			this.tabPageMessages.Size = new System.Drawing.Size(784, 550);
			this.tabPageMessages.TabIndex = 0;
			this.tabPageMessages.Text = "Messages";
			// 
			// gridMessages
			// 
			this.gridMessages.DataMember = "";
			this.gridMessages.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridMessages.Location = new System.Drawing.Point(-1, -1);
			this.gridMessages.Name = "gridMessages";
			this.gridMessages.Size = new System.Drawing.Size(783, 549);
			this.gridMessages.TabIndex = 1;
			// 
			// tabPageTasks
			// 
			this.tabPageTasks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabPageTasks.Controls.Add(this.gridTasks);
			this.tabPageTasks.Location = new System.Drawing.Point(4, 22);
			this.tabPageTasks.Name = "tabPageTasks";
			this.tabPageTasks.Size = new System.Drawing.Size(784, 550);
			this.tabPageTasks.TabIndex = 1;
			this.tabPageTasks.Text = "Tasks";
			// 
			// gridTasks
			// 
			this.gridTasks.DataMember = "";
			this.gridTasks.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridTasks.Location = new System.Drawing.Point(-1, -1);
			this.gridTasks.Name = "gridTasks";
			this.gridTasks.Size = new System.Drawing.Size(783, 549);
			this.gridTasks.TabIndex = 0;
			// 
			// tabPageXMLViewer
			// 
			this.tabPageXMLViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tabPageXMLViewer.Controls.Add(this.txtXMLViewer);
			this.tabPageXMLViewer.Controls.Add(this.lstBoxXMLViewer);
			this.tabPageXMLViewer.Location = new System.Drawing.Point(4, 22);
			this.tabPageXMLViewer.Name = "tabPageXMLViewer";
			this.tabPageXMLViewer.Size = new System.Drawing.Size(784, 550);
			this.tabPageXMLViewer.TabIndex = 2;
			this.tabPageXMLViewer.Text = "XML Viewer";
			// 
			// txtXMLViewer
			// 
			this.txtXMLViewer.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtXMLViewer.Location = new System.Drawing.Point(175, -1);
			this.txtXMLViewer.Multiline = true;
			this.txtXMLViewer.Name = "txtXMLViewer";
			this.txtXMLViewer.ReadOnly = true;
			this.txtXMLViewer.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
			this.txtXMLViewer.Size = new System.Drawing.Size(606, 547);
			this.txtXMLViewer.TabIndex = 1;
			this.txtXMLViewer.Text = "";
			// 
			// lstBoxXMLViewer
			// 
			this.lstBoxXMLViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstBoxXMLViewer.Location = new System.Drawing.Point(-1, -1);
			this.lstBoxXMLViewer.Name = "lstBoxXMLViewer";
			this.lstBoxXMLViewer.Size = new System.Drawing.Size(176, 548);
			this.lstBoxXMLViewer.TabIndex = 0;
			this.lstBoxXMLViewer.SelectedIndexChanged += new System.EventHandler(this.lstBoxXMLViewer_SelectedIndexChanged);
			// 
			// Debugger
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(787, 573);
			this.ControlBox = false;
			this.Controls.Add(this.tabMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Debugger";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Tron Engine - Debugger";
			this.tabMain.ResumeLayout(false);
			this.tabPageMessages.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridMessages)).EndInit();
			this.tabPageTasks.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridTasks)).EndInit();
			this.tabPageXMLViewer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public Debugger() {
			InitializeComponent();

			// Initialize dataset and tables -> for the grids
			Debugger.data = new DataSet("Data");
			// The grids are not bound here, and each grid is first bound by the first Message or
			// StartTask call.
			Debugger.messageTable = new DataTable("Messages");
			Debugger.colMessageID = new DataColumn("ID", System.Type.GetType("System.Int32"));
			Debugger.colMessage = new DataColumn("Message");
			Debugger.messageIDCounter = 0;
			Debugger.messageTable.Columns.Add(Debugger.colMessageID);
			Debugger.messageTable.Columns.Add(Debugger.colMessage);
			Debugger.data.Tables.Add(Debugger.messageTable);
			Debugger.tasksTable = new DataTable("Tasks");
			Debugger.colTaskID = new DataColumn("ID", System.Type.GetType("System.Int32"));
			Debugger.colTaskDescription = new DataColumn("Description");
			Debugger.colTaskStatus = new DataColumn("Status");
			Debugger.taskIDCounter = 0;
			Debugger.tasksTable.Columns.Add(Debugger.colTaskID);
			Debugger.tasksTable.Columns.Add(Debugger.colTaskDescription);
			Debugger.tasksTable.Columns.Add(Debugger.colTaskStatus);
			Debugger.data.Tables.Add(Debugger.tasksTable);
		}

		/// <summary>
		/// Sets the caption and shows the window non-modally.
		/// </summary>
		public void Start(string applicationName) {
			this.Text = "Debugger: " + applicationName;
			this.Show();
		}

		public void Message(string message) {
			DataRow newRow = Debugger.messageTable.NewRow();
			Debugger.messageIDCounter++;
			newRow["ID"] = Debugger.messageIDCounter;
			newRow["Message"] = message;

			Debugger.messageTable.Rows.Add(newRow);
			this.gridMessages.SetDataBinding(Debugger.data, "Messages");
		}

		/// <summary>
		/// Returns the new ID, which the caller passes to EndTask later.
		/// </summary>
		public int StartTask(string description) {
			DataRow newRow = Debugger.tasksTable.NewRow();
			Debugger.taskIDCounter++;
			newRow["ID"] = Debugger.taskIDCounter;
			newRow["Description"] = description;
			newRow["Status"] = "working";

			Debugger.tasksTable.Rows.Add(newRow);
			this.gridTasks.SetDataBinding(Debugger.data, "Tasks");
			return Debugger.taskIDCounter;
		}

		/// <summary>
		/// Compares the first column (ID) of every row, and an ID that doesn't exist changes
		/// nothing.
		/// </summary>
		public void EndTask(int id) {
			foreach(DataRow row in Debugger.tasksTable.Rows) {
				if(Convert.ToInt32(row.ItemArray[0]) == id)
					row["Status"] = "Finished";
			}
		}

		public void AddXML(string message, string xml) {
			// Adding "Level" twice stores "Level" then "Level1", and a later duplicate gets the
			// next counter value, such as "Level2". If the suffixed label also exists,
			// Hashtable.Add throws ArgumentException.
			if(this.xmlTable.ContainsKey(message)) {
				xmlCounter++;
				message += xmlCounter.ToString();
			}
			this.xmlTable.Add(message, xml);
			this.lstBoxXMLViewer.Items.Add(message);
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void lstBoxXMLViewer_SelectedIndexChanged(object sender, System.EventArgs e) {
			foreach(DictionaryEntry de in this.xmlTable) {
				// Here == compares object references, and it matches because AddXML puts the same
				// string object into both the list and the table.
				if(this.lstBoxXMLViewer.Items[this.lstBoxXMLViewer.SelectedIndex] == de.Key)
					this.txtXMLViewer.Text = de.Value.ToString();
			}
		}
	}
}
