namespace IXVATO
{
    partial class UpdateForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateForm));
            this.lblCurrentVersion = new System.Windows.Forms.Label();
            this.lblAvailableVersion = new System.Windows.Forms.Label();
            this.cboUpateInterval = new System.Windows.Forms.ComboBox();
            this.lblRemindAgain = new System.Windows.Forms.Label();
            this.btnReminde = new System.Windows.Forms.Button();
            this.btnStartUpdate = new System.Windows.Forms.Button();
            this.lblRequiredVersion = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.AutoSize = true;
            this.lblCurrentVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentVersion.Location = new System.Drawing.Point(217, 23);
            this.lblCurrentVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new System.Drawing.Size(65, 24);
            this.lblCurrentVersion.TabIndex = 0;
            this.lblCurrentVersion.Text = "1.0.0.0";
            // 
            // lblAvailableVersion
            // 
            this.lblAvailableVersion.AutoSize = true;
            this.lblAvailableVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAvailableVersion.Location = new System.Drawing.Point(217, 60);
            this.lblAvailableVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAvailableVersion.Name = "lblAvailableVersion";
            this.lblAvailableVersion.Size = new System.Drawing.Size(54, 24);
            this.lblAvailableVersion.TabIndex = 1;
            this.lblAvailableVersion.Text = "none";
            // 
            // cboUpateInterval
            // 
            this.cboUpateInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboUpateInterval.FormattingEnabled = true;
            this.cboUpateInterval.Location = new System.Drawing.Point(221, 131);
            this.cboUpateInterval.Name = "cboUpateInterval";
            this.cboUpateInterval.Size = new System.Drawing.Size(121, 30);
            this.cboUpateInterval.TabIndex = 2;
            // 
            // lblRemindAgain
            // 
            this.lblRemindAgain.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRemindAgain.Location = new System.Drawing.Point(17, 134);
            this.lblRemindAgain.Name = "lblRemindAgain";
            this.lblRemindAgain.Size = new System.Drawing.Size(192, 24);
            this.lblRemindAgain.TabIndex = 3;
            this.lblRemindAgain.Text = "Remind again in:";
            this.lblRemindAgain.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnReminde
            // 
            this.btnReminde.Enabled = false;
            this.btnReminde.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReminde.Location = new System.Drawing.Point(363, 120);
            this.btnReminde.Name = "btnReminde";
            this.btnReminde.Size = new System.Drawing.Size(203, 52);
            this.btnReminde.TabIndex = 4;
            this.btnReminde.Text = "Remind";
            this.btnReminde.UseVisualStyleBackColor = true;
            this.btnReminde.Click += new System.EventHandler(this.btnReminde_Click);
            // 
            // btnStartUpdate
            // 
            this.btnStartUpdate.Enabled = false;
            this.btnStartUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStartUpdate.Location = new System.Drawing.Point(363, 12);
            this.btnStartUpdate.Name = "btnStartUpdate";
            this.btnStartUpdate.Size = new System.Drawing.Size(203, 96);
            this.btnStartUpdate.TabIndex = 5;
            this.btnStartUpdate.Text = "Start update";
            this.btnStartUpdate.UseVisualStyleBackColor = true;
            this.btnStartUpdate.Click += new System.EventHandler(this.btnStartUpdate_Click);
            // 
            // lblRequiredVersion
            // 
            this.lblRequiredVersion.AutoSize = true;
            this.lblRequiredVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRequiredVersion.ForeColor = System.Drawing.Color.Red;
            this.lblRequiredVersion.Location = new System.Drawing.Point(217, 97);
            this.lblRequiredVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRequiredVersion.Name = "lblRequiredVersion";
            this.lblRequiredVersion.Size = new System.Drawing.Size(65, 24);
            this.lblRequiredVersion.TabIndex = 6;
            this.lblRequiredVersion.Text = "1.0.0.0";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(13, 97);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(196, 24);
            this.label1.TabIndex = 7;
            this.label1.Text = "Required version:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(17, 60);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(192, 24);
            this.label2.TabIndex = 8;
            this.label2.Text = "Available version:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(13, 23);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(196, 24);
            this.label3.TabIndex = 9;
            this.label3.Text = "Current version:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(578, 186);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblRequiredVersion);
            this.Controls.Add(this.btnStartUpdate);
            this.Controls.Add(this.btnReminde);
            this.Controls.Add(this.lblRemindAgain);
            this.Controls.Add(this.cboUpateInterval);
            this.Controls.Add(this.lblAvailableVersion);
            this.Controls.Add(this.lblCurrentVersion);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UpdateForm_FormClosed);
            this.Load += new System.EventHandler(this.UpdateForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCurrentVersion;
        private System.Windows.Forms.Label lblAvailableVersion;
        private System.Windows.Forms.ComboBox cboUpateInterval;
        private System.Windows.Forms.Label lblRemindAgain;
        private System.Windows.Forms.Button btnReminde;
        private System.Windows.Forms.Button btnStartUpdate;
        private System.Windows.Forms.Label lblRequiredVersion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
    }
}
