/*
 * Shows a fixed-size dialog where the user enters a SQL Server data source, a database, and either
 * Windows authentication or a user name and password. The constructor localizes the labels. When
 * it is given an existing connection string, it splits that string into the fields. The
 * ConnectionString property rebuilds a string from whatever the fields hold when it is read. The
 * test button passes that string to SQLConnectionAdapter.TestConnection and reports the result in
 * a message box. OK closes the dialog with DialogResult.OK so the caller can read
 * ConnectionString.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace IXVATO
{
    public class SQLConnectionForm : Form
    {
        private TextBox txtDataSource;
        private Label lblDataSource;
        private Label lblDataBase;
        private TextBox txtDataBase;
        private Button btnTestConnection;
        private CheckBox chkIntegratedSecurity;
        private TextBox txtUserID;
        private Label lblUserID;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnOK;

        /// <summary>
        /// Computed again on every read, so it reflects the current text and checkbox state rather
        /// than the string passed to the constructor.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return SQLConnectionAdapter.CreateConnectionString(txtDataSource.Text, txtDataBase.Text, chkIntegratedSecurity.Checked, txtUserID.Text, txtPassword.Text);
            }
        }

        private System.ComponentModel.IContainer components = null;

        public SQLConnectionForm(string sqlConnectionString = "")
        {
            InitializeComponent();
            this.Text = Language.GetString(LStrings.SQLConnection);

            lblDataSource.Text = Language.GetString(LStrings.DataSource);
            chkIntegratedSecurity.Text = Language.GetString(LStrings.WindowsAuthentication);
            lblUserID.Text = Language.GetString(LStrings.UserName);
            lblPassword.Text = Language.GetString(LStrings.Password);
            btnTestConnection.Text = Language.GetString(LStrings.TestConnection);

            // Parsing happens after InitializeComponent has wired CheckedChanged, so setting
            // Checked to true below also disables the user and password boxes. A string without
            // integrated security leaves Checked false, raises no event and keeps both boxes
            // enabled. A malformed string makes the builder throw out of the constructor.
            if (sqlConnectionString != "")
            {
                SqlConnectionStringBuilder sqlConnectionStb = new SqlConnectionStringBuilder(sqlConnectionString);

                txtDataSource.Text = sqlConnectionStb.DataSource;
                txtDataBase.Text = sqlConnectionStb.InitialCatalog;
                chkIntegratedSecurity.Checked = sqlConnectionStb.IntegratedSecurity;
                txtUserID.Text = sqlConnectionStb.UserID;
                txtPassword.Text = sqlConnectionStb.Password;
            }
        }

        private void chkIntegratedSecurity_CheckedChanged(object sender, EventArgs e)
        {
            txtUserID.Enabled = !chkIntegratedSecurity.Checked;
            txtPassword.Enabled = !chkIntegratedSecurity.Checked;
        }

        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            string errorMessage = string.Empty;
            if (SQLConnectionAdapter.TestConnection(ConnectionString, out errorMessage))
            {
                MessageBox.Show(Language.GetString(LStrings.TestConnectionSucceededMessage), Language.GetString(LStrings.TestConnection), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(errorMessage, Language.GetString(LStrings.TestConnection), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLConnectionForm));
            this.txtDataSource = new System.Windows.Forms.TextBox();
            this.lblDataSource = new System.Windows.Forms.Label();
            this.lblDataBase = new System.Windows.Forms.Label();
            this.txtDataBase = new System.Windows.Forms.TextBox();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.chkIntegratedSecurity = new System.Windows.Forms.CheckBox();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.lblUserID = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtDataSource
            // 
            this.txtDataSource.Location = new System.Drawing.Point(149, 16);
            this.txtDataSource.Name = "txtDataSource";
            this.txtDataSource.Size = new System.Drawing.Size(212, 28);
            this.txtDataSource.TabIndex = 0;
            // 
            // lblDataSource
            // 
            this.lblDataSource.Location = new System.Drawing.Point(15, 17);
            this.lblDataSource.Name = "lblDataSource";
            this.lblDataSource.Size = new System.Drawing.Size(130, 24);
            this.lblDataSource.TabIndex = 1;
            this.lblDataSource.Text = "Data source";
            this.lblDataSource.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDataBase
            // 
            this.lblDataBase.Location = new System.Drawing.Point(15, 52);
            this.lblDataBase.Name = "lblDataBase";
            this.lblDataBase.Size = new System.Drawing.Size(130, 24);
            this.lblDataBase.TabIndex = 3;
            this.lblDataBase.Text = "Database";
            this.lblDataBase.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtDataBase
            // 
            this.txtDataBase.Location = new System.Drawing.Point(149, 50);
            this.txtDataBase.Name = "txtDataBase";
            this.txtDataBase.Size = new System.Drawing.Size(212, 28);
            this.txtDataBase.TabIndex = 4;
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Location = new System.Drawing.Point(12, 224);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(224, 42);
            this.btnTestConnection.TabIndex = 5;
            this.btnTestConnection.Text = "Test Connection";
            this.btnTestConnection.UseVisualStyleBackColor = true;
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // chkIntegratedSecurity
            // 
            this.chkIntegratedSecurity.AutoSize = true;
            this.chkIntegratedSecurity.Location = new System.Drawing.Point(149, 97);
            this.chkIntegratedSecurity.Name = "chkIntegratedSecurity";
            this.chkIntegratedSecurity.Size = new System.Drawing.Size(234, 28);
            this.chkIntegratedSecurity.TabIndex = 6;
            this.chkIntegratedSecurity.Text = "Windows Authentication";
            this.chkIntegratedSecurity.UseVisualStyleBackColor = true;
            this.chkIntegratedSecurity.CheckedChanged += new System.EventHandler(this.chkIntegratedSecurity_CheckedChanged);
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new System.Drawing.Point(149, 140);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(212, 28);
            this.txtUserID.TabIndex = 7;
            // 
            // lblUserID
            // 
            this.lblUserID.Location = new System.Drawing.Point(11, 143);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(133, 24);
            this.lblUserID.TabIndex = 8;
            this.lblUserID.Text = "User name";
            this.lblUserID.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(38, 177);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(106, 24);
            this.lblPassword.TabIndex = 10;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(149, 174);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(212, 28);
            this.txtPassword.TabIndex = 9;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(242, 224);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(119, 42);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SQLConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(417, 278);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.chkIntegratedSecurity);
            this.Controls.Add(this.btnTestConnection);
            this.Controls.Add(this.txtDataBase);
            this.Controls.Add(this.lblDataBase);
            this.Controls.Add(this.lblDataSource);
            this.Controls.Add(this.txtDataSource);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SQLConnectionForm";
            this.Text = "SQL connection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
