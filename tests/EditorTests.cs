/*
 * Exercises the layout editor, SimulaSetupForm, through its context menus, dialogs and mouse
 * handling, and checks the configuration it saves. Each test opens the editor on Layout with
 * Support.Edit, which returns the saved Config. Each dialog is handled by registering a callback
 * with Support.WhenOpen before the menu click that opens it, and the returned action is called
 * after the click. Areas are the Label controls on the editor's first child, each tagged with its
 * Widget, and mouse input is simulated by invoking their protected handlers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SimulaDisplay.UControls;
using Xunit;

namespace SimulaDisplay.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Two areas: MAIN at the origin, 600 by 400, and SCROLL along the bottom at y 500, 1024 by
        /// 100.
        /// </summary>
        static readonly string Layout = Support.Config(Support.Area("MAIN", 0, 0, 600, 400) + Support.Area("SCROLL", 0, 500, 1024, 100));

        /// <summary>Raises one of the label's own mouse events, at a point local to it.</summary>
        static void Mouse(Control area, string raise, MouseButtons button, int x, int y)
        {
            // OnMouseDown and OnMouseMove are protected members of Control, hence the non-public
            // reflection lookup, with raise naming the method.
            typeof(Control).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(area, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        static Label AreaOf(SimulaSetupForm setup, WidgetTypes type)
        {
            // Every label on the panel must carry a Widget in Tag or the cast throws, and Single
            // throws if two areas share the type.
            return setup.Controls[0].Controls.OfType<Label>().Single(l => ((Widget)l.Tag).Type == type);
        }

        [Fact]
        public void AddedAreaIsSaved()
        {
            Config saved = Support.Edit(Layout, setup =>
            {
                // Registered before the click that opens the dialog; check runs once the click has
                // returned.
                Action check = Support.WhenOpen<SetupAddWidgetForm>(dialog =>
                {
                    ListBox list = Support.Find<ListBox>(dialog, "lbWidgets");
                    list.SelectedItem = list.Items.Cast<WidgetItem>().Single(i => i.id == WidgetTypes.WIDGET_TYPE_TIMER);
                    Support.Find<Button>(dialog, "btnOK").PerformClick();
                });
                Support.Item(setup.ContextMenuStrip, "添加窗口...").PerformClick();
                check();
            });

            // The new timer area comes first in the saved order, ahead of the two areas from
            // Layout.
            Assert.Equal(new[] { WidgetTypes.WIDGET_TYPE_TIMER, WidgetTypes.WIDGET_TYPE_MAIN, WidgetTypes.WIDGET_TYPE_SCROLL },
                saved.Widgets.Select(w => w.Type).ToArray());
        }

        [Fact]
        public void AreasOnThePanelAreNotOfferedAgain()
        {
            Support.Edit(Layout, setup =>
            {
                Action check = Support.WhenOpen<SetupAddWidgetForm>(dialog =>
                {
                    ListBox list = Support.Find<ListBox>(dialog, "lbWidgets");
                    // MAIN and SCROLL are already on the panel, so they are missing from the
                    // offered list, which keeps the other five types.
                    Assert.Equal(new[] { "LOGO区域", "照片区域", "固定文本区域", "时钟区域", "空白区域" },
                        list.Items.Cast<WidgetItem>().Select(i => i.Name));
                    // OK with nothing chosen does nothing.
                    Support.Find<Button>(dialog, "btnOK").PerformClick();
                    // The dialog stays open, so Cancel is needed to close it.
                    Assert.True(dialog.Visible);
                    Support.Find<Button>(dialog, "btnCancel").PerformClick();
                });
                Support.Item(setup.ContextMenuStrip, "添加窗口...").PerformClick();
                check();
            });
        }

        [Fact]
        public void AreaPropertiesAreSaved()
        {
            Config saved = Support.Edit(Layout, setup =>
            {
                Label scroll = AreaOf(setup, WidgetTypes.WIDGET_TYPE_SCROLL);
                // A press on the area selects it, as the editor's mouse handler does.
                Mouse(scroll, "OnMouseDown", MouseButtons.Right, 5, 5);
                Action check = Support.WhenOpen<WidgetSetupForm>(dialog =>
                {
                    // The dialog opens showing the area's current font and a Transparent
                    // background.
                    Assert.Equal("宋体", Support.Find<ComboBox>(dialog, "cbFontName").Text);
                    Assert.Equal("Transparent", Support.Find<ComboBox>(dialog, "cbBackColor").Text);
                    Support.Find<NumericUpDown>(dialog, "nudFontSize").Value = 40;
                    Support.Find<CheckBox>(dialog, "chkFontBold").Checked = true;
                    Support.Find<ComboBox>(dialog, "cbForeColor").Text = "Yellow";
                    Support.Find<ComboBox>(dialog, "cbBackColor").Text = "Navy";
                    Support.Find<TextBox>(dialog, "txtDefaultText").Text = "欢迎";
                    // Speed and timer style are chosen from their list items by name.
                    Support.Find<ComboBox>(dialog, "cbSpeed").SelectedItem = "Low";
                    Support.Find<ComboBox>(dialog, "cbTimerStyle").SelectedItem = "Short";
                    Support.Find<Button>(dialog, "btnOK").PerformClick();
                });
                Support.Item(scroll.ContextMenuStrip, "属性").PerformClick();
                check();
            });

            Widget area = saved.Widgets.Single(w => w.Type == WidgetTypes.WIDGET_TYPE_SCROLL);
            Assert.Equal(40, area.FontSize);
            Assert.True(area.FontBold);
            Assert.Equal(Color.Yellow, area.ForeColor);
            Assert.Equal(Color.Navy, area.BackColor);
            Assert.Equal("欢迎", area.DefaultText);
            Assert.Equal(ScrollSpeed.Low, area.Speed);
            // The saved scroll area carries every value set in the dialog, including the timer
            // style.
            Assert.Equal(TimerFormat.Short, area.TimerStyle);
        }

        [Fact]
        public void ScreenPropertiesAreSaved()
        {
            Config saved = Support.Edit(Layout, setup =>
            {
                Action check = Support.WhenOpen<ScreenSetupForm>(dialog =>
                {
                    // The dialog opens with Layout's 1024 width.
                    Assert.Equal(1024, Support.Find<NumericUpDown>(dialog, "nudWidth").Value);
                    Support.Find<NumericUpDown>(dialog, "nudWidth").Value = 800;
                    Support.Find<NumericUpDown>(dialog, "nudHeight").Value = 480;
                    Support.Find<ComboBox>(dialog, "cbBackColor").Text = "Black";
                    Support.Find<Button>(dialog, "btnOK").PerformClick();
                });
                Support.Item(setup.ContextMenuStrip, "屏幕属性...").PerformClick();
                check();
            });

            Assert.Equal(new Size(800, 480), new Size(saved.Whole_width, saved.Whole_height));
            // The colour typed as text is parsed into the saved colour.
            Assert.Equal(Color.Black, saved.back_color);
        }

        [Fact]
        public void ScreensaverSettingsAreSaved()
        {
            Config saved = Support.Edit(Layout, setup =>
            {
                Action check = Support.WhenOpen<ScrsaverSetupForm>(dialog =>
                {
                    Assert.Equal("resource/ads", Support.Find<TextBox>(dialog, "txtAdSourcePath").Text);
                    Support.Find<TextBox>(dialog, "txtAdSourcePath").Text = "resource/ads2";
                    Support.Find<CheckBox>(dialog, "chkFullscreen").Checked = true;
                    Support.Find<Button>(dialog, "btnOK").PerformClick();
                });
                Support.Item(setup.ContextMenuStrip, "屏保设置...").PerformClick();
                check();
            });

            // Both the new folder and the full-screen choice reach the saved configuration.
            Assert.Equal("resource/ads2", saved.AdSourcePath);
            Assert.True(saved.SrcsaverFullscreen);
        }

        [Fact]
        public void PreviewShowsTheLayoutWithDemoLines()
        {
            Support.Edit(Layout, setup =>
            {
                Action check = Support.WhenOpen<SimulaForm>(preview =>
                {
                    Assert.Equal("预览", preview.Text);
                    // The preview fills the quote area with demo lines, a label in the first
                    // column and a value in the second.
                    Assert.Equal("姓 名", Support.Quote(preview).Lines[0]);
                    Assert.Equal("张三", Support.Quote(preview).xLines[0]);
                    // Closing the preview lets the menu click return.
                    preview.Close();
                });
                Support.Item(setup.ContextMenuStrip, "预览").PerformClick();
                check();
            });
        }

        [Fact]
        public void HiddenAreaIsLeftOutOfTheSavedConfiguration()
        {
            Config saved = Support.Edit(Layout, setup =>
            {
                Label main = AreaOf(setup, WidgetTypes.WIDGET_TYPE_MAIN);
                Mouse(main, "OnMouseDown", MouseButtons.Right, 5, 5);
                Support.Item(main.ContextMenuStrip, "隐藏").PerformClick();
            });

            // After MAIN is hidden, the saved list holds only SCROLL.
            Assert.Equal(new[] { WidgetTypes.WIDGET_TYPE_SCROLL }, saved.Widgets.Select(w => w.Type).ToArray());
        }

        [Fact]
        public void TemplateIsSavedWithTheLayoutOnThePanel()
        {
            string template = Support.Temp(".vtm");
            Support.Edit(Layout, setup =>
            {
                Label main = AreaOf(setup, WidgetTypes.WIDGET_TYPE_MAIN);
                Mouse(main, "OnMouseDown", MouseButtons.Right, 5, 5);
                Support.Item(main.ContextMenuStrip, "隐藏").PerformClick();
                // The save dialog is found by its Save As title. Its editable combo box takes the
                // file name, and the Save button confirms.
                Action check = Support.WhenOpen<Form>(dialog =>
                {
                    dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = template;
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                }, "Save As");
                Support.Item(setup.ContextMenuStrip, "模板另存为...").PerformClick();
                check();
            });

            Config saved = new Config();
            saved.Load(template);
            // The template file loads as a Config holding only the visible area.
            Assert.Equal(new[] { WidgetTypes.WIDGET_TYPE_SCROLL }, saved.Widgets.Select(w => w.Type).ToArray());
        }

        [Fact]
        public void AreaIsDraggedFromItsMiddleAndWidenedFromItsRightEdge()
        {
            Config saved = Support.Edit(Layout, setup =>
            {
                Label main = AreaOf(setup, WidgetTypes.WIDGET_TYPE_MAIN);
                // The hover picks the mode; the move with the left button held applies it.
                Mouse(main, "OnMouseMove", MouseButtons.None, 300, 200);
                Mouse(main, "OnMouseDown", MouseButtons.Left, 300, 200);
                Mouse(main, "OnMouseMove", MouseButtons.Left, 330, 240);
                // Dragging from (300, 200) to (330, 240) moves the area by (30, 40) from the
                // origin.
                Assert.Equal(new Point(30, 40), main.Location);

                // Hovering at x 596, four pixels inside the right edge of the 600-wide area,
                // selects widening instead of moving.
                Mouse(main, "OnMouseMove", MouseButtons.None, 596, 200);
                Mouse(main, "OnMouseDown", MouseButtons.Left, 596, 200);
                Mouse(main, "OnMouseMove", MouseButtons.Left, 646, 210);
            });

            Widget area = saved.Widgets.Single(w => w.Type == WidgetTypes.WIDGET_TYPE_MAIN);
            Assert.Equal(new Point(30, 40), area.Position);
            // Moving right by 50 widens 600 to 650. The 10-pixel vertical move leaves the height
            // at 400, and the position stays at (30, 40).
            Assert.Equal(new Size(650, 400), new Size(area.Width, area.Height));
        }
    }
}
