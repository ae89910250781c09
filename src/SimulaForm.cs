/*
 * Builds a borderless, topmost display window from a Config object: a background image or colour,
 * one control per configured widget, and a screensaver picture view. The constructor remembers the
 * text display control (VTM2) and the photo box it finds among the widgets. Public display methods
 * may be called from other threads: each uses Invoke to run on the UI thread, returns early when
 * there is no VTM2, and hands the work to a private *_inner helper. Load installs the mouse hook
 * and turns touch off. AskforFeedback turns touch on only while a modal FeedbackForm is open and
 * stores its result in fb_result. FormClosed closes the touch device and removes the hook.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace SimulaDisplay
{
	public class SimulaForm : Form
	{
		const int DEN500B_WIDTH = 1024;
		const int DEN500B_HEIGHT = 600;

		#region 鼠标钩子
		//安装鼠标钩子
		[DllImport("mouselk.dll", CharSet = CharSet.Auto)]
		public static extern bool InstallHook();

		//卸载鼠标钩子
		[DllImport("mouselk.dll", CharSet = CharSet.Auto)]
		public static extern bool UnInstallHook();
		#endregion

		//显示屏保图片
		private SimulaDisplay.UControls.Picview pw;
		//当前显示信息控件
		private SimulaDisplay.UControls.VTM2 vtm;
		//显示照片
		public PictureBox photo;
		//反馈结果
		public string fb_result;
		//反馈记录路径
		private string rec_path;

		private IContainer components = null;

		/// <summary>
		/// Widgets are created before the screensaver so that vtm is already known when the
		/// screensaver is sized. The screensaver is added last and brought to front, so when
		/// visible it covers the widgets.
		/// </summary>
		public SimulaForm(Config cfg)
		{
			InitializeComponent();
			//开启双缓冲，以防止图片闪烁
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			// fb_result keeps this initial value until AskforFeedback replaces it with a dialog
			// result.
			fb_result = "3";
			vtm = null;
			photo = null;

			this.Width = cfg.Whole_width;					//窗口总宽度
			this.Height = cfg.Whole_height;					//窗口总高度

			#region 初始化背景
			// An empty back_image selects the plain background colour instead of an image.
			if (cfg.back_image != "")
			{
				#region 背景获取
				Image bg_image = null;
				string realpath = Config.GetAbsolutePath(cfg.back_image);
				// A "RES:" path is matched against cfg.VResources by the unresolved back_image id;
				// if no resource matches, bg_image stays null and no background image is shown.
				if (realpath.StartsWith("RES:"))
				{
					VTMResource res = cfg.VResources.Where(o => o.ResId == cfg.back_image).FirstOrDefault();
					if (res != null)
					{
						// The decoded image is copied into a new Bitmap and the original disposed,
						// so the form's background does not depend on the MemoryStream or file
						// that GDI+ decoded it from.
						Image tmp_img = Image.FromStream(new MemoryStream(res.ResStream));
						bg_image = new Bitmap(tmp_img);
						tmp_img.Dispose();
					}
				}
				else
				{
					Image tmp_img = Image.FromFile(realpath);
					bg_image = new Bitmap(tmp_img);
					tmp_img.Dispose();
				}
				#endregion
				this.BackgroundImage = bg_image;
				this.BackgroundImageLayout = ImageLayout.Tile;		//充满式为拉伸，平铺式为Tile，相当于原来的拉伸
			}
			else
			{
				this.BackColor = cfg.back_color;						//背景色
			}
			#endregion

			#region 初始化控件

			#region 显示图片区
			// Every widget forwards clicks to SimulaForm_Click. If several widgets are VTM2
			// controls, the last one becomes vtm. A photo widget that is not a PictureBox leaves
			// photo null.
			foreach (Widget wid in cfg.Widgets)
			{
				Control ctl = wid.CreateObject(null);
				ctl.Click += SimulaForm_Click;
				this.Controls.Add(ctl);
				if (ctl is SimulaDisplay.UControls.VTM2)
				{
					vtm = ctl as SimulaDisplay.UControls.VTM2;
				}
				if (wid.Type == WidgetTypes.WIDGET_TYPE_PHOTO)
				{
					photo = ctl as PictureBox;
				}
			}
			#endregion

			#region 屏保
			pw = new SimulaDisplay.UControls.Picview();
			pw.ImagePath = Config.GetAbsolutePath(cfg.AdSourcePath);
			pw.effect = -1;
			pw.Left = 0;
			pw.Top = 0;
			pw.Width = this.Width;
			pw.Height = this.Height;
			// The screensaver fills the whole form unless the config turns off fullscreen and a
			// VTM2 exists; in that case it takes the VTM2's bounds.
			if (!cfg.SrcsaverFullscreen && vtm != null)
			{
				pw.Left = vtm.Left;
				pw.Top = vtm.Top;
				pw.Width = vtm.Width;
				pw.Height = vtm.Height;
			}
			this.Controls.Add(pw);
			pw.BringToFront();
			pw.Visible = false;
			pw.Click += SimulaForm_Click;
			#endregion
			#endregion

			rec_path = cfg.CommentsRecPath;
		}

		private void bgForm_Activated(object sender, EventArgs e)
		{
		}

		#region 显示与主框体交互
		/// <summary>
		/// Shows a centred modal dialog with the demo text and blocks until the user closes it.
		/// </summary>
		public void Preview()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Text = "预览";
			MinimizeBox = false;
			MaximizeBox = false;
			if (vtm != null)
			{
				vtm.Lines = Demo_Lines;
				vtm.xLines = Demo_xLines;
			}
			StartPosition = FormStartPosition.CenterScreen;
			this.ShowDialog();
		}

		public void ShowNormal()
		{
			// The window is shown first and then moved onto the bounds of the first non-primary
			// screen.
			if (Screen.AllScreens.Count() <= 1) return;		//兼容1屏模式
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			if (vtm != null)
			{
				vtm.ResetLines(true);
			}
			Show();
			foreach (Screen s in Screen.AllScreens)
			{
				if (s.Primary) continue;
				DesktopBounds = s.Bounds;
				return;
			}
		}

		//屏保是否显示
		public bool Idle
		{
			// True while the screensaver is visible; the setter switches to the UI thread when
			// needed.
			get
			{
				return pw.Visible;
			}
			set
			{
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker(() => { pw.Visible = value; }));
					return;
				}
				pw.Visible = value;
			}
		}

		public void ShowImage(string fileName)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { ShowImage(fileName); }));
				return;
			}
			// Errors from loading the image are swallowed, so a bad path leaves the display as it
			// was.
			if (vtm != null)
			{
				try
				{
					vtm.ShowImage(Config.GetAbsolutePath(fileName));
				}
				catch (Exception)
				{
				}
			}
		}

		//显示照片
		public void ShowPhoto(string fileName)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { ShowPhoto(fileName); }));
				return;
			}
			if (photo != null)
			{
				try
				{
					// The old background is disposed only after the new one is assigned, so the
					// PictureBox never holds a disposed image.
					Image tmp_img = Image.FromFile(Config.GetAbsolutePath(fileName));
					Image img = new Bitmap(tmp_img);
					tmp_img.Dispose();
					Image old = photo.BackgroundImage;
					photo.BackgroundImage = img;
					if (old != null) old.Dispose();
				}
				catch (Exception)
				{
				}
			}
		}

		//显示文字图片
		public void ShowTextFile(string fileName)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { ShowTextFile(fileName); }));
				return;
			}
			List<string> lines = new List<string>();
			// The file is read with code page 936. Unlike ShowImage, a read failure is not caught
			// and reaches the caller through Invoke.
			System.IO.StreamReader inifile = new System.IO.StreamReader(Config.GetAbsolutePath(fileName), System.Text.Encoding.GetEncoding(936));
			while (inifile.Peek() > -1)
			{
				lines.Add(inifile.ReadLine());
			}
			inifile.Close();
			// VTM2 needs LINE_COUNT entries in both columns, so the lines are padded with "".
			while (lines.Count < SimulaDisplay.UControls.VTM2.LINE_COUNT) lines.Add("");
			if (vtm != null)
			{
				SetLines_inner(lines.ToArray());
				// The text fills the first column and the second column is cleared. For example, a
				// 3-line file gets empty strings appended until it has LINE_COUNT entries.
				SetxLines_inner(Enumerable.Repeat("", SimulaDisplay.UControls.VTM2.LINE_COUNT).ToArray());
			}
		}

		//清除所有显示栏
		public void ClearAll()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { ClearAll(); }));
				return;
			}
			if (vtm != null)
			{
				vtm.ResetLines(true);			//不影响倍高倍宽属性
				vtm.ResetStyles();
			}
		}

		//单行显示
		private void SetLine_inner(int line_no, string text)
		{
			vtm.HideImage();
			string[] lines = vtm.Lines;
			if (line_no < 1 || lines.Length < line_no) return;
			lines[line_no - 1] = text;
			vtm.Lines = lines;
		}
		public void SetLine(int line_no, string text)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { SetLine(line_no, text); }));
				return;
			}
			if (vtm != null)
				SetLine_inner(line_no, text);
		}

		//多行显示
		private void SetLines_inner(string[] texts)
		{
			vtm.Lines = texts;
			vtm.HideImage();
		}
		public void SetLines(string[] texts)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { SetLines(texts); }));
				return;
			}
			if (vtm != null)
				SetLines_inner(texts);
		}

		//单行显示
		private void SetxLine_inner(int line_no, string text)
		{
			vtm.HideImage();
			string[] lines = vtm.xLines;
			if (line_no < 1 || lines.Length < line_no) return;
			lines[line_no - 1] = text;
			vtm.xLines = lines;
		}
		public void SetxLine(int line_no, string text)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { SetxLine(line_no, text); }));
				return;
			}
			if (vtm != null)
				SetxLine_inner(line_no, text);
		}

		private void SetxLines_inner(string[] texts)
		{
			vtm.HideImage();
			vtm.xLines = texts;
		}
		public void SetxLines(string[] texts)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { SetxLines(texts); }));
				return;
			}
			if (vtm != null)
			{
				SetxLines_inner(texts);
			}
		}

		//动态修改显示样式
		private void SetLineStyle_inner(int line_no, string style_string)
		{
			vtm.HideImage();
			vtm.SetLineStyle(line_no, style_string);
		}
		public void SetLineStyle(int line_no, string style_string)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { SetLineStyle(line_no, style_string); }));
				return;
			}
			if (vtm != null)
				SetLineStyle_inner(line_no, style_string);
		}

		public void ResetLineStyles()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { ResetLineStyles(); }));
				return;
			}
			if (vtm != null)
			{
				vtm.ResetStyles();
			}
		}

		public void SetDrawStyle(string style_string)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { SetDrawStyle(style_string); }));
				return;
			}
			if (vtm != null)
			{
				vtm.SetDrawStyle(style_string);
			}
		}
		#endregion

		public void AskforFeedback(string EmpId, string photo_path, string prompt, string title, int style, int delay)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(() => { AskforFeedback(EmpId, photo_path, prompt, title, style, delay); }));
				return;
			}
			// Order matters: hide the screensaver and enable touch, then drop TopMost so the
			// dialog can appear above this window. ShowDialog blocks, even a caller on another
			// thread waiting in Invoke, until the dialog closes. Afterwards the result is stored,
			// touch is disabled and TopMost is restored.
			Idle = false;
			EnableTouchPanel(true);
			FeedbackForm ff = new FeedbackForm(this);
			ff.Init(rec_path, EmpId, photo_path, prompt, title, style, delay);
			TopMost = false;
			Activate();
			ff.ShowDialog();
			fb_result = ff.result;
			ff.Dispose();
			EnableTouchPanel(false);
			TopMost = true;
		}

		private void SimulaForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (touchDevice != IntPtr.Zero)
			{
				CloseDevice(touchDevice);
				touchDevice = IntPtr.Zero;
			}
			UnInstallHook();
		}
		/// <summary>
		/// The mouse hook lives from Load to FormClosed, where it is removed together with the
		/// touch device, which the next form's Load looks up again.
		/// </summary>
		private void SimulaForm_Load(object sender, EventArgs e)
		{
			InstallHook();
			EnableTouchPanel(false);
		}
		private void SimulaForm_Click(object sender, EventArgs e)
		{
			// "%{TAB}" is the SendKeys notation for Alt+Tab, so a click switches to another window
			// instead of keeping focus here.
			SendKeys.Send("%{TAB}");
		}

		#region 触屏
		//设备队列
		static IntPtr touchDevice = IntPtr.Zero;
		//回调函数枚举设备
		public delegate bool EnumerateTouchscreenCallback(IntPtr pContext, string szSymbolicName, int nType);
		//打开设备
		[DllImport("xtkutility.dll")]
		static extern IntPtr CreateDevice(string szSymbolicName);
		//关闭设备
		[DllImport("xtkutility.dll")]
		static extern bool CloseDevice(IntPtr hDevice);
		//启用触屏
		[DllImport("xtkutility.dll")]
		static extern void EnableTouch(IntPtr hDevice, bool bEnable);
		//枚举设备(回调)
		[DllImport("xtkutility.dll")]
		static extern int EnumerateTouchInstance(IntPtr hWnd, IntPtr pContext, SimulaForm.EnumerateTouchscreenCallback pCallbackFunc);
		/// <summary>
		/// Devices are enumerated only while no handle is held. The callback stores the handle that
		/// CreateDevice returns and reports whether opening succeeded.
		/// </summary>
		void EnableTouchPanel(bool Active)
		{
			if (touchDevice == IntPtr.Zero)
			{
				//首次加载
				EnumerateTouchscreenCallback callback = new EnumerateTouchscreenCallback(GetTouchpanel);
				EnumerateTouchInstance(IntPtr.Zero, IntPtr.Zero, callback);
			}
			EnableTouch(touchDevice, Active);

		}
		// 遍历并激活触屏
		static bool GetTouchpanel(IntPtr pContext, string szSymbolicName, int nType)
		{
			touchDevice = CreateDevice(szSymbolicName);
			return (touchDevice != IntPtr.Zero);
		}
		#endregion

		#region 演示数据
		/// <summary>
		/// Used only by Preview; the two arrays pair up entry by entry as the two columns of each
		/// line.
		/// </summary>
		private static string[] Demo_Lines = new string[] { "姓 名", "社保号", "就诊科室", "费用合计", "", "", "", "", "", "" };
		private static string[] Demo_xLines = new string[] { "张三", "1234567890", "外科", "￥666.6", "", "", "", "", "", "" };
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The form starts borderless, topmost, hidden from the taskbar and placed at y=1000, and
		/// the Load, FormClosed and Click handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(911, 439);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 1000);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "SimulaForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "SimulaForm";
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SimulaForm_FormClosed);
			this.Load += new System.EventHandler(this.SimulaForm_Load);
			this.Click += new System.EventHandler(this.SimulaForm_Click);
			this.ResumeLayout(false);
		}
	}
}
