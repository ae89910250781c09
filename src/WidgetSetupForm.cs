/*
 * Dialog for one Widget found in a Label's Tag. The constructor fills the drop-downs with
 * installed font families, KnownColor names for both colours, and the names of TimerFormat and
 * ScrollSpeed. Init copies the widget's values in and titles the dialog with the widget's name.
 * UpdateWidgetValues writes every field back into the Widget held by the Label it is given. OK and
 * Cancel only set DialogResult, so nothing changes until that call. BrowseImage is shared with
 * ScreenSetupForm for picking background pictures.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SimulaDisplay.UControls;

namespace SimulaDisplay
{
    /// <summary>
    /// Edits one area of the layout: Init reads the Widget held in the Label's Tag, and
    /// UpdateWidgetValues writes the values back into it. Colours are chosen by name, because
    /// Config.Save writes Color.Name and Config.Load reads it back with Config.StringToColor.
    /// </summary>
    public class WidgetSetupForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblFontName;
        private System.Windows.Forms.ComboBox cbFontName;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.NumericUpDown nudFontSize;
        private System.Windows.Forms.CheckBox chkFontBold;
        private System.Windows.Forms.Label lblForeColor;
        private System.Windows.Forms.ComboBox cbForeColor;
        private System.Windows.Forms.Label lblBackColor;
        private System.Windows.Forms.ComboBox cbBackColor;
        private System.Windows.Forms.Label lblLineSpan;
        private System.Windows.Forms.NumericUpDown nudLineSpan;
        private System.Windows.Forms.Label lblDefaultText;
        private System.Windows.Forms.TextBox txtDefaultText;
        private System.Windows.Forms.Label lblBackImage;
        private System.Windows.Forms.TextBox txtBackImage;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblTimerStyle;
        private System.Windows.Forms.ComboBox cbTimerStyle;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.ComboBox cbSpeed;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public WidgetSetupForm()
        {
            InitializeComponent();
            // Only installed families are listed, but the box also takes typed text, so a stored
            // name that is not installed still shows.
            foreach (FontFamily ff in FontFamily.Families)
                cbFontName.Items.Add(ff.Name);
            cbForeColor.Items.AddRange(Enum.GetNames(typeof(KnownColor)));
            cbBackColor.Items.AddRange(Enum.GetNames(typeof(KnownColor)));
            cbTimerStyle.Items.AddRange(Enum.GetNames(typeof(TimerFormat)));
            cbSpeed.Items.AddRange(Enum.GetNames(typeof(ScrollSpeed)));
        }

        public void Init(Label target)
        {
            // A Tag that is not a Widget throws InvalidCastException here.
            Widget w = (Widget)target.Tag;
            this.Text = Widget.Widget_Names[(int)w.Type] + "属性";
            cbFontName.Text = w.FontName;
            // Values outside 0 to 10000 throw ArgumentOutOfRangeException.
            nudFontSize.Value = w.FontSize;
            chkFontBold.Checked = w.FontBold;
            cbForeColor.Text = w.ForeColor.Name;
            cbBackColor.Text = w.BackColor.Name;
            nudLineSpan.Value = w.LineSpan;
            txtDefaultText.Text = w.DefaultText;
            txtBackImage.Text = w.BackImage;
            // The items are enum names, so ToString of a named value selects the matching entry.
            cbTimerStyle.SelectedItem = w.TimerStyle.ToString();
            cbSpeed.SelectedItem = w.Speed.ToString();
        }

        public void UpdateWidgetValues(Label target)
        {
            // Changes the Tag's Widget in place; the Label itself is not touched here.
            Widget w = (Widget)target.Tag;
            w.FontName = cbFontName.Text;
            w.FontSize = (int)nudFontSize.Value;
            w.FontBold = chkFontBold.Checked;
            w.ForeColor = Config.StringToColor(cbForeColor.Text);
            w.BackColor = Config.StringToColor(cbBackColor.Text);
            w.LineSpan = (int)nudLineSpan.Value;
            w.DefaultText = txtDefaultText.Text;
            w.BackImage = txtBackImage.Text;
            // With nothing selected, Text is empty and Enum.Parse throws ArgumentException.
            w.TimerStyle = (TimerFormat)Enum.Parse(typeof(TimerFormat), cbTimerStyle.Text);
            w.Speed = (ScrollSpeed)Enum.Parse(typeof(ScrollSpeed), cbSpeed.Text);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseImage(txtBackImage);
        }

        /// <summary>
        /// Puts the chosen picture in box, as a path relative to the program's folder where it
        /// lies inside it.
        /// </summary>
        internal static void BrowseImage(TextBox box)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Two filter entries, each a description and a pattern separated by |: the picture
            // types first, then all files.
            dlg.Filter = @"图片文件(*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif|All files (*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
                box.Text = Config.GetRelativePath(dlg.FileName);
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

        /// <summary>
        /// The timer and speed combos are DropDownList, so only listed names can be chosen; the
        /// font and colour combos also accept typed text.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFontName = new System.Windows.Forms.Label();
            this.cbFontName = new System.Windows.Forms.ComboBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.nudFontSize = new System.Windows.Forms.NumericUpDown();
            this.chkFontBold = new System.Windows.Forms.CheckBox();
            this.lblForeColor = new System.Windows.Forms.Label();
            this.cbForeColor = new System.Windows.Forms.ComboBox();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.cbBackColor = new System.Windows.Forms.ComboBox();
            this.lblLineSpan = new System.Windows.Forms.Label();
            this.nudLineSpan = new System.Windows.Forms.NumericUpDown();
            this.lblDefaultText = new System.Windows.Forms.Label();
            this.txtDefaultText = new System.Windows.Forms.TextBox();
            this.lblBackImage = new System.Windows.Forms.Label();
            this.txtBackImage = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblTimerStyle = new System.Windows.Forms.Label();
            this.cbTimerStyle = new System.Windows.Forms.ComboBox();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.cbSpeed = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFontName
            // 
            this.lblFontName.AutoSize = true;
            this.lblFontName.Location = new System.Drawing.Point(12, 18);
            this.lblFontName.Name = "lblFontName";
            this.lblFontName.Text = "字体";
            // 
            // cbFontName
            // 
            this.cbFontName.Location = new System.Drawing.Point(110, 15);
            this.cbFontName.Name = "cbFontName";
            this.cbFontName.Size = new System.Drawing.Size(240, 25);
            this.cbFontName.TabIndex = 0;
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(12, 52);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Text = "字号(像素)";
            // 
            // nudFontSize
            // 
            this.nudFontSize.Location = new System.Drawing.Point(110, 49);
            this.nudFontSize.Name = "nudFontSize";
            this.nudFontSize.Size = new System.Drawing.Size(240, 25);
            this.nudFontSize.TabIndex = 1;
            this.nudFontSize.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // chkFontBold
            // 
            this.chkFontBold.AutoSize = true;
            this.chkFontBold.Location = new System.Drawing.Point(110, 83);
            this.chkFontBold.Name = "chkFontBold";
            this.chkFontBold.TabIndex = 2;
            this.chkFontBold.Text = "粗体";
            // 
            // lblForeColor
            // 
            this.lblForeColor.AutoSize = true;
            this.lblForeColor.Location = new System.Drawing.Point(12, 120);
            this.lblForeColor.Name = "lblForeColor";
            this.lblForeColor.Text = "文字颜色";
            // 
            // cbForeColor
            // 
            this.cbForeColor.Location = new System.Drawing.Point(110, 117);
            this.cbForeColor.Name = "cbForeColor";
            this.cbForeColor.Size = new System.Drawing.Size(240, 25);
            this.cbForeColor.TabIndex = 3;
            // 
            // lblBackColor
            // 
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Location = new System.Drawing.Point(12, 154);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Text = "背景颜色";
            // 
            // cbBackColor
            // 
            this.cbBackColor.Location = new System.Drawing.Point(110, 151);
            this.cbBackColor.Name = "cbBackColor";
            this.cbBackColor.Size = new System.Drawing.Size(240, 25);
            this.cbBackColor.TabIndex = 4;
            // 
            // lblLineSpan
            // 
            this.lblLineSpan.AutoSize = true;
            this.lblLineSpan.Location = new System.Drawing.Point(12, 188);
            this.lblLineSpan.Name = "lblLineSpan";
            this.lblLineSpan.Text = "行距";
            // 
            // nudLineSpan
            // 
            this.nudLineSpan.Location = new System.Drawing.Point(110, 185);
            this.nudLineSpan.Name = "nudLineSpan";
            this.nudLineSpan.Size = new System.Drawing.Size(240, 25);
            this.nudLineSpan.TabIndex = 5;
            this.nudLineSpan.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // lblDefaultText
            // 
            this.lblDefaultText.AutoSize = true;
            this.lblDefaultText.Location = new System.Drawing.Point(12, 222);
            this.lblDefaultText.Name = "lblDefaultText";
            this.lblDefaultText.Text = "默认文字";
            // 
            // txtDefaultText
            // 
            this.txtDefaultText.Location = new System.Drawing.Point(110, 219);
            this.txtDefaultText.Name = "txtDefaultText";
            this.txtDefaultText.Size = new System.Drawing.Size(240, 25);
            this.txtDefaultText.TabIndex = 6;
            // 
            // lblBackImage
            // 
            this.lblBackImage.AutoSize = true;
            this.lblBackImage.Location = new System.Drawing.Point(12, 256);
            this.lblBackImage.Name = "lblBackImage";
            this.lblBackImage.Text = "背景图片";
            // 
            // txtBackImage
            // 
            this.txtBackImage.Location = new System.Drawing.Point(110, 253);
            this.txtBackImage.Name = "txtBackImage";
            this.txtBackImage.Size = new System.Drawing.Size(164, 25);
            this.txtBackImage.TabIndex = 7;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(280, 251);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(70, 28);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblTimerStyle
            // 
            this.lblTimerStyle.AutoSize = true;
            this.lblTimerStyle.Location = new System.Drawing.Point(12, 290);
            this.lblTimerStyle.Name = "lblTimerStyle";
            this.lblTimerStyle.Text = "时钟格式";
            // 
            // cbTimerStyle
            // 
            this.cbTimerStyle.Location = new System.Drawing.Point(110, 287);
            this.cbTimerStyle.Name = "cbTimerStyle";
            this.cbTimerStyle.Size = new System.Drawing.Size(240, 25);
            this.cbTimerStyle.TabIndex = 9;
            this.cbTimerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(12, 324);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Text = "滚动速度";
            // 
            // cbSpeed
            // 
            this.cbSpeed.Location = new System.Drawing.Point(110, 321);
            this.cbSpeed.Name = "cbSpeed";
            this.cbSpeed.Size = new System.Drawing.Size(240, 25);
            this.cbSpeed.TabIndex = 10;
            this.cbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(154, 361);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(260, 361);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "取消";
            // 
            // WidgetSetupForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(362, 403);
            this.Controls.Add(this.lblFontName);
            this.Controls.Add(this.cbFontName);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.nudFontSize);
            this.Controls.Add(this.chkFontBold);
            this.Controls.Add(this.lblForeColor);
            this.Controls.Add(this.cbForeColor);
            this.Controls.Add(this.lblBackColor);
            this.Controls.Add(this.cbBackColor);
            this.Controls.Add(this.lblLineSpan);
            this.Controls.Add(this.nudLineSpan);
            this.Controls.Add(this.lblDefaultText);
            this.Controls.Add(this.txtDefaultText);
            this.Controls.Add(this.lblBackImage);
            this.Controls.Add(this.txtBackImage);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblTimerStyle);
            this.Controls.Add(this.cbTimerStyle);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.cbSpeed);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WidgetSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "区域属性";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
