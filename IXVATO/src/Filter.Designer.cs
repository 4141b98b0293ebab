namespace IXVATO
{
    partial class Filter
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Filter));
            this.dgvFilter = new System.Windows.Forms.DataGridView();
            this.cboConditionalOperator = new System.Windows.Forms.ComboBox();
            this.cboTableColumns = new System.Windows.Forms.ComboBox();
            this.cboRationalOperator = new System.Windows.Forms.ComboBox();
            this.btnADD = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cboFilterValue = new System.Windows.Forms.ComboBox();
            this.txtFilterValue = new System.Windows.Forms.TextBox();
            this.chkFilterValue = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFilter)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvFilter
            // 
            this.dgvFilter.AllowUserToAddRows = false;
            this.dgvFilter.AllowUserToDeleteRows = false;
            this.dgvFilter.AllowUserToResizeColumns = false;
            this.dgvFilter.AllowUserToResizeRows = false;
            this.dgvFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvFilter.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvFilter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvFilter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFilter.ColumnHeadersVisible = false;
            this.dgvFilter.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvFilter.Location = new System.Drawing.Point(20, 12);
            this.dgvFilter.Name = "dgvFilter";
            this.dgvFilter.RowHeadersVisible = false;
            this.dgvFilter.RowTemplate.Height = 24;
            this.dgvFilter.Size = new System.Drawing.Size(854, 171);
            this.dgvFilter.TabIndex = 0;
            // 
            // cboConditionalOperator
            // 
            this.cboConditionalOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboConditionalOperator.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboConditionalOperator.FormattingEnabled = true;
            this.cboConditionalOperator.Location = new System.Drawing.Point(16, 193);
            this.cboConditionalOperator.Name = "cboConditionalOperator";
            this.cboConditionalOperator.Size = new System.Drawing.Size(59, 28);
            this.cboConditionalOperator.TabIndex = 1;
            // 
            // cboTableColumns
            // 
            this.cboTableColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTableColumns.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboTableColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTableColumns.FormattingEnabled = true;
            this.cboTableColumns.Location = new System.Drawing.Point(78, 193);
            this.cboTableColumns.Name = "cboTableColumns";
            this.cboTableColumns.Size = new System.Drawing.Size(185, 28);
            this.cboTableColumns.TabIndex = 2;
            // 
            // cboRationalOperator
            // 
            this.cboRationalOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRationalOperator.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRationalOperator.FormattingEnabled = true;
            this.cboRationalOperator.Location = new System.Drawing.Point(267, 193);
            this.cboRationalOperator.Name = "cboRationalOperator";
            this.cboRationalOperator.Size = new System.Drawing.Size(78, 28);
            this.cboRationalOperator.TabIndex = 3;
            // 
            // btnADD
            // 
            this.btnADD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnADD.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnADD.Location = new System.Drawing.Point(676, 190);
            this.btnADD.Name = "btnADD";
            this.btnADD.Size = new System.Drawing.Size(122, 32);
            this.btnADD.TabIndex = 5;
            this.btnADD.Text = "Hinzufügen";
            this.btnADD.UseVisualStyleBackColor = true;
            this.btnADD.Click += new System.EventHandler(this.btnADD_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(804, 190);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 32);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cboFilterValue
            // 
            this.cboFilterValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboFilterValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboFilterValue.FormattingEnabled = true;
            this.cboFilterValue.Location = new System.Drawing.Point(351, 193);
            this.cboFilterValue.Name = "cboFilterValue";
            this.cboFilterValue.Size = new System.Drawing.Size(319, 28);
            this.cboFilterValue.TabIndex = 7;
            this.cboFilterValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FilterValue_KeyDown);
            // 
            // txtFilterValue
            // 
            this.txtFilterValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilterValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFilterValue.Location = new System.Drawing.Point(351, 193);
            this.txtFilterValue.Name = "txtFilterValue";
            this.txtFilterValue.Size = new System.Drawing.Size(319, 27);
            this.txtFilterValue.TabIndex = 8;
            this.txtFilterValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FilterValue_KeyDown);
            // 
            // chkFilterValue
            // 
            this.chkFilterValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkFilterValue.AutoSize = true;
            this.chkFilterValue.Location = new System.Drawing.Point(449, 193);
            this.chkFilterValue.Name = "chkFilterValue";
            this.chkFilterValue.Size = new System.Drawing.Size(99, 28);
            this.chkFilterValue.TabIndex = 9;
            this.chkFilterValue.Text = "chkText";
            this.chkFilterValue.UseVisualStyleBackColor = true;
            this.chkFilterValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FilterValue_KeyDown);
            // 
            // Filter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(881, 229);
            this.Controls.Add(this.chkFilterValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnADD);
            this.Controls.Add(this.cboRationalOperator);
            this.Controls.Add(this.cboTableColumns);
            this.Controls.Add(this.cboConditionalOperator);
            this.Controls.Add(this.dgvFilter);
            this.Controls.Add(this.txtFilterValue);
            this.Controls.Add(this.cboFilterValue);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Filter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Filter";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Filter_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFilter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView dgvFilter;
        private System.Windows.Forms.ComboBox cboConditionalOperator;
        private System.Windows.Forms.ComboBox cboTableColumns;
        private System.Windows.Forms.ComboBox cboRationalOperator;
        private System.Windows.Forms.Button btnADD;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ComboBox cboFilterValue;
        private System.Windows.Forms.TextBox txtFilterValue;
        private System.Windows.Forms.CheckBox chkFilterValue;
    }
}
