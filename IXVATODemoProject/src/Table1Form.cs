/*
 * Shows Table1 in a grid docked to fill the window. Before binding the grid, the constructor
 * attaches controls to three columns: a combo box that Table2 makes from its PlayerName and ID
 * columns for PlayerID, a fixed colour list for CustomComboBox and a button for Button.
 */
using System.Windows.Forms;
using IXVATO;

namespace IXVATODemoProject
{
    public class Table1Form : Form
    {
        private DataGridView dgvTable1;
        private Table1 tblTable1 = new Table1();
        /// <summary>
        /// Table2 is used only to make the PlayerID combo box.
        /// </summary>
        private Table2 tblTable2 = new Table2();
        private System.ComponentModel.IContainer components = null;

        public Table1Form()
        {
            InitializeComponent();
            // The grid's combo box and button columns take their lists and texts from the bound
            // controls, so these are bound before the grid.
            tblTable1.Columns["PlayerID"].BindToControl(tblTable2.ComboBox("PlayerName", "ID"));
            ComboBox cboCustom = new ComboBox();
            // The first entry is an empty string, so the list also offers a blank choice.
            cboCustom.DataSource = new string[] { "", "Red", "Green", "Blue" };
            tblTable1.Columns["CustomComboBox"].BindToControl(cboCustom);
            Button btnButton = new Button();
            btnButton.Text = "Click";
            tblTable1.Columns["Button"].BindToControl(btnButton);
            // Binding must follow InitializeComponent, because dgvTable1 is null until then.
            tblTable1.BindTableToDataGridView(dgvTable1);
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
            this.dgvTable1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable1)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvTable1
            // 
            this.dgvTable1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTable1.Location = new System.Drawing.Point(0, 0);
            this.dgvTable1.Name = "dgvTable1";
            this.dgvTable1.RowTemplate.Height = 24;
            this.dgvTable1.Size = new System.Drawing.Size(428, 328);
            this.dgvTable1.TabIndex = 0;
            // 
            // Table1Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 328);
            this.Controls.Add(this.dgvTable1);
            this.Name = "Table1Form";
            this.Text = "Table1Form";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
