/*
 * Draws up to LINE_COUNT rows of key and value text as a two-column table on a user-painted,
 * double-buffered control, or shows a full-size background image in place of the text. Callers
 * fill the Lines and xLines arrays. SetLineStyle sets a row's font and color, and SetDrawStyle
 * sets table-wide layout; both parse style strings. Most public methods call Invalidate, and
 * VTM2_Paint recomputes the whole layout on every repaint. ResetStyles must run before text is
 * painted, because it creates the per-row fonts that the paint handler reads. ShowImage and
 * HideImage switch the image mode that suppresses the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;

namespace SimulaDisplay.UControls
{
    public class VTM2 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Pixels of this color in images loaded by ShowImage become transparent; being static, it
        /// applies to every VTM2 instance.
        /// </summary>
        public static Color TransparentKey = Color.WhiteSmoke;
        /// <summary>
        /// Row count shared by all instances; the line, font and color arrays are sized from it
        /// when created, and every loop runs to it, so it must match their lengths at paint time.
        /// </summary>
        public static int LINE_COUNT = 10;
        /// <summary>
        /// Placement of the whole table block inside the margins, applied by VTM2_Paint.
        /// </summary>
        private HorizontalAlignment _hAlignment = HorizontalAlignment.Center;
        private VerticalAlignment _vAlignment = VerticalAlignment.Center;

        /// <summary>
        /// Alignment of text within the key cells and the value cells of every row.
        /// </summary>
        private HorizontalAlignment _keyAlignment;
        private HorizontalAlignment _valueAlignment;
        /// <summary>
        /// Extra FontStyle flags OR-ed onto each row's own font style when drawing keys and values
        /// respectively.
        /// </summary>
        private FontStyle _keyWeight;
        private FontStyle _valueWeight;
        /// <summary>
        /// When set, paint outlines each row's key and value cells in that row's color.
        /// </summary>
        private bool _hasGrid; 

        /// <summary>
        /// Left-column text per row, paired by index with the right-column text in _xLines; a row
        /// counts as active when either entry is non-empty.
        /// </summary>
        private string[] _Lines;
        private string[] _xLines;
        /// <summary>
        /// Per-row font and text color; font entries stay null until ResetStyles fills them.
        /// </summary>
        private Font[] _Fonts;
        private Color[] _Colors;
        private int _LineSpace;
        private int _MarginLeft;
        private int _MarginTop;
        private int _MarginRight;
        private int _MarginBottom;
        /// <summary>
        /// True while an image from ShowImage is displayed; paint then draws only the background
        /// and skips all text.
        /// </summary>
        private bool _ImageShown;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public VTM2()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Passing false skips Invalidate while the control is still being constructed.
            ResetLines(false);
            // Fonts start null here, so ResetStyles has to be called before any paint that reaches
            // the text layout.
            _Fonts = new Font[LINE_COUNT];
            _Colors = new Color[LINE_COUNT];
            _LineSpace = 10;
            _MarginLeft = 10;
            _MarginTop = 10;
            _MarginRight = 10;
            _MarginBottom = 10;
            _ImageShown = false;

            // User painting, painting only in WM_PAINT and double buffering together let
            // VTM2_Paint draw the whole surface off-screen without flicker.
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        }

        #region Properties
        /// <summary>
        /// Margin and LineSpace setters don't invalidate, so new values only show on the next
        /// repaint.
        /// </summary>
        public int MarginLeft
        {
            get { return _MarginLeft; }
            set { _MarginLeft = value; }
        }

        public int MarginTop
        {
            get { return _MarginTop; }
            set { _MarginTop = value; }
        }

        public int MarginRight
        {
            get { return _MarginRight; }
            set { _MarginRight = value; }
        }

        public int MarginBottom
        {
            get { return _MarginBottom; }
            set { _MarginBottom = value; }

        }

        /// <summary>
        /// Setting replaces the array without a repaint; paint expects at least LINE_COUNT non-null
        /// entries, since it compares each to "" and calls Replace on it.
        /// </summary>
        public string[] Lines
        {
            get { return _Lines; }
            set { _Lines = value; }

        }

        public string[] xLines
        {
            get { return _xLines; }
            set { _xLines = value; }

        }

        /// <summary>
        /// Pixels added below each row's text height.
        /// </summary>
        public int LineSpace
        {
            get { return _LineSpace; }
            set { _LineSpace = value; }
        
        }
        #endregion
        //
        // Public methods
        //
        public void ShowImage(string imgFile)
        {
            // A null path leaves image mode and repaints the text.
            if (imgFile == null)
            {
                this.BackgroundImage = null;
                _ImageShown = false;
                this.Invalidate();
                return;
            }

            // FromFile keeps the file locked while the image lives; copying into a new Bitmap and
            // disposing the original releases the file but keeps the pixels.
            Image tmp_img =  Image.FromFile(imgFile);
            Bitmap img = new Bitmap(tmp_img);
            img.MakeTransparent(VTM2.TransparentKey);
            tmp_img.Dispose();
            // The previous image is disposed before being replaced.
            if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
            this.BackgroundImage = img;

            _ImageShown = true;

            this.Invalidate();
        }

        public void HideImage()
        {
            if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
            this.BackgroundImage = null;
            _ImageShown = false;
            this.Invalidate();
        }

        /// <summary>
        /// Entries are set to "" rather than left null, because paint compares against "" and calls
        /// Replace on every active entry.
        /// </summary>
        public void ResetLines(bool redraw = true)
        {
            _Lines = new string[LINE_COUNT];
            for(int i = 0; i < LINE_COUNT; i++)
                _Lines[i] = "";

            _xLines = new string[LINE_COUNT];
            for (int i = 0; i < LINE_COUNT; i++)
                _xLines[i] = "";

            if (redraw)
                this.Invalidate();
        }

        /// <summary>
        /// Each row gets its own copy of the control's font, so a later SetLineStyle on one row
        /// doesn't affect the others.
        /// </summary>
        public void ResetStyles()
        {
            for (int i = 0; i < LINE_COUNT; i++)
            {
                _Fonts[i] = new Font(this.Font, this.Font.Style);
                _Colors[i] = this.ForeColor;
            }
            _hAlignment = HorizontalAlignment.Center;
            _vAlignment = VerticalAlignment.Center;

            _keyAlignment = HorizontalAlignment.Left;
            _valueAlignment = HorizontalAlignment.Left;
            _keyWeight = FontStyle.Regular;
            _valueWeight = FontStyle.Regular;
            _hasGrid = false;

            // Also leaves image mode, so text is drawn again.
            this.BackgroundImage = null;
            _ImageShown = false;
            this.Invalidate();
        }

        /// <summary>
        /// Builds a pixel-unit font from the style string and writes it through ft; color is
        /// replaced only when a fourth field exists. Any exception, such as fewer than three
        /// fields, an unparsable "*N" or a bad font face, is swallowed, leaving ft and color as
        /// they were unless ft was already assigned before the failure.
        /// </summary>
        private void ResetFont(ref Font ft, ref Color color, string style_string)
        {
            // style_string = "font_face, font_size, font_weight, font_color"
            // font_size may be relative: "*N" scales the control's font size by (1 + N/10).
            // font_weight "bold" or "true" adds bold to the control's font style.
            // ex  : "Arial,14.5,bold,Red"
            //       sets font to size 14.5 (pixels), with bold weight and Red text color.
            try
            {
                // Spaces are stripped so "Arial, 14, bold" parses, which also removes spaces
                // inside face names.
                style_string = style_string.Replace(" ", "");

                String[] s = style_string.Split(',');
                // An empty face field keeps the control's font family.
                string font_face = (s[0].Length > 0) ? s[0] : this.Font.Name;
                
                float fsize;
                // Example: a 12 px control font with "*5" gives 12 * (1 + 5 / 10) = 18. Any other
                // non-numeric size keeps the control's size.
                if (!float.TryParse(s[1], out fsize)) //'relative fsize parsing'
                {
                    fsize = this.Font.Size;
                    if (s[1].StartsWith("*"))
                        fsize *= 1.0F + float.Parse(s[1].Substring(1))/10.0F;
                }

                // Bold is added to the control's style, not to the row's current font; any other
                // weight value keeps the control style as is.
                FontStyle fstyle = this.Font.Style;
                if (s[2].ToUpper() == "TRUE" || s[2].ToUpper() == "BOLD")
                    fstyle = fstyle | FontStyle.Bold;

                // GraphicsUnit.Pixel makes the size pixels regardless of the unit of the control's
                // own font.
                ft = new System.Drawing.Font(font_face, fsize, fstyle, GraphicsUnit.Pixel);

                if (s.Length >= 4)
                    color = Config.StringToColor(s[3]);
            }
            catch
            {}
        }

        public void SetDrawStyle(string style_string)
        {
            // HASGRID : TRUE/YES
            // HALIGN : LEFT/CENTER/RIGHT
            // VALIGN : TOP/CENTER/BOTTOM
            // KEYALIGN, VALUEALIGN : LEFT/CENTER/RIGHT
            // KEYWEIGHT, VALUEWEIGHT : a FontStyle name (REGULAR/BOLD/ITALIC...)
            // COLOR : applied to every line
            // each entry ends with ';'

            String hasGridField="[hH][aA][sS][gG][rR][iI][dD]\\s*:\\s*([^;]*);";
            // Bracket classes make each key case-insensitive, and the patterns are unanchored.
            // Regex.Match returns the first occurrence, so a repeated key uses only its first
            // value. The captured value runs to ';' and keeps trailing spaces, so "HALIGN: LEFT ;"
            // yields "LEFT " and falls through to Center.
            String hAlignField="[hH][aA][lL][iI][gG][nN]\\s*:\\s*([^;]*);";
            String vAlignField="[vV][aA][lL][iI][gG][nN]\\s*:\\s*([^;]*);";
            String keyAlignField="[kK][eE][yY][aA][lL][iI][gG][nN]\\s*:\\s*([^;]*);";
            String valueAlignField="[vV][aA][lL][uU][eE][aA][lL][iI][gG][nN]\\s*:\\s*([^;]*);";
            String keyWeightField="[kK][eE][yY][wW][eE][iI][gG][hH][tT]\\s*:\\s*([^;]*);";
            String valueWeightField="[vV][aA][lL][uU][eE][wW][eE][iI][gG][hH][tT]\\s*:\\s*([^;]*);";
            String colorField="[cC][oO][lL][oO][rR]\\s*:\\s*([^;]*);";

            Match m;
            // A key absent from the string leaves that setting unchanged.
            m =  Regex.Match(style_string, hasGridField);
            if(m.Success)
                _hasGrid = m.Groups[1].Value.ToUpper()=="TRUE"  || m.Groups[1].Value.ToUpper()=="YES";

            m = Regex.Match(style_string, hAlignField);
            // Any value other than LEFT or RIGHT gives Center.
            if (m.Success)
                _hAlignment = m.Groups[1].Value.ToUpper() == "LEFT" ? HorizontalAlignment.Left :
                           (m.Groups[1].Value.ToUpper() == "RIGHT" ? HorizontalAlignment.Right : HorizontalAlignment.Center);

            m = Regex.Match(style_string, vAlignField);
            if (m.Success)
                _vAlignment = m.Groups[1].Value.ToUpper() == "TOP" ? VerticalAlignment.Top :
                           (m.Groups[1].Value.ToUpper() == "BOTTOM" ? VerticalAlignment.Bottom : VerticalAlignment.Center);

            m = Regex.Match(style_string, keyAlignField);
            if (m.Success)
                _keyAlignment = m.Groups[1].Value.ToUpper() == "LEFT" ? HorizontalAlignment.Left :
                           (m.Groups[1].Value.ToUpper() == "RIGHT" ? HorizontalAlignment.Right : HorizontalAlignment.Center);

            m = Regex.Match(style_string, valueAlignField);
            if (m.Success)
                _valueAlignment = m.Groups[1].Value.ToUpper() == "LEFT" ? HorizontalAlignment.Left :
                           (m.Groups[1].Value.ToUpper() == "RIGHT" ? HorizontalAlignment.Right : HorizontalAlignment.Center);

            m = Regex.Match(style_string, keyWeightField);
            // Enum.TryParse is case-insensitive and accepts comma-separated names such as
            // "Bold,Italic"; on failure it writes the default, Regular, into the field.
            if (m.Success)
                Enum.TryParse(m.Groups[1].Value, true, out _keyWeight);

            m = Regex.Match(style_string, valueWeightField);
            if (m.Success)
                Enum.TryParse(m.Groups[1].Value, true, out _valueWeight);

            m = Regex.Match(style_string, colorField);
            // Overwrites every row's color, including colors set by SetLineStyle, so per-row
            // colors must be reapplied afterwards.
            if (m.Success)
            {
                Color c = Config.StringToColor(m.Groups[1].Value);
                for (int i = 0; i < LINE_COUNT; i++)
                    _Colors[i] = c;
            }

            this.Invalidate();
        }

        #region LineStyle
        /// <summary>
        /// line_no is 1-based, so 1 maps to index 0; 0 or anything above LINE_COUNT throws
        /// IndexOutOfRangeException. Passing array elements by ref lets ResetFont replace the
        /// stored font and color in place.
        /// </summary>
        public void SetLineStyle(int line_no, string style_string)
        {
            this.ResetFont(ref _Fonts[line_no - 1], ref _Colors[line_no - 1], style_string);
            this.Invalidate();
        }
        #endregion
        #region Drawing
        private void VTM2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // With no image, the back color is filled; an image is stretched to the whole client
            // rectangle.
            if (this.BackgroundImage == null)
                using (Brush back = new SolidBrush(this.BackColor))
                    g.FillRectangle(back, this.ClientRectangle);
            else
                g.DrawImage(this.BackgroundImage, this.ClientRectangle);

            if (_ImageShown)
                return;

            // The defaults span all rows, so when every line is empty all LINE_COUNT rows are
            // still measured and drawn. Empty rows between the first and last active rows are
            // kept, preserving gaps.
            int active_first_line = 0;
            int active_last_line = LINE_COUNT - 1;
            for (int i = 0; i < LINE_COUNT; i++)
            {
                if (_Lines[i] != "" || _xLines[i] != "")
                {
                    active_first_line = i;
                    break;
                }
            }
            for (int i = LINE_COUNT - 1; i >= 0; i--)
            {
                if (_Lines[i] != "" || _xLines[i] != "")
                {
                    active_last_line = i;
                    break;
                }
            }

            float total_height = 0;
            float total_width = 0;
            float keyWidth = 0;
            float valueWidth = 0;
            float s = 0;
            for (int i = active_first_line; i <= active_last_line; i++)
            {
                StringFormat sf = new StringFormat();
                sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

                // The appended space, kept by MeasureTrailingSpaces, pads each column by one
                // space. The widest key and the widest value set column widths shared by all rows,
                // so the cells line up. Each is measured with the weight it is drawn with.
                using (Font keyFont = new Font(_Fonts[i], _keyWeight | _Fonts[i].Style))
                    s = g.MeasureString(string.Format("{0} ", _Lines[i]), keyFont, new PointF(0, 0), sf).Width;
                if (s > keyWidth)
                    keyWidth = s;

                using (Font valueFont = new Font(_Fonts[i], _valueWeight | _Fonts[i].Style))
                    s = g.MeasureString(string.Format("{0} ", _xLines[i]), valueFont, new PointF(0, 0), sf).Width;
                if (s > valueWidth)
                    valueWidth = s;
                sf.Dispose();

                // A row's height is the height of "A" in that row's font plus LineSpace, and the
                // block height is the sum over active rows.
                total_height += g.MeasureString("A", _Fonts[i]).Height + _LineSpace;
            }

            // The table width is the widest key column plus the widest value column.
            total_width = keyWidth + valueWidth;

            // Example: width 507, margins 10 and total_width 200 centers at x1 = 10 + (507 - 20 -
            // 200) / 2 = 10 + 143 = 153; Right alignment gives 507 - 10 - 200 = 297.
            int x1 = _MarginLeft;
            int y1 = _MarginTop;
            if (_hAlignment == HorizontalAlignment.Center)
                x1 = _MarginLeft + (int)((this.ClientSize.Width - _MarginLeft - _MarginRight - total_width) / 2);
            else if (_hAlignment == HorizontalAlignment.Right)
                x1 = (int)(this.ClientSize.Width - _MarginRight - total_width);

            // Example: height 274, margins 10 and total_height 120 centers at y1 = 10 + (274 - 20
            // - 120) / 2 = 77; Bottom alignment gives 274 - 10 - 120 = 144.
            if (_vAlignment == VerticalAlignment.Center)
                y1 = _MarginTop + (int)((this.ClientSize.Height - _MarginTop - _MarginBottom - total_height) / 2);
            else if (_vAlignment == VerticalAlignment.Bottom)
                y1 = (int)(this.ClientSize.Height - _MarginBottom - total_height);

            for (int i = active_first_line; i <= active_last_line; i++)
            {
                // Underscores become spaces in the stored arrays themselves, so the change
                // persists after this paint, while the widths above were measured on the text
                // before replacement.
                _Lines[i] = _Lines[i].Replace('_',' ');
                _xLines[i] = _xLines[i].Replace('_',' ');
                // Truncated to int here, so the drawn rows may total slightly less than
                // total_height.
                int lineHeight = (int) g.MeasureString("A", _Fonts[i]).Height + _LineSpace;
                Font ft = new Font(_Fonts[i], _keyWeight | _Fonts[i].Style);
                StringFormat sf = new StringFormat();
                sf.Alignment = _keyAlignment == HorizontalAlignment.Center ? StringAlignment.Center :
                                ((_keyAlignment == HorizontalAlignment.Left) ? StringAlignment.Near : StringAlignment.Far);
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;

                SolidBrush brush = new SolidBrush(_Colors[i]);
                // The key is drawn unwrapped in a cell keyWidth wide at x1, vertically centered in
                // the row.
                g.DrawString(_Lines[i], ft, brush, new Rectangle(x1, y1, (int)keyWidth, lineHeight), sf);   
                ft.Dispose();
        
                ft = new Font(_Fonts[i], _valueWeight | _Fonts[i].Style);
                sf.Alignment = _valueAlignment == HorizontalAlignment.Center ? StringAlignment.Center :
                                ((_valueAlignment == HorizontalAlignment.Left) ? StringAlignment.Near : StringAlignment.Far);
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;

                // The value cell starts at the right edge of the key column, so all values line
                // up.
                g.DrawString(_xLines[i], ft, brush, new Rectangle(x1 + (int) keyWidth, y1, (int)valueWidth, lineHeight), sf);
                ft.Dispose();
                sf.Dispose();
                brush.Dispose();

                // The key cell gets four edges and the value cell three, since its left edge is
                // the key cell's right edge.
                if (_hasGrid)
                {
                    Pen pen = new Pen(_Colors[i]);

                    g.DrawLine(pen, x1, y1, x1 + keyWidth, y1);
                    g.DrawLine(pen, x1 + keyWidth, y1, x1 + keyWidth, y1 + lineHeight);
                    g.DrawLine(pen, x1 + keyWidth, y1 + lineHeight, x1, y1 + lineHeight);
                    g.DrawLine(pen, x1, y1 + lineHeight, x1, y1);

                    g.DrawLine(pen, x1 + keyWidth, y1, x1 + keyWidth+ valueWidth, y1);
                    g.DrawLine(pen, x1 + keyWidth+ valueWidth, y1, x1 + keyWidth+ valueWidth, y1 + lineHeight);
                    g.DrawLine(pen, x1 + keyWidth+ valueWidth, y1 + lineHeight, x1 + keyWidth, y1 + lineHeight);
                    pen.Dispose();
                }
                // The next row starts directly below, at the truncated row height.
                y1 += lineHeight;
            }
        }

        #endregion


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are disposed only on an explicit Dispose, not from a finalizer.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VTM2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VTM2";
            this.Size = new System.Drawing.Size(507, 274);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.VTM2_Paint);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
