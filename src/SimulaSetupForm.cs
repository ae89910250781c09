/*
 * Lets the user lay out display regions on a panel sized to the configured screen, with each
 * region shown as a placeholder Label whose Tag holds its Widget. The constructor builds the
 * Labels from sim.Cfg, and the Load handler then attaches the mouse handlers and context menu to
 * them; Labels added later are wired the same way by their own handler. Pressing a Label selects
 * it and records the press point, hovering picks a drag or edge-resize mode, and moving with the
 * left button applies that mode. SaveConfig copies each Label's bounds back into its Widget and
 * rebuilds sim.Cfg.Widgets from the panel, and both preview and save-as rely on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SimulaDisplay
{
    /// <summary>
    /// The form holds MainPanel, and every control the code here puts on the panel is a Label made
    /// by Widget.CreateSetupObject. The handlers below cast panel children to Label, and their Tag
    /// to Widget, on that basis.
    /// </summary>
    public class SimulaSetupForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owner passed to the constructor; its Cfg supplies the panel size and widget list and
        /// receives every change made here.
        /// </summary>
        public Simula sim;
        private System.Windows.Forms.Panel MainPanel;
        /// <summary>
        /// Pixel width of the zone along each edge of a Label in which hovering selects a resize
        /// mode instead of dragging; MousePointPosition uses it for all four sides.
        /// </summary>
        private const int Band = 10;					//拉伸控件光标范围宽
        /// <summary>
        /// Floor applied after every resize step in MyMouseMove, so a Label never ends a step
        /// smaller than 10 by 10 pixels.
        /// </summary>
        private const int MinWidth = 10;				//控件最小宽度
        private const int MinHeight = 10;				//控件最小高度
        /// <summary>
        /// Mode chosen while hovering with no button held; it stays fixed during a left-button move
        /// because MyMouseMove only recomputes it when that button is up.
        /// </summary>
        private SimulaSetupForm.EnumMousePointPosition m_MousePointPosition;		//鼠标在控件上的位置
        /// <summary>
        /// Mouse-down point in Label coordinates. Dragging and the top and left edges move the
        /// Label along with the pointer, so the pointer keeps this offset and each delta is
        /// measured from it.
        /// </summary>
        private Point p;								//鼠标点击控件位置
        /// <summary>
        /// Starts at the mouse-down point and is moved to the latest pointer position after each
        /// bottom or right edge step, because those steps grow the Label without moving its origin,
        /// so each step adds only the change since the previous event.
        /// </summary>
        private Point p1;								//拉伸控件大小
        /// <summary>
        /// Label last pressed; the property and hide menu items act on it and return at once while
        /// it is null.
        /// </summary>
        private System.Windows.Forms.Control SelectedWidget = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsScreenSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsAddWidget;
        private System.Windows.Forms.ToolStripMenuItem tsScreenSaverSetup;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem tsWidgetProperty;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsHideWidget;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsPreview;
        private System.Windows.Forms.ToolStripMenuItem tsClose;
        private System.Windows.Forms.ToolStripMenuItem tsLoadModel;
        private System.Windows.Forms.ToolStripMenuItem tsModelSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        /// <summary>
        /// Sizes the panel to the configured screen and adds one setup Label per configured widget,
        /// in list order. Mouse handlers are not attached here; SimulaSetupForm_Load does that for
        /// the Labels present at load time.
        /// </summary>
        public SimulaSetupForm(Simula Creater)
        {
            sim = Creater;
            //
            // Required for Win Form Designer support
            //
            InitializeComponent();
            MainPanel.Width = sim.Cfg.Whole_width;
            MainPanel.Height = sim.Cfg.Whole_height;
            foreach (Widget w in sim.Cfg.Widgets)
            {
                MainPanel.Controls.Add(w.CreateSetupObject(null));
            }
            SelectedWidget = null;
        }

        /// <summary>
        /// Reports whether any Label on the panel carries a Widget of the given type. It is judged
        /// from the live panel rather than sim.Cfg, so unsaved additions and removals count.
        /// Returns false on an empty panel.
        /// </summary>
        public bool ContainWidget(WidgetTypes wt)
        {
            foreach (Control c in MainPanel.Controls)
            {
                Widget w = (Widget)c.Tag;
                if (w.Type == wt)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// initProperty runs first so the Labels from the constructor get their handlers;
        /// maximizing then resizes the form, which lets SimulaSetupForm_Resize place the panel.
        /// </summary>
        private void SimulaSetupForm_Load(object sender, System.EventArgs e)
        {
            initProperty();

            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Classifies a point in Label coordinates against a Band-wide margin on each side: X below
        /// Band is the left column, X above Width minus Band the right column, and the same holds
        /// for Y rows; the middle cell means drag. For a 200 by 100 Label, (5, 50) gives
        /// MouseSizeLeft, (195, 95) gives MouseSizeBottomRight and (100, 50) gives MouseDrag.
        /// </summary>
        private SimulaSetupForm.EnumMousePointPosition MousePointPosition(Size size, MouseEventArgs e)
        {
            if (e.X >= -Band | e.X <= size.Width | e.Y >= -Band | e.Y <= size.Height)
            {
                if (e.X < Band)
                {
                    if (e.Y < Band)
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeTopLeft;
                    else if (e.Y > -Band + size.Height)
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeBottomLeft;
                    else
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeLeft;
                }
                else if (e.X > -Band + size.Width)
                {
                    if (e.Y < Band)
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeTopRight;
                    else if (e.Y > -Band + size.Height)
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeBottomRight;
                    else
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeRight;
                }
                else
                {
                    if (e.Y < Band)
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeTop;
                    else if (e.Y > -Band + size.Height)
                        return SimulaSetupForm.EnumMousePointPosition.MouseSizeBottom;
                    else
                        return SimulaSetupForm.EnumMousePointPosition.MouseDrag;
                }
            }
            else
                return SimulaSetupForm.EnumMousePointPosition.MouseSizeNone;
        }

        /// <summary>
        /// Records the press point in both p and p1 before any move arrives, then marks the sender
        /// as selected. A right-button press also comes through here, so a Label is selected before
        /// its context menu items act on SelectedWidget.
        /// </summary>
        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            p.X = e.X;
            p.Y = e.Y;
            p1.X = e.X;
            p1.Y = e.Y;
            SetSelectWidget(sender as Control);
        }

        /// <summary>
        /// Resets every panel Label to the plain look, then gives the chosen one a 3D border with
        /// bold blue text. Each panel child is cast to Label here.
        /// </summary>
        private void SetSelectWidget(Control control)
        {
            //reset the border of all other widgets
            foreach (Control c in MainPanel.Controls)
            {
                (c as Label).BorderStyle = BorderStyle.FixedSingle;
                (c as Label).Font = new Font("Arial", 16, FontStyle.Regular);
                (c as Label).ForeColor = Color.Black;
            }
            SelectedWidget = control;
            (control as Label).BorderStyle = BorderStyle.Fixed3D;
            (control as Label).Font = new Font("Arial", 16, FontStyle.Bold);
            (control as Label).ForeColor = Color.Blue;
        }

        /// <summary>
        /// Leaving a Label drops the hover mode and restores the arrow cursor, so a resize cursor
        /// is not left showing over the panel.
        /// </summary>
        private void MyMouseLeave(object sender, EventArgs e)
        {
            m_MousePointPosition = SimulaSetupForm.EnumMousePointPosition.MouseSizeNone;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// With the left button held, this applies the mode chosen while hovering; otherwise it
        /// recomputes the mode and sets the matching cursor. Example for the right edge: p1.X is
        /// 195 and the pointer moves to 203, so Width grows by 8 and p1.X becomes 203 for the next
        /// event.
        /// </summary>
        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            Control tsp = sender as Control;
            if (e.Button == MouseButtons.Left)//改变大小
            {
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseDrag:
                        tsp.Left = tsp.Left + e.X - p.X;
                        tsp.Top = tsp.Top + e.Y - p.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        tsp.Height = tsp.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        tsp.Width = tsp.Width + e.X - p1.X;
                        tsp.Height = tsp.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        tsp.Width = tsp.Width + e.X - p1.X;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        tsp.Top = tsp.Top + (e.Y - p.Y);
                        tsp.Height = tsp.Height - (e.Y - p.Y);
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        tsp.Left = tsp.Left + e.X - p.X;
                        tsp.Width = tsp.Width - (e.X - p.X);
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        tsp.Left = tsp.Left + e.X - p.X;
                        tsp.Width = tsp.Width - (e.X - p.X);
                        tsp.Height = tsp.Height + e.Y - p1.Y;
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        tsp.Top = tsp.Top + (e.Y - p.Y);
                        tsp.Width = tsp.Width + (e.X - p1.X);
                        tsp.Height = tsp.Height - (e.Y - p.Y);
                        p1.X = e.X;
                        p1.Y = e.Y;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        tsp.Left = tsp.Left + e.X - p.X;
                        tsp.Top = tsp.Top + (e.Y - p.Y);
                        tsp.Width = tsp.Width - (e.X - p.X);
                        tsp.Height = tsp.Height - (e.Y - p.Y);
                        break;
                    default:
                        break;
                }
                // Applied after every mode, so a fast inward move cannot leave a Label narrower or
                // shorter than the minimum.
                if (tsp.Width < MinWidth)
                    tsp.Width = MinWidth;
                if (tsp.Height < MinHeight)
                    tsp.Height = MinHeight;
            }
            else//鼠标移动到控件边缘，改变光标形状
            {
                // Hover pass: the mode comes from the pointer's spot on this Label. Corners use
                // the two diagonal cursors, NWSE for top-left and bottom-right and NESW for the
                // other two.
                m_MousePointPosition = MousePointPosition(tsp.Size, e);
                switch (m_MousePointPosition)
                {
                    case EnumMousePointPosition.MouseSizeNone:
                        this.Cursor = Cursors.Arrow;
                        break;
                    case EnumMousePointPosition.MouseDrag:
                        this.Cursor = Cursors.SizeAll;
                        break;
                    case EnumMousePointPosition.MouseSizeBottom:
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case EnumMousePointPosition.MouseSizeTop:
                        this.Cursor = Cursors.SizeNS;
                        break;
                    case EnumMousePointPosition.MouseSizeLeft:
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case EnumMousePointPosition.MouseSizeRight:
                        this.Cursor = Cursors.SizeWE;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomLeft:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                    case EnumMousePointPosition.MouseSizeBottomRight:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                    case EnumMousePointPosition.MouseSizeTopLeft:
                        this.Cursor = Cursors.SizeNWSE;
                        break;
                    case EnumMousePointPosition.MouseSizeTopRight:
                        this.Cursor = Cursors.SizeNESW;
                        break;
                }
            }
        }

        /// <summary>
        /// Wires only the Labels present when it is called; Labels added afterwards need the same
        /// four assignments, as AddWidget_Click makes them.
        /// </summary>
        private void initProperty()
        {
            for (int k = 0; k < MainPanel.Controls.Count; k++)
            {
                MainPanel.Controls[k].ContextMenuStrip = contextMenuStrip2;
                MainPanel.Controls[k].MouseDown += new MouseEventHandler(this.MyMouseDown);
                MainPanel.Controls[k].MouseLeave += new EventHandler(this.MyMouseLeave);
                MainPanel.Controls[k].MouseMove += new MouseEventHandler(this.MyMouseMove);
            }
        }

        #region contextmenu
        /// <summary>
        /// Hover classification: none, four edges, four corners, and drag for the interior.
        /// </summary>
        private enum EnumMousePointPosition
        {
            MouseSizeNone,
            MouseSizeRight,
            MouseSizeLeft,
            MouseSizeBottom,
            MouseSizeTop,
            MouseSizeTopLeft,
            MouseSizeTopRight,
            MouseSizeBottomLeft,
            MouseSizeBottomRight,
            MouseDrag,
        }
        #endregion

        /// <summary>
        /// Centres the panel along each axis where the client area is larger, otherwise pins it 10
        /// pixels from that edge. Example: a client 1920 wide and a panel 1024 wide give Left =
        /// (1920 - 1024) / 2 = 448.
        /// </summary>
        private void SimulaSetupForm_Resize(object sender, EventArgs e)
        {
            if (this.ClientSize.Width > MainPanel.Width)
            {
                MainPanel.Left = (this.ClientSize.Width - MainPanel.Width) / 2;
            }
            else MainPanel.Left = 10;
            if (this.ClientSize.Height > MainPanel.Height)
            {
                MainPanel.Top = (this.ClientSize.Height - MainPanel.Height) / 2;
            }
            else MainPanel.Top = 10;

        }

        /// <summary>
        /// Asks the dialog for a type, makes a Widget with the default position and size, and wires
        /// its Label as initProperty would, since Load has already run. BringToFront puts the new
        /// Label above any it overlaps at the origin. The new Widget reaches sim.Cfg only when
        /// SaveConfig rebuilds the list.
        /// </summary>
        private void AddWidget_Click(object sender, System.EventArgs e)
        {
            SetupAddWidgetForm dlg = new SetupAddWidgetForm(this);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Widget objWidget = new Widget(dlg.result);
                Control tsp = objWidget.CreateSetupObject(null);
                MainPanel.Controls.Add(tsp);
                tsp.ContextMenuStrip = contextMenuStrip2;
                tsp.MouseDown += new MouseEventHandler(this.MyMouseDown);
                tsp.MouseLeave += new EventHandler(this.MyMouseLeave);
                tsp.MouseMove += new MouseEventHandler(this.MyMouseMove);
                tsp.BringToFront();
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Removes and disposes the selected Label; because SaveConfig rebuilds the widget list
        /// from the panel, its Widget drops out of the configuration on the next save.
        /// </summary>
        private void HideWidget_Click(object sender, System.EventArgs e)
        {
            Label target = SelectedWidget as Label;
            if (target == null)
                return;
            MainPanel.Controls.Remove(target);
            target.Dispose();
        }

        private void MainPanel_MouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Clears sim.Cfg.Widgets and refills it from the panel children in collection order,
        /// copying each Label's size and location into the Widget held in its Tag, then saves the
        /// configuration. These are the same Widget objects the Labels were made from, so their
        /// other settings carry over.
        /// </summary>
        public void SaveConfig()
        {
            sim.Cfg.Widgets.Clear();
            foreach (Control c in MainPanel.Controls)
            {
                Widget w = (Widget)c.Tag;
                w.Width = c.Width;
                w.Height = c.Height;
                w.Position = c.Location;
                sim.Cfg.Widgets.Add(w);
            }
            sim.Cfg.Save(null, true);
        }

        /// <summary>
        /// Edits the selected Label through WidgetSetupForm and applies the changes only when the
        /// dialog returns OK.
        /// </summary>
        private void WidgetProperty_Click(object sender, System.EventArgs e)
        {
            Label target = SelectedWidget as Label;
            if (target == null)
                return;
            WidgetSetupForm dlg = new WidgetSetupForm();
            dlg.Init(target);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                dlg.UpdateWidgetValues(target);
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Screen saver settings go straight into sim.Cfg on OK; the panel is left as it is.
        /// </summary>
        private void tsScreenSaverSetup_Click(object sender, System.EventArgs e)
        {
            ScrsaverSetupForm dlg = new ScrsaverSetupForm();
            dlg.Init(sim.Cfg);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                dlg.UpdateConfig(sim.Cfg);
            }
            dlg.Dispose();
        }

        /// <summary>
        /// On OK both the configuration and the panel size are updated to the new screen
        /// dimensions.
        /// </summary>
        private void tsScreenSetup_Click(object sender, System.EventArgs e)
        {
            ScreenSetupForm dlg = new ScreenSetupForm();
            dlg.Init(sim.Cfg);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                dlg.UpdateConfig(sim.Cfg);
                MainPanel.Width = sim.Cfg.Whole_width;
                MainPanel.Height = sim.Cfg.Whole_height;
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Saves the current layout first so the preview form, built from sim.Cfg, shows the panel
        /// as it stands; the preview form is disposed once Preview returns.
        /// </summary>
        private void tsPreview_Click(object sender, System.EventArgs e)
        {
            this.SaveConfig();
            SimulaForm previewer = new SimulaForm(sim.Cfg);
            previewer.Preview();
            previewer.Dispose();
        }

        private void tsClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Loads a template file into sim.Cfg and rebuilds the panel from it, with the open dialog
        /// starting in the templets folder under the program root. Cancelling leaves both the panel
        /// and the configuration unchanged.
        /// </summary>
        private void tsLoadModel_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog objOpenFileDialog1 = new OpenFileDialog();
            objOpenFileDialog1.Filter = @"VTM 模板文件(*.vtm)|*.vtm|All files (*.*)|*.*";
            objOpenFileDialog1.InitialDirectory = String.Format(@"{0}resource\templets", Config.GetRootPath());
            if (objOpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                sim.Cfg.Load(objOpenFileDialog1.FileName);
                MainPanel.Width = sim.Cfg.Whole_width;
                MainPanel.Height = sim.Cfg.Whole_height;
                // Old Labels are disposed, which takes them off the panel, before the loaded
                // widgets are added, so initProperty below wires each new Label only once.
                while (MainPanel.Controls.Count > 0) MainPanel.Controls[0].Dispose();
                foreach (Widget w in sim.Cfg.Widgets)
                {
                    MainPanel.Controls.Add(w.CreateSetupObject(null));
                }
                // The previous selection was disposed along with the old Labels, so it is cleared
                // here.
                SelectedWidget = null;
                this.initProperty();
            }
            objOpenFileDialog1.Dispose();
        }

        /// <summary>
        /// Writes the layout to a template file the user picks; cancelling saves nothing.
        /// </summary>
        private void tsModelSaveAs_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog objSaveFileDialog1 = new SaveFileDialog();
            objSaveFileDialog1.Filter = @"VTM 模板文件(*.vtm)|*.vtm|All files (*.*)|*.*";
            objSaveFileDialog1.InitialDirectory = String.Format(@"{0}resource\templets", Config.GetRootPath());
            if (objSaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The panel's current layout is written into sim.Cfg first, as for the preview.
                this.SaveConfig();
                sim.Cfg.Save(objSaveFileDialog1.FileName, true);
            }
            objSaveFileDialog1.Dispose();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns both context menus, which were created with it as their
                // container, so disposing it releases them.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsScreenSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsAddWidget = new System.Windows.Forms.ToolStripMenuItem();
            this.tsScreenSaverSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsLoadModel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsModelSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.tsClose = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsWidgetProperty = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsHideWidget = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.MainPanel.ContextMenuStrip = this.contextMenuStrip1;
            this.MainPanel.Location = new System.Drawing.Point(103, 34);
            this.MainPanel.Margin = new System.Windows.Forms.Padding(4);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(563, 254);
            this.MainPanel.TabIndex = 0;
            this.MainPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainPanel_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsScreenSetup,
            this.toolStripSeparator1,
            this.tsAddWidget,
            this.tsScreenSaverSetup,
            this.toolStripSeparator3,
            this.tsLoadModel,
            this.tsModelSaveAs,
            this.toolStripSeparator4,
            this.tsPreview,
            this.tsClose});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(166, 190);
            // 
            // tsScreenSetup
            // 
            this.tsScreenSetup.Name = "tsScreenSetup";
            this.tsScreenSetup.Size = new System.Drawing.Size(165, 24);
            this.tsScreenSetup.Text = "屏幕属性...";
            this.tsScreenSetup.Click += new System.EventHandler(this.tsScreenSetup_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(162, 6);
            // 
            // tsAddWidget
            // 
            this.tsAddWidget.Name = "tsAddWidget";
            this.tsAddWidget.Size = new System.Drawing.Size(165, 24);
            this.tsAddWidget.Text = "添加窗口...";
            this.tsAddWidget.Click += new System.EventHandler(this.AddWidget_Click);
            // 
            // tsScreenSaverSetup
            // 
            this.tsScreenSaverSetup.Name = "tsScreenSaverSetup";
            this.tsScreenSaverSetup.Size = new System.Drawing.Size(165, 24);
            this.tsScreenSaverSetup.Text = "屏保设置...";
            this.tsScreenSaverSetup.Click += new System.EventHandler(this.tsScreenSaverSetup_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(162, 6);
            // 
            // tsLoadModel
            // 
            this.tsLoadModel.Name = "tsLoadModel";
            this.tsLoadModel.Size = new System.Drawing.Size(165, 24);
            this.tsLoadModel.Text = "载入模板...";
            this.tsLoadModel.Click += new System.EventHandler(this.tsLoadModel_Click);
            // 
            // tsModelSaveAs
            // 
            this.tsModelSaveAs.Name = "tsModelSaveAs";
            this.tsModelSaveAs.Size = new System.Drawing.Size(165, 24);
            this.tsModelSaveAs.Text = "模板另存为...";
            this.tsModelSaveAs.Click += new System.EventHandler(this.tsModelSaveAs_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(162, 6);
            // 
            // tsPreview
            // 
            this.tsPreview.Name = "tsPreview";
            this.tsPreview.Size = new System.Drawing.Size(165, 24);
            this.tsPreview.Text = "预览";
            this.tsPreview.Click += new System.EventHandler(this.tsPreview_Click);
            // 
            // tsClose
            // 
            this.tsClose.Name = "tsClose";
            this.tsClose.Size = new System.Drawing.Size(165, 24);
            this.tsClose.Text = "关闭";
            this.tsClose.Click += new System.EventHandler(this.tsClose_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsWidgetProperty,
            this.toolStripSeparator2,
            this.tsHideWidget});
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            this.contextMenuStrip2.Size = new System.Drawing.Size(109, 58);
            // 
            // tsWidgetProperty
            // 
            this.tsWidgetProperty.Name = "tsWidgetProperty";
            this.tsWidgetProperty.Size = new System.Drawing.Size(108, 24);
            this.tsWidgetProperty.Text = "属性";
            this.tsWidgetProperty.Click += new System.EventHandler(this.WidgetProperty_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(105, 6);
            // 
            // tsHideWidget
            // 
            this.tsHideWidget.Name = "tsHideWidget";
            this.tsHideWidget.Size = new System.Drawing.Size(108, 24);
            this.tsHideWidget.Text = "隐藏";
            this.tsHideWidget.Click += new System.EventHandler(this.HideWidget_Click);
            // 
            // SimulaSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ClientSize = new System.Drawing.Size(751, 328);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.MainPanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.Name = "SimulaSetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "客显界面设置";
            this.Load += new System.EventHandler(this.SimulaSetupForm_Load);
            this.Resize += new System.EventHandler(this.SimulaSetupForm_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
