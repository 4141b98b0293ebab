/*
 * Lets the user edit, in a grid, the settings rows of one table for one form and the current user.
 * When the window closes, it reloads those settings into that table and rebinds the table's grid.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace IXVATO
{
    public class TableSettingsForm : Form
    {
        string _ParentName;
        Table owningTable;
        private DataGridView dgvTableSettings;
        /// <summary>
        /// Created along with the form, so its connection comes from the application setting, as in
        /// the TableSettings constructor.
        /// </summary>
        TableSettings tblTableSettings = new TableSettings();
        private System.ComponentModel.IContainer components = null;

        public TableSettingsForm(string parentName, Table inputTable)
        {
            InitializeComponent();
            this.Text = Language.GetString(LStrings.TableSettings);

            _ParentName = parentName;
            owningTable = inputTable;

            ColumnSettings.CheckExistanceInSettingsTable(inputTable);

            // The three filters select rows by this form's name, the owning table's name and the
            // current user's ID.
            tblTableSettings.SetParameter("FormName", _ParentName);
            tblTableSettings.SetParameter("TableName", owningTable.TableName);
            tblTableSettings.SetParameter("UserID", User.ID);

            tblTableSettings.BindTableToDataGridView(dgvTableSettings);
        }

        private void TableSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Errors are logged instead of thrown, so a failed reload does not stop the form from
            // closing.
            try
            {
                // Update owner table settings (needed here for GUI Refresh)
                owningTable.LoadSettingsFromSettingsTable();
                // Rebinding after the reload makes the owning grid show the edited settings.
                owningTable.BindTableToDataGridView(owningTable.DataGridView);
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ex, new System.Diagnostics.StackFrame(), true, this.GetType().Name, "", false);
            }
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
            this.dgvTableSettings = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTableSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvTableSettings
            // 
            this.dgvTableSettings.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvTableSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTableSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTableSettings.Location = new System.Drawing.Point(0, 0);
            this.dgvTableSettings.Margin = new System.Windows.Forms.Padding(4);
            this.dgvTableSettings.Name = "dgvTableSettings";
            this.dgvTableSettings.RowTemplate.Height = 24;
            this.dgvTableSettings.Size = new System.Drawing.Size(1146, 513);
            this.dgvTableSettings.TabIndex = 0;
            // 
            // TableSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1146, 513);
            this.Controls.Add(this.dgvTableSettings);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TableSettingsForm";
            this.Text = "Table settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TableSettingsForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTableSettings)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
