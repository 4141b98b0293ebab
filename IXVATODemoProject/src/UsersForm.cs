using System.Windows.Forms;
using IXVATO;

namespace IXVATODemoProject
{
    /// <summary>
    /// Shows the Users table in a grid that fills the window.
    /// </summary>
    public class UsersForm : Form
    {
        private DataGridView dgvUsers;
        /// <summary>
        /// The field initializer builds the table, and so its connection, before the constructor
        /// body runs.
        /// </summary>
        private Users tblUsers = new Users();
        /// <summary>
        /// InitializeComponent creates no components, so this stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public UsersForm()
        {
            InitializeComponent();
            // Binding must follow InitializeComponent, because dgvUsers is null until then.
            tblUsers.BindTableToDataGridView(dgvUsers);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvUsers = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUsers)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvUsers
            // 
            this.dgvUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvUsers.Location = new System.Drawing.Point(0, 0);
            this.dgvUsers.Name = "dgvUsers";
            this.dgvUsers.RowTemplate.Height = 24;
            this.dgvUsers.Size = new System.Drawing.Size(428, 328);
            this.dgvUsers.TabIndex = 0;
            // 
            // UsersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 328);
            this.Controls.Add(this.dgvUsers);
            this.Name = "UsersForm";
            this.Text = "UsersForm";
            ((System.ComponentModel.ISupportInitialize)(this.dgvUsers)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
