/*
 * Copies the two screensaver settings of a Config into the dialog in Init and back in
 * UpdateConfig. OK and Cancel only set DialogResult, so the Config changes only when UpdateConfig
 * is called. The folder can be typed or picked with a folder browser.
 */
using System;
using System.Windows.Forms;

namespace SimulaDisplay
{
    /// <summary>
    /// Edits the screensaver: the folder of its pictures and whether it covers the whole display
    /// or only the quote area.
    /// </summary>
    public class ScrsaverSetupForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblAdSourcePath;
        private System.Windows.Forms.TextBox txtAdSourcePath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox chkFullscreen;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public ScrsaverSetupForm()
        {
            InitializeComponent();
        }

        public void Init(Config cfg)
        {
            txtAdSourcePath.Text = cfg.AdSourcePath;
            chkFullscreen.Checked = cfg.SrcsaverFullscreen;
        }

        public void UpdateConfig(Config cfg)
        {
            // The path is stored as typed; nothing here checks that the folder exists.
            cfg.AdSourcePath = txtAdSourcePath.Text;
            cfg.SrcsaverFullscreen = chkFullscreen.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The browser opens at the stored folder made absolute, since the box may hold a
            // relative path.
            dlg.SelectedPath = Config.GetAbsolutePath(txtAdSourcePath.Text);
            if (dlg.ShowDialog() == DialogResult.OK)
                txtAdSourcePath.Text = Config.GetRelativePath(dlg.SelectedPath);
            dlg.Dispose();
        }

        #region Windows Form Designer generated code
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
            this.lblAdSourcePath = new System.Windows.Forms.Label();
            this.txtAdSourcePath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkFullscreen = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAdSourcePath
            // 
            this.lblAdSourcePath.AutoSize = true;
            this.lblAdSourcePath.Location = new System.Drawing.Point(12, 18);
            this.lblAdSourcePath.Name = "lblAdSourcePath";
            this.lblAdSourcePath.Text = "图片目录";
            // 
            // txtAdSourcePath
            // 
            this.txtAdSourcePath.Location = new System.Drawing.Point(110, 15);
            this.txtAdSourcePath.Name = "txtAdSourcePath";
            this.txtAdSourcePath.Size = new System.Drawing.Size(244, 25);
            this.txtAdSourcePath.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(360, 13);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(70, 28);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkFullscreen
            // 
            this.chkFullscreen.AutoSize = true;
            this.chkFullscreen.Location = new System.Drawing.Point(110, 49);
            this.chkFullscreen.Name = "chkFullscreen";
            this.chkFullscreen.TabIndex = 2;
            this.chkFullscreen.Text = "全屏显示";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(234, 89);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(340, 89);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // ScrsaverSetupForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 131);
            this.Controls.Add(this.lblAdSourcePath);
            this.Controls.Add(this.txtAdSourcePath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.chkFullscreen);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScrsaverSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "屏保设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
