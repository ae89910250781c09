/*
 * Widget stores the position, size and style of one display region. CreateObject turns it into the
 * live control for the display, choosing the control class by Type. CreateSetupObject makes a
 * plain bordered Label for the layout editor whose Tag points back to this Widget. Both methods
 * place the control at Position with Width and Height, and both leave parenting to the caller when
 * given null.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SimulaDisplay
{
    public class Widget
    {
        private WidgetTypes _Type;
        /// <summary>
        /// Display names for setup Labels, looked up by the numeric value of Type in
        /// CreateSetupObject.
        /// </summary>
        public static string[] Widget_Names = new string[7] { "报价区域", "LOGO区域", "照片区域", "固定文本区域", "滚动字幕区域", "时钟区域", "空白区域" };

        /// <summary>
        /// Read-only; the constructor fixes the type and nothing here changes it afterwards.
        /// </summary>
        public WidgetTypes Type
        {
            get { return _Type; }
        }
        public Point Position { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public bool FontBold { get; set; }
        public int LineSpan { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public string DefaultText { get; set; }
        public string BackImage { get; set; }

        public SimulaDisplay.UControls.TimerFormat TimerStyle { get; set; }
        public bool TimerInChinese { get; set; }

        public ScrollSpeed Speed { get; set; }

        public VTMResource Resource { get; set; }

        /// <summary>
        /// Defaults give a 200 by 100 region at the top-left corner with black text on a
        /// transparent background, with no text, no image and no resource.
        /// </summary>
        public Widget(WidgetTypes type)
        {
            _Type = type;
            Position = new Point(0, 0);
            Width = 200;
            Height = 100;
            FontName = "宋体";
            FontSize = 24;
            FontBold = false;
            LineSpan = 5;
            BackColor = Color.Transparent;
            ForeColor = Color.Black;
            DefaultText = "";
            BackImage = "";

            TimerStyle = SimulaDisplay.UControls.TimerFormat.Normal;
            TimerInChinese = true;
            Speed = ScrollSpeed.Normal;
            Resource = null;
        }

        /// <summary>
        /// Builds a control for Type: MAIN, TEXT, SCROLL and TIMER each get their own class, and
        /// every other type falls to a PictureBox showing BackImage. Fonts use GraphicsUnit.Pixel,
        /// so FontSize is a pixel height, unlike the point-sized Arial on setup Labels.
        /// </summary>
        public Control CreateObject(Control parent)
        {
            Control control;
            if (_Type == WidgetTypes.WIDGET_TYPE_MAIN)
            {
                control = new SimulaDisplay.UControls.VTM2();
                control.Padding = new Padding(2);
                control.BackColor = BackColor;
                control.BackgroundImageLayout = ImageLayout.Stretch;
                control.ForeColor = ForeColor;
                control.Font = new Font(FontName, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
                (control as SimulaDisplay.UControls.VTM2).LineSpace = LineSpan;
                (control as SimulaDisplay.UControls.VTM2).ResetStyles();
            }
            else if (_Type == WidgetTypes.WIDGET_TYPE_TEXT)
            {
                control = new System.Windows.Forms.Label();
                control.Text = DefaultText;
                control.BackColor = BackColor;
                control.ForeColor = ForeColor;
                control.Font = new Font(FontName, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
                (control as Label).AutoSize = false;
                (control as Label).TextAlign = ContentAlignment.MiddleCenter;
            }
            else if (_Type == WidgetTypes.WIDGET_TYPE_SCROLL)
            {
                control = new ScrollText();
                control.BackColor = BackColor;
                control.ForeColor = ForeColor;
                control.Font = new Font(FontName, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
                control.Text = DefaultText;
                (control as ScrollText).Speed = Speed;
            }
            else if (_Type == WidgetTypes.WIDGET_TYPE_TIMER)
            {
                control = new SimulaDisplay.UControls.TimerLabel();
                control.Font = new Font(FontName, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
                (control as SimulaDisplay.UControls.TimerLabel).Format = TimerStyle;
                control.BackColor = BackColor;
                control.ForeColor = ForeColor;
            }
            else
            {
                control = new System.Windows.Forms.PictureBox();
                // A RES: path with a Resource takes the image from the resource bytes; if the path
                // is also an existing file, the file image is loaded afterwards and replaces it.
                string target_path = Config.GetAbsolutePath(BackImage);
                if (target_path.StartsWith("RES:") && Resource != null)
                {
                    Image bmImage = Image.FromStream(new System.IO.MemoryStream(Resource.ResStream));
                    // Copying into a new Bitmap and disposing the original frees the source
                    // stream, which an image from Image.FromStream needs kept open for its
                    // lifetime.
                    Image newImage = new Bitmap(bmImage);
                    bmImage.Dispose();
                    control.BackgroundImage = newImage;
                    control.BackgroundImageLayout = ImageLayout.Stretch;
                }
                if (System.IO.File.Exists(target_path))
                {
                    Image bmImage = Image.FromFile(target_path);
                    // The same copy releases the lock Image.FromFile keeps on the file.
                    Image newImage = new Bitmap(bmImage);
                    bmImage.Dispose();
                    control.BackgroundImage = newImage; 
                    control.BackgroundImageLayout = ImageLayout.Stretch; 
                }

            }

            // A null parent leaves the control unattached for the caller to add.
            control.Parent = parent;
            control.Location = Position;
            control.Width = Width;
            control.Height = Height;

            return control;
        }

        /// <summary>
        /// Makes the editor placeholder: a bordered Label titled with the type's display name, at
        /// this Widget's bounds. Tag = this is what SimulaSetupForm casts back to Widget to read
        /// the type and to write bounds in SaveConfig.
        /// </summary>
        public Label CreateSetupObject(Control parent)
        {
            Label control = new System.Windows.Forms.Label();
            control.AutoSize = false;
            control.Font = new Font("Arial", 16, FontStyle.Regular);
            control.TextAlign = ContentAlignment.MiddleCenter;
            control.Parent = parent;
            control.Location = Position;
            control.Width = Width;
            control.Height = Height;
            control.BorderStyle = BorderStyle.FixedSingle;
            control.Text = Widget.Widget_Names[(int)Type];
            control.BackColor = SystemColors.Control;
            control.Tag = this;
            return control;
        }

        public void DoSetup()
        {

        }

    }
}
