/*
 * Shows a slideshow of the images found in one folder, moving from each image to the next with one
 * of seventeen transition effects. LoadPictures reads the folder and renders each matching picture
 * once into a bitmap the size of the control, letterboxed on white, so painting never rescales.
 * timer1 drives each transition. On each tick it picks the effect if a new transition begins,
 * repaints synchronously and advances progress by 4. Once progress passes 100, the incoming image
 * becomes the outgoing one and the timer waits five seconds. DrawEffect reads bmp1, bmp2, ieffect
 * and progress to paint the frame for the current step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace SimulaDisplay.UControls
{
    /// <summary>
    /// 图片展示控件
    /// </summary>
    public partial class Picview : UserControl
    {
        /// <summary>
        /// Frames prepared by LoadPictures, each already the control's size; the list owns them and
        /// they are disposed on the next reload.
        /// </summary>
        List<Bitmap> bmps = new List<Bitmap>();
        /// <summary>
        /// Step of the current transition, 0 to 100 in steps of 4; DrawEffect turns it into a pixel
        /// offset or an opacity.
        /// </summary>
        int progress = 0;
        /// <summary>
        /// Index in bmps of the next image to bring in; it wraps to 0 after the last one, so a
        /// single image transitions into itself.
        /// </summary>
        int img_idx = 0;
        /// <summary>
        /// Effect of the transition in progress, chosen only when progress is 0, so it stays fixed
        /// for the whole transition.
        /// </summary>
        int ieffect = 0;
        /// <summary>
        /// bmp1 is the incoming image and bmp2 the outgoing one; bmp2 stays null until the first
        /// transition after a load has finished.
        /// </summary>
        Bitmap bmp1 = null;
        Bitmap bmp2 = null;
        /// <summary>
        /// Color matrix shared by every fade frame; DrawEffect rewrites its diagonal before each
        /// draw.
        /// </summary>
        ColorMatrix matrix;
        /// <summary>
        /// Transition to use, 0 to 16; any other value, including the default -1, picks a random
        /// effect for each transition.
        /// </summary>
        public int effect { get; set; }
        /// <summary>
        /// Folder to read images from; an empty string disables loading.
        /// </summary>
        public string ImagePath { get; set; }
        public Picview()
        {
            this.effect = -1;
            this.ImagePath = "";
            InitializeComponent();
            CreateColorMatrix();

            // Every timer tick repaints the whole control, so double buffering with all painting
            // done in WM_PAINT avoids flicker, and ResizeRedraw repaints after a size change.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            this.UpdateStyles();
        }
        /// <summary>
        /// new ColorMatrix() starts as identity, so every entry is cleared first; only alpha
        /// (Matrix33) and the homogeneous term (Matrix44) are then set back to 1, and the fade sets
        /// the RGB and alpha diagonal to one factor per frame.
        /// </summary>
        void CreateColorMatrix()
        {
            matrix = new ColorMatrix();

			matrix.Matrix00 = 0f;
			matrix.Matrix01 = 0f;
			matrix.Matrix02 = 0f;
			matrix.Matrix03 = 0f;
			matrix.Matrix04 = 0f;

			matrix.Matrix10 = 0f;
			matrix.Matrix11 = 0f;
			matrix.Matrix12 = 0f;
			matrix.Matrix13 = 0f;
			matrix.Matrix14 = 0f;

			matrix.Matrix20 = 0f;
			matrix.Matrix21 = 0f;
			matrix.Matrix22 = 0f;
			matrix.Matrix23 = 0f;
			matrix.Matrix24 = 0f;

			matrix.Matrix30 = 0f;
			matrix.Matrix31 = 0f;
			matrix.Matrix32 = 0f;
			matrix.Matrix33 = 0f;
			matrix.Matrix34 = 0f;

			matrix.Matrix40 = 0f;
			matrix.Matrix41 = 0f;
			matrix.Matrix42 = 0f;
			matrix.Matrix43 = 0f;
			matrix.Matrix44 = 0f;



			matrix.Matrix33 = 1f;

			matrix.Matrix44 = 1f;
		}

       

        private void Picview_Load(object sender, EventArgs e)
        {
            LoadPictures();
        }
        /// <summary>
        /// Runs on Load and on every Resize, so ImagePath must be set before the control loads.
        /// The old frames are disposed and the next transition starts over an empty background.
        /// With an empty path, or a control of no size (a minimised form), the list is only
        /// cleared, and the timer keeps whatever state it had.
        /// </summary>
        void LoadPictures()
        {
            // Disposing before clearing releases the GDI+ memory of the old frames now rather than
            // leaving it to the finalizer.
            bmps.ForEach(b => b.Dispose());
            bmps.Clear();
            bmp1 = bmp2 = null;
            if (this.ImagePath != "" && this.Width > 0 && this.Height > 0)
            {
                // Files are taken in whatever order GetFiles returns them; the extension test is
                // case-insensitive because the extension is upper-cased first.
                String[] files = System.IO.Directory.GetFiles(this.ImagePath);
                for (int i = 0; i < files.Length; i++)
                {
                    String s = files[i];
                    String ext = System.IO.Path.GetExtension(s).ToUpper();
                    if (ext == ".BMP" || ext == ".JPG" || ext == ".PNG"||ext==".GIF")
                    {
                        // Each picture is scaled once into a 24-bit frame of exactly the control's
                        // size, white outside the fitted rectangle, so DrawEffect can treat every
                        // frame as full-size and opaque; disposing the source Bitmap afterwards
                        // releases the file.
                        Bitmap b = new Bitmap(s);
                        Rectangle rm = FitRectangle( b);
						Bitmap r = new Bitmap(this.Width,this.Height,PixelFormat.Format24bppRgb);
                        Graphics rg = Graphics.FromImage(r);
                        rg.FillRectangle(Brushes.White, this.ClientRectangle);
                        rg.DrawImage(b, rm);
                        bmps.Add(r);
                        b.Dispose();
                        rg.Dispose();
                    }
                }
                if (bmps.Count > 0)
                {
                    // Only bmp1 is set here, so the first transition brings it in with no outgoing
                    // image.
                    bmp1 = bmps[img_idx++];
                    if (img_idx >= bmps.Count)
                    {
                        img_idx = 0;
                    }
                    // The first transition starts on the timer's next tick.
                    timer1.Enabled = true;
                }
                else
                {
                    timer1.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Returns the largest rectangle with the image's aspect ratio that fits the control,
        /// centred on the other axis. Example: control 400x200 (ratio 2), image 300x100 (ratio 3)
        /// is wider, so w = 400, h = round(400/3) = 133, y = (200 - 133) / 2 = 33. Image 100x100
        /// (ratio 1): w = 200, h = 200, x = 100.
        /// </summary>
        Rectangle FitRectangle(Bitmap b)
        {
            Rectangle rm;
			double r1 = (double)b.Width/b.Height;
			if (r1 > (double)this.Width / this.Height)
			{
				int w = this.Width;
				int h = (int)Math.Round(this.Width / r1);
				rm = new Rectangle(0, (this.Height - h) / 2, w, h);
			}
			else
			{
				int w = (int)Math.Round(this.Height*r1);
				int h = this.Height;
				rm = new Rectangle((this.Width - w) / 2, 0, w, h);
			}
            return rm;
        }

        /// <summary>
        /// Only the current frame of the transition is drawn; whatever it leaves uncovered shows
        /// the control's background colour.
        /// </summary>
        private void Picview_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            DrawEffect(g);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The effect is chosen only when a transition starts; r.Next(17) yields 0 to 16,
            // matching the cases in DrawEffect.
            if (progress == 0)
            {
                if (this.effect > 16 || this.effect < 0)
                {
                    Random r = new Random();
                    ieffect = r.Next(17);
                }
                else
                {
                    ieffect = this.effect;
                }
            }
            // Invalidate plus Update paints synchronously with progress as it is before the
            // increment, so both 0 and 100 are drawn, giving 26 frames per transition.
            this.Invalidate(this.ClientRectangle);
            this.Update();
            progress += 4;
            // After the frame at 100 is drawn, progress becomes 104. The next pair is then set up
            // and the 5000 ms wait shows the finished image before the next transition starts at
            // 0. During a transition, ticks come every 40 ms, about one second for the 25 steps.
            if (progress > 100)
            {
                this.timer1.Interval = 5000;
                bmp2 = bmp1;
                bmp1 = bmps[img_idx++];
                if (img_idx >= bmps.Count)
                {
                    img_idx = 0;
                }
                progress = 0;
            }
            else
            {
                this.timer1.Interval = 40;
            }
        }

        /// <summary>
        /// Paints one frame of effect ieffect at progress percent, with bmp1 coming in and bmp2
        /// going out. Offsets use integer arithmetic: with Width 435 and progress 4, w = 1740 / 100
        /// = 17 pixels. Every case checks its images for null, so the first transition after a
        /// load, with no bmp2, draws only bmp1.
        /// </summary>
        private void DrawEffect(Graphics g)
        {
            if (bmp1 == null && bmp2 == null)
            {
                return;
            }
            int w = 0;
            int h = 0;
            switch (ieffect)
            {
                // Cases 0 to 3 move both images by the same offset so they stay edge to edge: at
                // progress 50 on a 400-pixel-wide control, bmp1 starts at x = 200 and bmp2 at x =
                // -200.
                case 0://左滚动
                    w = this.Width * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, this.Width - w, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, -w, 0);
                    }
                    break;
                case 1://右滚动
                    w = this.Width * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, w - this.Width, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, w, 0);
                    }
                    break;
                case 2://上滚动
                    h = this.Height * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, this.Height - h);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, 0, -h);
                    }
                    break;
                case 3://下滚动
                    h = this.Height * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, h - this.Height);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, 0, h);
                    }
                    break;
                // Cases 4 to 7 keep bmp1 still and draw bmp2 over it, sliding away to uncover it;
                // drawing bmp1 first is what puts bmp2 on top.
                case 4://左推
                    w = this.Width * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, -w, 0);
                    }
                    break;
                case 5://右推
                    w = this.Width * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, w, 0);
                    }
                    break;
                case 6:
                    h = this.Height * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, 0, -h);
                    }
                    break;
                case 7:
                    h = this.Height * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, 0, h);
                    }
                    break;
                // bmp2 splits into halves that part vertically, each moving by about half of h.
                // Example: Height 200, progress 40: h = 80, hh1 = hh2 = 40, so the top half is
                // drawn at y = -40 and the bottom half at y = 140; at 100 both are off screen.
                case 8:
                    h = this.Height * progress / 100;
                    int hh1 = h / 2;
                    int hh2 = h - hh1;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, new Rectangle(0, -hh1, this.Width, this.Height / 2), new Rectangle(0, 0, this.Width, this.Height / 2), GraphicsUnit.Pixel);
                        g.DrawImage(bmp2, new Rectangle(0, this.Height / 2 + hh2, this.Width, this.Height / 2), new Rectangle(0, this.Height / 2, this.Width, this.Height / 2), GraphicsUnit.Pixel);
                    }
                    break;
                // Same as case 8 across the width: the left half moves left by ww1 and the right
                // half moves right by ww2.
                case 9:
                    w = this.Width * progress / 100;
                    int ww1 = w / 2;
                    int ww2 = w - ww1;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, new Rectangle(-ww1, 0, this.Width / 2, this.Height), new Rectangle(0, 0, this.Width / 2, this.Height), GraphicsUnit.Pixel);
                        g.DrawImage(bmp2, new Rectangle(this.Width / 2 + ww2, 0, this.Width / 2, this.Height), new Rectangle(this.Width / 2, 0, this.Width / 2, this.Height), GraphicsUnit.Pixel);
                    }
                    break;
                // The band of bmp2 still shown shrinks toward the middle, uncovering bmp1 from top
                // and bottom; source and destination rectangles match, so nothing is scaled.
                // Example: Height 200, progress 50: h = 100, the band is rows 50 to 149; at 100
                // its height is 0.
                case 10:
                    h = this.Height * progress / 100;
                    int hTh = h / 2;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, new Rectangle(0, hTh, this.Width, this.Height - h), new Rectangle(0, hTh, this.Width, this.Height - h), GraphicsUnit.Pixel);
                    }
                    break;
                // Same as case 10 with a vertical band that narrows across the width.
                case 11:
                    w = this.Width * progress / 100;
                    int wTh = w / 2;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, 0, 0);
                    }
                    if (bmp2 != null)
                    {
						g.DrawImage(bmp2, new Rectangle(wTh, 0, this.Width - w, this.Height), new Rectangle(wTh, 0, this.Width - w, this.Height), GraphicsUnit.Pixel);
                    }
                    break;
                // Only bmp1 is drawn, sliding in over the background: from the right in 12, from
                // the left in 13.
                case 12:
                    w = this.Width * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, (this.Width - w), 0);
                    }
                    break;
                case 13:
                   w = this.Width * progress / 100;
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, (w - this.Width), 0);
                    }
                    break;
                // The reverse of case 8: bmp2 stays and the halves of bmp1 close in over it, so
                // bmp1 is drawn second. Example: Height 200, progress 0: the top half is at y =
                // -100 and the bottom at y = 200, both off screen; at 100 they sit at y = 0 and y
                // = 100.
                case 14:
                    h = this.Height * progress / 100;
                    int hh14 = h / 2;
                    int hh24 = h - hh14;
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, 0, 0);
                    }
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, new Rectangle(0, hh14-this.Height/2, this.Width, this.Height / 2), new Rectangle(0, 0, this.Width, this.Height / 2), GraphicsUnit.Pixel);
                        g.DrawImage(bmp1, new Rectangle(0, this.Height-hh24, this.Width, this.Height / 2), new Rectangle(0, this.Height / 2, this.Width, this.Height / 2), GraphicsUnit.Pixel);
                    }
                    break;
                // Same as case 14 across the width, with the halves of bmp1 closing in from left
                // and right.
                case 15:
                    w = this.Width * progress / 100;
                    int ww15 = w / 2;
                    int ww25 = w - ww15;
                    if (bmp2 != null)
                    {
                        g.DrawImage(bmp2, 0, 0);
                    }
                    if (bmp1 != null)
                    {
                        g.DrawImage(bmp1, new Rectangle(ww15-this.Width/2, 0, this.Width / 2, this.Height), new Rectangle(0, 0, this.Width / 2, this.Height), GraphicsUnit.Pixel);
                        g.DrawImage(bmp1, new Rectangle(this.Width-ww25, 0, this.Width / 2, this.Height), new Rectangle(this.Width / 2, 0, this.Width / 2, this.Height), GraphicsUnit.Pixel);
                    }
                    break;
                case 16://淡入淡出
                    // The two images are never blended together: the first half fades bmp2 out and
                    // the second fades bmp1 in, so at progress 50 only the background shows.
                    if (progress < 50)
                    {
                        if (bmp2 != null)
                        {
							// f falls from 1 at progress 0 to 0.04 at 48; scaling both RGB and
							// alpha by f darkens bmp2 and lets the background through.
							float f = (float)((50-(double)progress)/50);

							matrix.Matrix00 = f;
							matrix.Matrix11 = f;
							matrix.Matrix22 = f;
							matrix.Matrix33 = f;
							// A new ImageAttributes per frame takes the matrix as it is now and is
							// disposed right after the draw.
							ImageAttributes ia = new ImageAttributes();
							ia.SetColorMatrix (matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

							g.DrawImage(bmp2,this.ClientRectangle,0,0,this.Width,this.Height,GraphicsUnit.Pixel,ia);
							ia.Dispose();


                        }
                    }
                    else
                    {
                        if (bmp1 != null)
                        {
							// f rises from 0 at progress 50 to 1 at 100, for example 0.52 at 76.
							float f = (float)(((double)progress-50)/50);

							matrix.Matrix00 = f;
							matrix.Matrix11 = f;
							matrix.Matrix22 = f;
							matrix.Matrix33 = f;
							ImageAttributes ia = new ImageAttributes();
							ia.SetColorMatrix (matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

							g.DrawImage(bmp1,this.ClientRectangle,0,0,this.Width,this.Height,GraphicsUnit.Pixel,ia);
							ia.Dispose();

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Disabling first means a resize that leaves nothing to load, such as one to zero size,
        /// leaves the timer off; otherwise LoadPictures rebuilds the frames at the new size and
        /// enables the timer again, which restarts its countdown.
        /// </summary>
        private void Picview_Resize(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            LoadPictures();
        }
    }
}
