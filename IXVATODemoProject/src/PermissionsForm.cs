/*
 * Shows the permission groups table in a grid docked to fill the window, binding a
 * PermissionGroups object to it in the constructor.
 */
using System.Windows.Forms;
using IXVATO;

namespace IXVATODemoProject
{
    public class PermissionsForm : Form
    {
        private DataGridView dgvPermissions;
        /// <summary>
        /// Field initializers run before the constructor body, so this object exists when the
        /// constructor binds it.
        /// </summary>
        private PermissionGroups tblPermissionGroups = new PermissionGroups();
        private System.ComponentModel.IContainer components = null;

        public PermissionsForm()
        {
            InitializeComponent();
            // Binding must follow InitializeComponent, because dgvPermissions is null until then.
            tblPermissionGroups.BindTableToDataGridView(dgvPermissions);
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
            this.dgvPermissions = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPermissions)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPermissions
            // 
            this.dgvPermissions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPermissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPermissions.Location = new System.Drawing.Point(0, 0);
            this.dgvPermissions.Name = "dgvPermissions";
            this.dgvPermissions.RowTemplate.Height = 24;
            this.dgvPermissions.Size = new System.Drawing.Size(428, 328);
            this.dgvPermissions.TabIndex = 0;
            // 
            // PermissionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 328);
            this.Controls.Add(this.dgvPermissions);
            this.Name = "PermissionsForm";
            this.Text = "PermissionsForm";
            ((System.ComponentModel.ISupportInitialize)(this.dgvPermissions)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
