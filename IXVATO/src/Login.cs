/*
 * Asks for a user name and password and checks them with FindUser against the not deleted users; a
 * match sets User.ID and ends the dialog, and a miss uses up one of three tries. The constructor
 * replaces the designer's English captions with Language strings and prefills the name from the
 * LastUserID setting. Through AcceptButton and CancelButton, Enter and Escape act as the Login and
 * Cancel buttons.
 */
using System;
using System.Windows.Forms;

namespace IXVATO
{
    /// <summary>
    /// Login dialog. DialogResult.OK after a user was found and User.ID set; Cancel after the third
    /// failed try or the Cancel button.
    /// </summary>
    public class Login : Form
    {
        private Label lblUserName;
        private TextBox txtUserName;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnLogin;
        private Button btnCancel;

        /// <summary>
        /// Tries left before the dialog gives up.
        /// </summary>
        private int _TriesLeft = 3;

        private System.ComponentModel.IContainer components = null;

        public Login()
        {
            InitializeComponent();
            this.Text = Language.GetString(LStrings.Login);

            lblUserName.Text = Language.GetString(LStrings.UserName);
            lblPassword.Text = Language.GetString(LStrings.Password);
            btnLogin.Text = Language.GetString(LStrings.Login);
            btnCancel.Text = Language.GetString(LStrings.Cancel);

            // The last user that logged in on this PC is offered again; on first run the box
            // stays empty.
            Users users = new Users();
            // The setting defaults to 0, so on first run the name is looked up for ID 0.
            txtUserName.Text = users.UserName(Properties.Settings.Default.LastUserID);
        }

        /// <summary>
        /// Looks up the not deleted user with this name and password; 0 when there is none.
        /// </summary>
        private int FindUser(string userName, string password)
        {
            Users users = new Users();
            // Starts from an empty parameter list, so only the three values set below filter the
            // query.
            users.Parameters.Clear();
            users.SetParameter("Deleted", false);
            users.SetParameter("Name", userName);
            users.SetParameter("Password", password);

            int id = 0;
            // If the ID value is null, empty or not a number, TryParse fails and sets id to 0,
            // which the caller reads as no match.
            int.TryParse(users.Columns["ID"].Value, out id);
            return id;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            int id = FindUser(txtUserName.Text, txtPassword.Text);
            if (id != 0)
            {
                // Setting the ID loads the user and stores it as current and last user.
                User.ID = id;
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            // With _TriesLeft starting at 3, the first two failures leave 2 and 1 and warn each
            // time, and the third leaves 0 and ends the dialog.
            _TriesLeft--;
            if (_TriesLeft > 0)
            {
                MessageBox.Show(string.Format(Language.GetString(LStrings.LoginTryFailedMessage), _TriesLeft), Language.GetString(LStrings.LoginTryFailedHeader), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The user name is kept and only the password is cleared for the next try.
                txtPassword.Clear();
                txtPassword.Focus();
            }
            else
            {
                MessageBox.Show(Language.GetString(LStrings.LoginFailed), Language.GetString(LStrings.LoginTryFailedHeader), MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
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
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(11, 19);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(133, 24);
            this.lblUserName.TabIndex = 0;
            this.lblUserName.Text = "User name";
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(149, 16);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(212, 28);
            this.txtUserName.TabIndex = 1;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(38, 53);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(106, 24);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(149, 50);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(212, 28);
            this.txtPassword.TabIndex = 3;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(117, 96);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(119, 42);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(242, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(119, 42);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Login
            // 
            this.AcceptButton = this.btnLogin;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(377, 150);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblUserName);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
