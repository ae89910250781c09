namespace SimulaDisplay.UControls
{
    partial class Picview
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Picview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "Picview";
            this.Size = new System.Drawing.Size(435, 226);
            this.Load += new System.EventHandler(this.Picview_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Picview_Paint);
            this.Resize += new System.EventHandler(this.Picview_Resize);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer timer1;
    }
}
