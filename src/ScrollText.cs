/*
 * A user control that scrolls one line of text from right to left across its surface. A 20 ms
 * timer moves a horizontal offset kept in tenths of a pixel and asks for a repaint. The paint
 * handler draws the text at that offset divided by ten. Setting Text recomputes the cached width
 * that the wrap-around test depends on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SimulaDisplay
{
    public class ScrollText : UserControl
    {
        #region priva variables
        private string _text =null;
        /// <summary>
        /// Horizontal text position in tenths of a pixel, so the slowest speed can move half a
        /// pixel per tick; divide by 10 to get pixels.
        /// </summary>
        private int _left= 0;
        /// <summary>
        /// Measured text width in pixels plus padding; decides when the text has fully left the
        /// control.
        /// </summary>
        private int _textWidth =0;
        private IContainer components = null;
        private Timer timer1;
        #endregion

        #region public properties
        public ScrollSpeed Speed { get; set;}

        public override string Text {
            get {
                return _text;
            }
            set {
                _text =  value;
                Size size = TextRenderer.MeasureText(_text, Font);
                // Padding is twice the font size rounded up, counted as pixels, e.g. a 9-point
                // font adds 18.
                _textWidth = size.Width +(int)Math.Ceiling(Font.SizeInPoints) * 2;
            }
        }
        #endregion
    
		#region standup component constructor
        public ScrollText() 
        {
            InitializeComponent();

            this.DoubleBuffered = true;
            // InitializeComponent has already set Name, so the control starts out showing
            // "ScrollText" with a measured width.
            Text = this.Name;
            // Starts the text at the right edge: the default 339-pixel width gives 3390.
            _left = Width*10;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Invalidate();
            // With the 20 ms interval, High, Normal and any other value move 2, 1 and 0.5 pixels
            // per tick.
            if(Speed == ScrollSpeed.High) { 
                _left -= 20;
            }
            else if(Speed  == ScrollSpeed.Normal) { 
                _left -= 10;
            }
            else { 
                _left -= 5;
            }
            // Once the right end of the text passes the left edge, the text restarts at the right
            // edge.
            if (_left / 10 + _textWidth < 0)
                _left = Width * 10;
        }

        private void ScrollText_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, ClientRectangle);

            StringFormat strFmt = new StringFormat ();
            strFmt.LineAlignment = StringAlignment.Near;
            
            // The layout box uses the padded text width rather than the control width, so long
            // text is not wrapped to the visible area.
            Rectangle rect = new Rectangle(_left/10, ClientRectangle.Top, 
                                                _textWidth, ClientRectangle.Height);

            using (Brush fore = new SolidBrush(ForeColor))
                g.DrawString(Text, Font, fore, rect, strFmt);
            strFmt.Dispose();
        }

        public void run() { 
            // InitializeComponent already enables the timer, so this only matters after stop.
            timer1.Enabled = true;
        }
        public void stop() { 
            timer1.Enabled = false;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 20;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // ScrollText
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ScrollText";
            this.Size = new Size(339, 58);
            this.Paint += new PaintEventHandler(this.ScrollText_Paint);
            this.ResumeLayout(false);
        }
        }
}
