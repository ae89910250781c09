/*
 * Dialog that edits the whole display's width, height, background colour and background image held
 * in a Config. Init copies those values into the controls and UpdateConfig copies them back. OK
 * and Cancel only close the dialog with a DialogResult, so the Config changes only when
 * UpdateConfig is called.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimulaDisplay
{
    /// <summary>
    /// Edits the size and background of the whole display. The colour is chosen by name, as in
    /// WidgetSetupForm.
    /// </summary>
    public class ScreenSetupForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown nudWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.NumericUpDown nudHeight;
        private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.ComboBox cbBackColor;
        private System.Windows.Forms.Label lblBackImage;
        private System.Windows.Forms.TextBox txtBackImage;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public ScreenSetupForm()
        {
            InitializeComponent();
            cbBackColor.Items.AddRange(Enum.GetNames(typeof(KnownColor)));
        }

        public void Init(Config cfg)
        {
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside 0 to 10000, the
            // range these controls allow.
            nudWidth.Value = cfg.Whole_width;
            nudHeight.Value = cfg.Whole_height;
            // For a colour without a known name, Color.Name is its ARGB value in hex.
            cbBackColor.Text = cfg.back_color.Name;
            txtBackImage.Text = cfg.back_image;
        }

        public void UpdateConfig(Config cfg)
        {
            cfg.Whole_width = (int)nudWidth.Value;
            cfg.Whole_height = (int)nudHeight.Value;
            // The combo accepts typed text as well as the listed names; whatever is typed goes to
            // StringToColor.
            cfg.back_color = Config.StringToColor(cbBackColor.Text);
            cfg.back_image = txtBackImage.Text;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Cancelling the file dialog leaves the text unchanged.
            WidgetSetupForm.BrowseImage(txtBackImage);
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
            this.lblWidth = new System.Windows.Forms.Label();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.lblHeight = new System.Windows.Forms.Label();
            this.nudHeight = new System.Windows.Forms.NumericUpDown();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.cbBackColor = new System.Windows.Forms.ComboBox();
            this.lblBackImage = new System.Windows.Forms.Label();
            this.txtBackImage = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(12, 18);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Text = "宽度";
            // 
            // nudWidth
            // 
            this.nudWidth.Location = new System.Drawing.Point(110, 15);
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new System.Drawing.Size(240, 25);
            this.nudWidth.TabIndex = 0;
            this.nudWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point(12, 52);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Text = "高度";
            // 
            // nudHeight
            // 
            this.nudHeight.Location = new System.Drawing.Point(110, 49);
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Size = new System.Drawing.Size(240, 25);
            this.nudHeight.TabIndex = 1;
            this.nudHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // lblBackColor
            // 
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Location = new System.Drawing.Point(12, 86);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Text = "背景颜色";
            // 
            // cbBackColor
            // 
            this.cbBackColor.Location = new System.Drawing.Point(110, 83);
            this.cbBackColor.Name = "cbBackColor";
            this.cbBackColor.Size = new System.Drawing.Size(240, 25);
            this.cbBackColor.TabIndex = 2;
            // 
            // lblBackImage
            // 
            this.lblBackImage.AutoSize = true;
            this.lblBackImage.Location = new System.Drawing.Point(12, 120);
            this.lblBackImage.Name = "lblBackImage";
            this.lblBackImage.Text = "背景图片";
            // 
            // txtBackImage
            // 
            this.txtBackImage.Location = new System.Drawing.Point(110, 117);
            this.txtBackImage.Name = "txtBackImage";
            this.txtBackImage.Size = new System.Drawing.Size(164, 25);
            this.txtBackImage.TabIndex = 3;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(280, 115);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(70, 28);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(154, 157);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(260, 157);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            // 
            // ScreenSetupForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 199);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.nudWidth);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.nudHeight);
            this.Controls.Add(this.lblBackColor);
            this.Controls.Add(this.cbBackColor);
            this.Controls.Add(this.lblBackImage);
            this.Controls.Add(this.txtBackImage);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScreenSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "屏幕属性";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
