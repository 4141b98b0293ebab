namespace IXVATO
{
    partial class UpdateSettings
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSettings));
            this.chkUseAutomaticUpdate = new System.Windows.Forms.CheckBox();
            this.cboCheckInterval = new System.Windows.Forms.ComboBox();
            this.lblCheckInterval = new System.Windows.Forms.Label();
            this.chkUpdateOnStartup = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkUseAutomaticUpdate
            // 
            this.chkUseAutomaticUpdate.AutoSize = true;
            this.chkUseAutomaticUpdate.Location = new System.Drawing.Point(48, 63);
            this.chkUseAutomaticUpdate.Margin = new System.Windows.Forms.Padding(4);
            this.chkUseAutomaticUpdate.Name = "chkUseAutomaticUpdate";
            this.chkUseAutomaticUpdate.Size = new System.Drawing.Size(198, 28);
            this.chkUseAutomaticUpdate.TabIndex = 1;
            this.chkUseAutomaticUpdate.Text = "Check automatically";
            this.chkUseAutomaticUpdate.UseVisualStyleBackColor = true;
            // 
            // cboCheckInterval
            // 
            this.cboCheckInterval.FormattingEnabled = true;
            this.cboCheckInterval.Location = new System.Drawing.Point(131, 128);
            this.cboCheckInterval.Margin = new System.Windows.Forms.Padding(4);
            this.cboCheckInterval.Name = "cboCheckInterval";
            this.cboCheckInterval.Size = new System.Drawing.Size(102, 30);
            this.cboCheckInterval.TabIndex = 2;
            // 
            // lblCheckInterval
            // 
            this.lblCheckInterval.AutoSize = true;
            this.lblCheckInterval.Location = new System.Drawing.Point(50, 131);
            this.lblCheckInterval.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCheckInterval.Name = "lblCheckInterval";
            this.lblCheckInterval.Size = new System.Drawing.Size(74, 24);
            this.lblCheckInterval.TabIndex = 3;
            this.lblCheckInterval.Text = "Interval:";
            // 
            // chkUpdateOnStartup
            // 
            this.chkUpdateOnStartup.AutoSize = true;
            this.chkUpdateOnStartup.Location = new System.Drawing.Point(48, 14);
            this.chkUpdateOnStartup.Margin = new System.Windows.Forms.Padding(4);
            this.chkUpdateOnStartup.Name = "chkUpdateOnStartup";
            this.chkUpdateOnStartup.Size = new System.Drawing.Size(173, 28);
            this.chkUpdateOnStartup.TabIndex = 4;
            this.chkUpdateOnStartup.Text = "Check on startup";
            this.chkUpdateOnStartup.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(47, 178);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(186, 55);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // UpdateSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(279, 246);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.chkUpdateOnStartup);
            this.Controls.Add(this.lblCheckInterval);
            this.Controls.Add(this.cboCheckInterval);
            this.Controls.Add(this.chkUseAutomaticUpdate);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkUseAutomaticUpdate;
        private System.Windows.Forms.ComboBox cboCheckInterval;
        private System.Windows.Forms.Label lblCheckInterval;
        private System.Windows.Forms.CheckBox chkUpdateOnStartup;
        private System.Windows.Forms.Button btnSave;
    }
}
