/*
 * Holds the display layout and reads it from or writes it to an XML file that sits beside the
 * assembly by default. Load reads a header line, then resources, size, colours, widgets, screen
 * saver settings and the comments path, rebuilding the public properties and the widget list in
 * place. Save builds the same tree and can embed each background image as a base64 resource.
 * Resources are written after widgets but read before them, so the "RES:" ids in widget BackImage
 * elements can be matched on load. Static helpers convert colours and paths so that saved files
 * can be read back.
 */
namespace SimulaDisplay
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;

    using SimulaDisplay.UControls;

    /// <summary>
    /// An embedded binary item kept in the configuration, such as an image that Save re-encodes as
    /// JPEG and stores under a "RES:ImageN" id.
    /// </summary>
    public class VTMResource
    {
        /// <summary>
        /// "IMG" for images that File2Resource encodes from a file; a copied resource keeps its
        /// earlier type.
        /// </summary>
        public string ResType;
        /// <summary>
        /// The "RES:..." key that widget BackImage values are matched against in Load.
        /// </summary>
        public string ResId;
        /// <summary>
        /// The byte count recorded at save time, read back from the Size element; Load takes the
        /// bytes themselves from Data.
        /// </summary>
        public long ResSize;
        public byte[] ResStream;
    }

    //应用配置类
    public class Config
    {
        /// <summary>
        /// The default file path, built in the constructor and used whenever Load or Save gets a
        /// null path.
        /// </summary>
        private string _cfgFile;
        /// <summary>
        /// The one list returned by Widgets; Load clears and refills it in place, so callers
        /// holding the reference see the new contents.
        /// </summary>
        private List<Widget> _Widgets;

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        //public vars
        public List<VTMResource> VResources { get; set; }

        //整个显示区域大小
        public int Whole_width { get; set; }
        public int Whole_height { get; set; }
        public Color back_color { get; set; }
        public string back_image { get; set; }

        /// <summary>
        /// Returns the live list, not a copy, so callers add or remove widgets directly.
        /// </summary>
        public List<Widget> Widgets { get { return this._Widgets; } }

        //Screen sauver configuration
        public string AdSourcePath { get; set; }

        public bool SrcsaverFullscreen { get; set; }

        public string CommentsRecPath { get; set; }

        /// <summary>
        /// Finds a top-level window by its title, trying a second title if the first is not found,
        /// and sends it the message synchronously; if neither window exists, nothing is sent and no
        /// error is raised.
        /// </summary>
        public static void SendMessage2Host(int wMsg, int wParam, int lParam)
        {
            IntPtr h = FindWindow(null, "CYREVO Echo - Universial Driver");
            if (h == IntPtr.Zero)
            {
                h = FindWindow(null, "DEN-500B Driver");
            }

            if (h != IntPtr.Zero)
            {
                SendMessage(h, wMsg, wParam, lParam);
            }
        }

        //convert color from string
        public static Color StringToColor(string colorStr)
        {
            // Every failure path ends in Black, including a null argument, because the exception
            // it causes is caught below.
            Color c;
            try
            {
                if (colorStr.StartsWith("#"))
                {
                    colorStr = colorStr.Substring(1);
                }

                // A known colour name is never read as hex digits, so "Yellow" and "Red" stay names.
                bool named = Color.FromName(colorStr).IsKnownColor;
                // Six hex digits give RGB with full alpha, for example "#1E90FF" gives 30, 144,
                // 255.
                if (!named && colorStr.Length == 6)
                {
                    //not color name, is color # value
                    int r, g, b;
                    r = int.Parse(colorStr.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                    g = int.Parse(colorStr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    b = int.Parse(colorStr.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                    c = Color.FromArgb(r, g, b);
                }
                else if (!named && colorStr.Length == 3)
                {
                    //not color name, is color # value
                    int r, g, b;
                    // A short form digit is scaled by 17, so "F" gives 255 and "#FFF" is white.
                    r = int.Parse(colorStr.Substring(0, 1), System.Globalization.NumberStyles.HexNumber) * 17;
                    // For example "#F80" gives 255, 136, 0.
                    g = int.Parse(colorStr.Substring(1, 1), System.Globalization.NumberStyles.HexNumber) * 17;
                    b = int.Parse(colorStr.Substring(2, 1), System.Globalization.NumberStyles.HexNumber) * 17;
                    c = Color.FromArgb(r, g, b);
                }
                else if (!named && colorStr.Length == 8)
                {
                    // The AARRGGBB form that Color.Name gives a colour made from ARGB values.
                    c = Color.FromArgb(int.Parse(colorStr, System.Globalization.NumberStyles.HexNumber));
                }
                else
                {
                    // Names such as "Red" resolve here; an unknown name yields a colour whose ARGB
                    // value is 0, which is replaced by Black.
                    c = Color.FromName(colorStr);
                    if (c.ToArgb() == 0)
                        c = Color.Black;
                }
            }
            catch
            {
                c = Color.Black;
            }
            return c;
        }

        public static string GetRootPath()
        {
            // This assumes the assembly file is named SimulaDisplay.dll. The result keeps its
            // trailing directory separator, for example "C:\App\SimulaDisplay.dll" becomes "C:\App\".
            return Assembly.GetExecutingAssembly().Location.Replace(Path.DirectorySeparatorChar + "SimulaDisplay.dll", Path.DirectorySeparatorChar.ToString());
        }

        /// <summary>
        /// Strips the application root and puts ".\" in its place, for example "C:\App\img\a.png"
        /// becomes ".\img\a.png"; paths outside the root are returned unchanged, and
        /// GetAbsolutePath reverses the change.
        /// </summary>
        public static string GetRelativePath(string p)
        {
            string t = p;
            string rp = GetRootPath();
            if (t.StartsWith(rp))
            {
                t = t.Replace(rp, ".\\");
            }

            return t;
        }

        /// <summary>
        /// Paths that do not start with ".\" are returned unchanged, so absolute paths pass
        /// through.
        /// </summary>
        public static string GetAbsolutePath(string p)
        {
            string t = p;
            string rp = GetRootPath();
            if (t.StartsWith(".\\"))
            {
                // Replace also rewrites any later ".\" inside the path, not just the leading one;
                // the path's backslashes then become this system's directory separator.
                t = t.Replace(".\\", rp).Replace('\\', Path.DirectorySeparatorChar);
            }

            return t;
        }

        /// <summary>
        /// Sets defaults that stay in force for any element a later Load does not find.
        /// </summary>
        public Config()
        {
            VResources = new List<VTMResource>();

            _Widgets = new List<Widget>();
            Whole_width = 1024;
            Whole_height = 640;
            back_color = Color.White;
            back_image = "";
            AdSourcePath = ".\\resource\\ads";
            SrcsaverFullscreen = false;

            _cfgFile = Assembly.GetExecutingAssembly().Location;
            // The default configuration and comments files are placed in the assembly's own
            // directory by replacing the file name.
            _cfgFile = _cfgFile.Replace("SimulaDisplay.dll", "SimulaConfig.xml");
            CommentsRecPath = _cfgFile.Replace("SimulaConfig.xml", "comments.rec");
        }

        //load
        public void Load(string cfgFile)
        {
            //cfgFile maybe null
            if (cfgFile == null)
            {
                // A null argument falls back to the default file beside the assembly.
                cfgFile = _cfgFile;
            }

            if (!File.Exists(cfgFile))
            {
                MessageBox.Show(
                    string.Format("Config file {0} do not exists!", cfgFile),
                    "CYREVO Simula Display",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Returning here leaves every property as it was before the call.
                return;
            }

            XElement xfile = null;

            using (FileStream f = new FileStream(cfgFile, FileMode.Open, FileAccess.Read))
            {
                using (TextReader tr = new StreamReader(f))
                {
                    // The first line must be the exact header comment that Save writes; the line
                    // is consumed here, so the XML reader starts after it.
                    if (tr.ReadLine() != "<!--CYREVO Simula Display Configuration File-->")
                    {
                        MessageBox.Show("不是有效的VTM模板文件!", "CYREVO Echo");

                        tr.Close();

                        return;
                    }

                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs are refused and no resolver is set, so the reader does not fetch
                    // external entities.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    settings.IgnoreWhitespace = true;
                    using (XmlReader xr = XmlReader.Create(tr, settings))
                    {
                        xfile = XElement.Load(xr);
                    }

                    tr.Close();
                }
            }

            //Resources first
            XElement oResources = xfile.Element("Resources");
            // Resources are rebuilt before widgets so the lookup by ResId below can find them;
            // each Resource needs Id, Type, Size and Data, or Element returns null and reading its
            // Value throws.
            this.VResources.Clear();
            if (oResources != null)
            {
                foreach (XElement oRes in oResources.Elements())
                {
                    VTMResource res = new VTMResource();
                    res.ResId = oRes.Element("Id").Value;
                    res.ResType = oRes.Element("Type").Value;
                    res.ResSize = long.Parse(oRes.Element("Size").Value);
                    res.ResStream = Convert.FromBase64String(oRes.Element("Data").Value);
                    this.VResources.Add(res);
                }
            }

            // Width and Height are required; BackColor and BackImage keep their current values
            // when absent.
            Whole_width = int.Parse(xfile.Element("Width").Value);
            Whole_height = int.Parse(xfile.Element("Height").Value);
            if (xfile.Element("BackColor") != null)
            {
                // Colours are read back with StringToColor, which pairs with Color.Name in Save:
                // a known name, or AARRGGBB for a colour made from ARGB values.
                back_color = StringToColor(xfile.Element("BackColor").Value);
            }

            if (xfile.Element("BackImage") != null)
            {
                back_image = xfile.Element("BackImage").Value;
            }

            //Load Widgets
            XElement widgets = xfile.Element("Widgets");
            // Each widget needs Type, Left, Top, Width and Height; every other element is optional
            // and leaves the widget's own default.
            _Widgets.Clear();
            if (widgets != null)
            {
                foreach (XElement xel in widgets.Elements())
                {
                    // Type, TimerStyle and Speed are stored as enum member names, matching how
                    // Save writes them.
                    WidgetTypes wt = (WidgetTypes)Enum.Parse(typeof(WidgetTypes), xel.Element("Type").Value);
                    Widget widget = new Widget(wt);
                    widget.Position = new Point(int.Parse(xel.Element("Left").Value), int.Parse(xel.Element("Top").Value));
                    widget.Width = int.Parse(xel.Element("Width").Value);
                    widget.Height = int.Parse(xel.Element("Height").Value);

                    if (xel.Element("FontName") != null)
                    {
                        widget.FontName = xel.Element("FontName").Value;
                    }

                    if (xel.Element("FontSize") != null)
                    {
                        widget.FontSize = int.Parse(xel.Element("FontSize").Value);
                    }

                    if (xel.Element("FontBold") != null)
                    {
                        widget.FontBold = bool.Parse(xel.Element("FontBold").Value);
                    }

                    if (xel.Element("LineSpan") != null)
                    {
                        widget.LineSpan = int.Parse(xel.Element("LineSpan").Value);
                    }

                    if (xel.Element("BackColor") != null)
                    {
                        widget.BackColor = StringToColor(xel.Element("BackColor").Value);
                    }

                    if (xel.Element("ForeColor") != null)
                    {
                        widget.ForeColor = StringToColor(xel.Element("ForeColor").Value);
                    }

                    if (xel.Element("LineSpan") != null)
                    {
                        widget.LineSpan = int.Parse(xel.Element("LineSpan").Value);
                    }

                    if (xel.Element("DefaultText") != null)
                    {
                        widget.DefaultText = xel.Element("DefaultText").Value;
                    }

                    if (xel.Element("BackImage") != null)
                    {
                        widget.BackImage = xel.Element("BackImage").Value;
                        if (widget.BackImage.StartsWith("RES:"))
                        {
                            // If no resource has this id, FirstOrDefault leaves Resource null
                            // while BackImage keeps the "RES:" string.
                            widget.Resource = this.VResources.Where(o => o.ResId == widget.BackImage).FirstOrDefault();
                        }
                    }

                    if (xel.Element("TimerStyle") != null)
                    {
                        widget.TimerStyle = (TimerFormat)Enum.Parse(typeof(TimerFormat), xel.Element("TimerStyle").Value);
                    }

                    if (xel.Element("TimerInChinese") != null)
                    {
                        widget.TimerInChinese = bool.Parse(xel.Element("TimerInChinese").Value);
                    }

                    if (xel.Element("Speed") != null)
                    {
                        widget.Speed = (ScrollSpeed)Enum.Parse(typeof(ScrollSpeed), xel.Element("Speed").Value);
                    }

                    _Widgets.Add(widget);
                }
            }

            //Load Screen-Saver
            XElement scrsaver = xfile.Element("ScreenSaver");
            // Missing screen saver values keep the constructor's defaults.
            if (scrsaver != null)
            {
                if (scrsaver.Element("AdSourcePath") != null)
                {
                    AdSourcePath = scrsaver.Element("AdSourcePath").Value;
                }

                if (scrsaver.Element("Fullscreen") != null)
                {
                    SrcsaverFullscreen = bool.Parse(scrsaver.Element("Fullscreen").Value);
                }
            }

            if (xfile.Element("CommentsRecPath") != null)
            {
                CommentsRecPath = xfile.Element("CommentsRecPath").Value;
            }
        }
        //将文件转换为Resource，返回Resource名
        private string File2Resource(string filname, List<VTMResource> _Resources)
        {
            // Ids follow the order of addition to this save's list, so the background image takes
            // "RES:Image0" and the next image "RES:Image1"; earlier ids are not kept.
            string reid = string.Format("RES:Image{0}", _Resources.Count);

            if (filname.StartsWith("RES:"))
            {
                // An image that is already a resource is copied under the new id, sharing the same
                // byte array, so Save can renumber resources without reading any file.
                VTMResource r = this.VResources.Where(o => o.ResId == filname).FirstOrDefault();
                _Resources.Add(new VTMResource()
                {
                    ResType = r.ResType,
                    ResId = reid,
                    ResSize = r.ResSize,
                    ResStream = r.ResStream
                });
            }
            else
            {
                MemoryStream ms = new MemoryStream();
                //创建图像
                Image img = Image.FromFile(GetAbsolutePath(filname));

                img.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                //finalize bitmap stream
                long memLength = ms.Length;
                _Resources.Add(new VTMResource()
                {
                    ResType = "IMG",
                    ResId = reid,
                    ResSize = memLength,
                    ResStream = ms.ToArray()
                });

                // The image is disposed after encoding, which releases the file that
                // Image.FromFile opened.
                img.Dispose();
            }

            return reid;
        }

        //save 
        public void Save(string cfgFile = null, bool allInRes = true)
        {
            //allInRes=true, save all image resource in RES.
            List<VTMResource> _Resources = new List<VTMResource>();

            //整个配置区作为root	
            XDocument xdoc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                new XComment("CYREVO Simula Display Configuration File"));

            XElement xcfg = new XElement("Configuration"); //Configuration

            xcfg.Add(new XElement("Version", "1.0"));    //version
            xcfg.Add(new XElement("Width", Whole_width));   //width
            xcfg.Add(new XElement("Height", Whole_height));  //height
            // Color.Name gives a known name or AARRGGBB hex, both of which StringToColor accepts.
            xcfg.Add(new XElement("BackColor", back_color.Name)); //Background color
            if (back_image != null)
            {
                // An empty background image is written as an empty element and is not embedded.
                if (allInRes && back_image.Length > 0)
                {
                    string id = this.File2Resource(back_image, _Resources);
                    xcfg.Add(new XElement("BackImage", id));
                }
                else
                {
                    xcfg.Add(new XElement("BackImage", back_image));
                }
            }

            //widgets
            XElement xwgtset = new XElement("Widgets");
            // Every optional element that Load accepts is always written, so a saved file restores
            // all widget settings.
            foreach (Widget wgt in this.Widgets)
            {
                XElement xwgt = new XElement("Widget");
                xwgt.Add(new XElement("Type", wgt.Type.ToString()));    //type
                xwgt.Add(new XElement("Left", wgt.Position.X)); //left
                xwgt.Add(new XElement("Top", wgt.Position.Y));  //top
                xwgt.Add(new XElement("Width", wgt.Width)); //width
                xwgt.Add(new XElement("Height", wgt.Height));   //height

                xwgt.Add(new XElement("FontName", wgt.FontName));    //Font name
                xwgt.Add(new XElement("FontSize", wgt.FontSize));    //Font size
                xwgt.Add(new XElement("FontBold", wgt.FontBold));    //Font Bold

                xwgt.Add(new XElement("BackColor", wgt.BackColor.Name));   //Back color
                xwgt.Add(new XElement("ForeColor", wgt.ForeColor.Name));   //Fore color

                xwgt.Add(new XElement("LineSpan", wgt.LineSpan));    //LineSpan
                xwgt.Add(new XElement("DefaultText", wgt.DefaultText));  //Default Text

                xwgt.Add(new XElement("TimerStyle", wgt.TimerStyle.ToString()));    //Timer
                xwgt.Add(new XElement("TimerInChinese", wgt.TimerInChinese));    //Timer

                xwgt.Add(new XElement("Speed", wgt.Speed));  //Scrolling widget speed

                // An empty or null BackImage is written as is, and only non-empty values are
                // embedded when allInRes is set.
                if (wgt.BackImage != null && wgt.BackImage.Length > 0)
                {
                    if (allInRes)
                    {
                        string id = this.File2Resource(wgt.BackImage, _Resources);
                        xwgt.Add(new XElement("BackImage", id));    //Back Image
                    }
                    else
                    {
                        xwgt.Add(new XElement("BackImage", wgt.BackImage));    //Back Image
                    }
                }
                else
                {
                    xwgt.Add(new XElement("BackImage", wgt.BackImage));    //Back Image
                }

                xwgtset.Add(xwgt);
            }

            xcfg.Add(xwgtset);  //widgets

            //screen saver
            XElement xscrsaver = new XElement("ScreenSaver");
            xscrsaver.Add(new XElement("Fullscreen", this.SrcsaverFullscreen));
            xscrsaver.Add(new XElement("AdSourcePath", this.AdSourcePath));
            xcfg.Add(xscrsaver);

            //comments rec path
            XElement xcrp = new XElement("CommentsRecPath", CommentsRecPath);
            xcfg.Add(xcrp);

            //resource section
            if (_Resources.Count > 0)
            {
                //包含内嵌图片
                XElement xress = new XElement("Resources");
                foreach (VTMResource res in _Resources)
                {
                    XElement xres = new XElement("Resource");
                    xres.Add(new XElement("Type", res.ResType));
                    xres.Add(new XElement("Id", res.ResId));
                    xres.Add(new XElement("Size", res.ResSize));
                    xres.Add(new XElement("Data", Convert.ToBase64String(res.ResStream)));

                    xress.Add(xres);
                }

                xcfg.Add(xress);    //resources
            }

            // XDocument.ToString omits the XML declaration, so the first line written is the
            // header comment that Load checks.
            xdoc.Add(xcfg);

            FileStream f = null;
            TextWriter tw = null;

            if (cfgFile == null)
            {
                cfgFile = _cfgFile;
            }

            try
            {
                // FileMode.Create replaces any existing file.
                f = new FileStream(cfgFile, FileMode.Create, FileAccess.Write);
                tw = new StreamWriter(f);
                string content = xdoc.ToString();
                tw.Write(content);
            }
            catch (Exception e)
            {
                // Failures are reported to the user and not thrown, so the caller cannot tell
                // whether the save succeeded.
                MessageBox.Show(
                    string.Format("Save configuration failed.\nFile {0}\nError: {1}", cfgFile, e.Message),
                    "Simula Display",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                if (tw != null)
                {
                    // Closing the writer also closes the underlying FileStream.
                    tw.Close();
                    tw = null;
                }

                if (f != null)
                {
                    f = null;
                }
            }
        }

        /// <summary>
        /// Scans the widgets in order and returns true at the first one of the given type, or false
        /// if the list is empty or has no match.
        /// </summary>
        public bool ContainWidget(WidgetTypes wt)
        {
            foreach (Widget w in this.Widgets)
            {
                if (w.Type == wt)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
