/*
 * Shows the current date and time, centred in the control and redrawn once a second. The
 * designer's timer ticks every 1000 ms and invalidates the control; the Paint handler then formats
 * DateTime.Now according to Format and draws it over BackColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimulaDisplay.UControls
{
    public partial class TimerLabel : UserControl
    {
        public TimerLabel()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.Format = TimerFormat.Normal;
        }

        public TimerFormat Format { get; set; }

        private void TimerLabel_Paint(object sender, PaintEventArgs e)
        {
            // This month-day pattern stays in use for any Format other than Normal or Short.
            String time = DateTime.Now.ToString("MM月dd日 HH:mm");
            if (Format == TimerFormat.Normal)
            {
                time = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            }
            else if (Format == TimerFormat.Short)
            {
                time = DateTime.Now.ToString("HH:mm");
            }
            Graphics g = e.Graphics;
            // The whole client area is filled and the text drawn into the double buffer, so the
            // once-a-second repaint does not flicker.
            using (Brush back = new SolidBrush(this.BackColor))
                g.FillRectangle(back, this.ClientRectangle);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            using (Brush fore = new SolidBrush(this.ForeColor))
                g.DrawString(time, this.Font, fore, this.ClientRectangle, sf);
            sf.Dispose();
        }

        /// <summary>
        /// Each tick only requests a repaint; the time is read afresh in Paint, so every format
        /// shows a change within a second.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.Invalidate();
        }
    }
}
