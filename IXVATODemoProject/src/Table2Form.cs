/*
 * Shows a Table2 in a grid that fills the window.
 */
using System.Windows.Forms;
using IXVATO;

namespace IXVATODemoProject
{
    public class Table2Form : Form
    {
        private DataGridView dgvTabl2;
        /// <summary>
        /// The table is created when the field is initialized, before the constructor body runs.
        /// </summary>
        private Table2 tblTable2 = new Table2();
        private System.ComponentModel.IContainer components = null;

        public Table2Form()
        {
            InitializeComponent();
            // Binding must come after InitializeComponent, because dgvTabl2 is created there.
            tblTable2.BindTableToDataGridView(dgvTabl2);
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
            this.dgvTabl2 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTabl2)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvTabl2
            // 
            this.dgvTabl2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTabl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTabl2.Location = new System.Drawing.Point(0, 0);
            this.dgvTabl2.Name = "dgvTabl2";
            this.dgvTabl2.RowTemplate.Height = 24;
            this.dgvTabl2.Size = new System.Drawing.Size(428, 328);
            this.dgvTabl2.TabIndex = 0;
            // 
            // Table2Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 328);
            this.Controls.Add(this.dgvTabl2);
            this.Name = "Table2Form";
            this.Text = "Table2Form";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTabl2)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
