/*
 * Shows a service-grading dialog owned by a SimulaForm and records the answer when it closes. Init
 * fills the photo, prompt and title, chooses how many grade buttons show, and may start a timer
 * that closes the dialog unanswered. A grade button stores its Tag in result and closes the
 * dialog; the timer or the close box leaves result at "3". FormClosed then stops the timer and
 * writes time, EmpId and result, either as an HTTP POST to rec_path or as a line appended to a
 * local file.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace SimulaDisplay
{
    /// <summary>
    /// Asks the customer to grade the service, on the display it was created for. result is "0"
    /// 满意, "1" 基本满意 or "2" 不满意, and stays "3" while nothing is chosen. Closing writes one
    /// record "yyyy-MM-dd HH:mm:ss,EmpId,result" to the record path.
    /// </summary>
    public class FeedbackForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Only btnGrade_Click changes it from the "3" set in the constructor.
        /// </summary>
        public string result;
        /// <summary>
        /// Null until Init runs; if the dialog closes before that, StartsWith throws inside
        /// FormClosed's try and no record is written.
        /// </summary>
        private string rec_path;
        private string emp_id;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picPhoto;
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.Button btnGrade0;
        private System.Windows.Forms.Button btnGrade1;
        private System.Windows.Forms.Button btnGrade2;
        private System.Windows.Forms.Timer timerClose;

        public FeedbackForm(SimulaForm display)
        {
            InitializeComponent();
            result = "3";
            // The customer answers on the display, so the dialog belongs to it and opens centred
            // over it.
            this.Owner = display;
        }

        /// <summary>
        /// style is how many grades are shown, counted from the first. After delay seconds the
        /// dialog closes by itself; 0 or less waits for an answer.
        /// </summary>
        public void Init(string rec_path, string EmpId, string photo_path, string prompt, string title, int style, int delay)
        {
            this.rec_path = rec_path;
            emp_id = EmpId;
            this.Text = title;
            lblPrompt.Text = prompt;
            // A missing or unreadable photo leaves the picture empty, as SimulaForm.ShowPhoto does.
            try
            {
                // A copy is drawn from the loaded image and that image is then disposed, so
                // Image.FromFile does not hold the photo file open.
                Image tmp_img = Image.FromFile(Config.GetAbsolutePath(photo_path));
                picPhoto.Image = new Bitmap(tmp_img);
                tmp_img.Dispose();
            }
            catch (Exception)
            {
            }
            Button[] grades = new Button[] { btnGrade0, btnGrade1, btnGrade2 };
            for (int i = 0; i < grades.Length; i++)
            {
                // style 2 shows btnGrade0 and btnGrade1; 0 or less shows none, leaving only the
                // timer or the close box to end the dialog.
                grades[i].Visible = i < style;
            }
            if (delay > 0)
            {
                // Seconds to milliseconds: a delay of 15 gives 15000.
                timerClose.Interval = delay * 1000;
                timerClose.Enabled = true;
            }
        }

        private void btnGrade_Click(object sender, EventArgs e)
        {
            // The Tag is "0", "1" or "2", as set for each button in InitializeComponent.
            result = (string)((Button)sender).Tag;
            this.Close();
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FeedbackForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops further ticks once the form has closed.
            timerClose.Enabled = false;
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // A record that cannot be written is dropped, and the display goes on.
            try
            {
                if (rec_path.StartsWith("http://"))
                {
                    NameValueCollection fields = new NameValueCollection();
                    fields.Add("time", time);
                    fields.Add("EmpId", emp_id);
                    fields.Add("result", result);
                    using (WebClient client = new WebClient())
                    {
                        // UploadValues sends the fields form-encoded with POST and waits for the
                        // reply before the close handler returns.
                        client.UploadValues(rec_path, fields);
                    }
                }
                else
                {
                    // AppendAllText creates the file when it is missing and adds one line per
                    // close.
                    File.AppendAllText(Config.GetAbsolutePath(rec_path), string.Format("{0},{1},{2}{3}", time, emp_id, result, Environment.NewLine));
                }
            }
            catch (Exception)
            {
            }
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
            this.components = new System.ComponentModel.Container();
            this.picPhoto = new System.Windows.Forms.PictureBox();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.btnGrade0 = new System.Windows.Forms.Button();
            this.btnGrade1 = new System.Windows.Forms.Button();
            this.btnGrade2 = new System.Windows.Forms.Button();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // picPhoto
            // 
            this.picPhoto.Location = new System.Drawing.Point(20, 20);
            this.picPhoto.Name = "picPhoto";
            this.picPhoto.Size = new System.Drawing.Size(150, 200);
            this.picPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPhoto.TabStop = false;
            // 
            // lblPrompt
            // 
            this.lblPrompt.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrompt.Location = new System.Drawing.Point(190, 20);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(390, 200);
            this.lblPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGrade0
            // 
            this.btnGrade0.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnGrade0.Location = new System.Drawing.Point(20, 240);
            this.btnGrade0.Name = "btnGrade0";
            this.btnGrade0.Size = new System.Drawing.Size(176, 64);
            this.btnGrade0.TabIndex = 0;
            this.btnGrade0.Tag = "0";
            this.btnGrade0.Text = "满意";
            this.btnGrade0.Click += new System.EventHandler(this.btnGrade_Click);
            // 
            // btnGrade1
            // 
            this.btnGrade1.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnGrade1.Location = new System.Drawing.Point(212, 240);
            this.btnGrade1.Name = "btnGrade1";
            this.btnGrade1.Size = new System.Drawing.Size(176, 64);
            this.btnGrade1.TabIndex = 1;
            this.btnGrade1.Tag = "1";
            this.btnGrade1.Text = "基本满意";
            this.btnGrade1.Click += new System.EventHandler(this.btnGrade_Click);
            // 
            // btnGrade2
            // 
            this.btnGrade2.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnGrade2.Location = new System.Drawing.Point(404, 240);
            this.btnGrade2.Name = "btnGrade2";
            this.btnGrade2.Size = new System.Drawing.Size(176, 64);
            this.btnGrade2.TabIndex = 2;
            this.btnGrade2.Tag = "2";
            this.btnGrade2.Text = "不满意";
            this.btnGrade2.Click += new System.EventHandler(this.btnGrade_Click);
            // 
            // timerClose
            // 
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
            // 
            // FeedbackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 324);
            this.Controls.Add(this.picPhoto);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.btnGrade0);
            this.Controls.Add(this.btnGrade1);
            this.Controls.Add(this.btnGrade2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FeedbackForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "服务评价";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FeedbackForm_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
