/*
 * Checks how configurations are read, written and turned into a display. Two tests load the
 * shipped configuration through a parameterless Simula and build a SimulaForm from its Cfg. The
 * others write small configurations with Support.Config, or build a Config by hand and run it
 * through Save and Load. A last group probes the colour parser, and temporary files come from
 * Support.Temp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SimulaDisplay.UControls;
using Xunit;

namespace SimulaDisplay.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ShippedConfigurationLoadsItsSevenAreas()
        {
            Simula sim = new Simula();

            // Sorting both sides makes the check independent of area order, yet each WidgetTypes
            // value must still appear exactly once, so a duplicated or missing area fails.
            Assert.Equal(Enum.GetValues(typeof(WidgetTypes)).Cast<WidgetTypes>().OrderBy(t => t),
                sim.Cfg.Widgets.Select(w => w.Type).OrderBy(t => t));
            // The shipped display is 1024 by 600 pixels.
            Assert.Equal(new Size(1024, 600), new Size(sim.Cfg.Whole_width, sim.Cfg.Whole_height));
        }

        [Fact]
        public void ShippedConfigurationBuildsTheControlOfEachArea()
        {
            SimulaForm form = new SimulaForm(new Simula().Cfg);

            Type[] types = form.Controls.Cast<Control>().Select(c => c.GetType()).ToArray();
            Assert.Contains(typeof(VTM2), types);
            Assert.Contains(typeof(Label), types);
            Assert.Contains(typeof(ScrollText), types);
            Assert.Contains(typeof(TimerLabel), types);
            // Three areas of the shipped layout are built as plain PictureBox controls, and the
            // form's photo area must exist.
            Assert.Equal(3, types.Count(t => t == typeof(PictureBox)));
            Assert.NotNull(form.photo);
            form.Dispose();
        }

        [Fact]
        public void PathsWrittenFromTheAssemblyFolderAreFound()
        {
            // The area's image path is written with a leading dot and backslashes, and the
            // screensaver folder in the generated file is rewritten the same way, so loading
            // succeeds only if relative paths in that form are resolved.
            string cfg = Support.Config(Support.Area("LOGO", 0, 0, 260, 80, @"<BackImage>.\resource\logo.png</BackImage>"));
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("resource/ads", @".\resource\ads"));

            SimulaForm form = new SimulaForm(new Simula(cfg).Cfg);
            // A non-null background image shows the logo file was found.
            Assert.NotNull(form.Controls.OfType<PictureBox>().Single().BackgroundImage);
            form.Dispose();
        }

        [Fact]
        public void SaveEmbedsImagesAndLoadGivesTheSameConfiguration()
        {
            string png = Support.Temp(".png");
            using (Bitmap bmp = new Bitmap(40, 30))
                bmp.Save(png, ImageFormat.Png);
            // A hand-built Config with a screen width, background colour and image, plus three
            // areas whose settings Save must keep.
            Config cfg = new Config();
            cfg.Whole_width = 800;
            cfg.back_color = Color.Ivory;
            cfg.back_image = png;
            Widget logo = new Widget(WidgetTypes.WIDGET_TYPE_LOGO);
            logo.BackImage = png;
            logo.BackColor = Color.Navy;
            Widget scroll = new Widget(WidgetTypes.WIDGET_TYPE_SCROLL);
            scroll.Speed = ScrollSpeed.Low;
            scroll.Position = new Point(5, 500);
            Widget timer = new Widget(WidgetTypes.WIDGET_TYPE_TIMER);
            timer.TimerStyle = TimerFormat.Short;
            timer.ForeColor = Color.FromArgb(51, 102, 153);
            cfg.Widgets.AddRange(new[] { logo, scroll, timer });
            string first = Support.Temp(".xml");
            cfg.Save(first);

            Config loaded = new Config();
            loaded.Load(first);
            Assert.Equal(800, loaded.Whole_width);
            Assert.Equal(Color.Ivory, loaded.back_color);
            // Save embeds each image file, and on load the paths become resource ids numbered in
            // the order written. So the screen background is Image0 and the logo Image1, even
            // though both came from the same file.
            Assert.Equal("RES:Image0", loaded.back_image);
            Assert.Equal(new[] { "RES:Image0", "RES:Image1" }, loaded.VResources.Select(r => r.ResId));
            Assert.Equal(new[] { WidgetTypes.WIDGET_TYPE_LOGO, WidgetTypes.WIDGET_TYPE_SCROLL, WidgetTypes.WIDGET_TYPE_TIMER }, loaded.Widgets.Select(w => w.Type).ToArray());
            Assert.Equal("RES:Image1", loaded.Widgets[0].BackImage);
            // The embedded bytes decode back to the 40 by 30 picture written above.
            Assert.Equal(new Size(40, 30), Image.FromStream(new MemoryStream(loaded.Widgets[0].Resource.ResStream)).Size);
            Assert.Equal(Color.Navy, loaded.Widgets[0].BackColor);
            Assert.Equal(ScrollSpeed.Low, loaded.Widgets[1].Speed);
            Assert.Equal(new Point(5, 500), loaded.Widgets[1].Position);
            Assert.Equal(TimerFormat.Short, loaded.Widgets[2].TimerStyle);
            Assert.Equal(Color.FromArgb(51, 102, 153), loaded.Widgets[2].ForeColor);

            // Saving a loaded configuration copies its resources under the same ids.
            string second = Support.Temp(".xml");
            loaded.Save(second);
            Config again = new Config();
            again.Load(second);
            Assert.Equal(loaded.VResources.Select(r => r.ResStream), again.VResources.Select(r => r.ResStream));
        }

        [Fact]
        public void CommentsAddressThatAnswersBecomesItsServer()
        {
            // A bare host that answers becomes the http URL of a comments script on that host,
            // while a relative record path is kept unchanged.
            Assert.Equal("http://127.0.0.1/comments.php", new Simula(Support.Config("", recPath: "127.0.0.1")).Cfg.CommentsRecPath);
            Assert.Equal("records/10718-1.rec", new Simula(Support.Config("", recPath: "records/10718-1.rec")).Cfg.CommentsRecPath);
        }

        [Fact]
        public void StringToColorRules()
        {
            Assert.Equal(Color.FromArgb(255, 128, 0), Config.StringToColor("#FF8000"));
            // Three-digit hex doubles each digit: F becomes FF (255), 8 becomes 88 (136), 0 stays
            // 00.
            Assert.Equal(Color.FromArgb(255, 136, 0), Config.StringToColor("#F80"));
            Assert.Equal(Color.Navy, Config.StringToColor("Navy"));
            // Names of six or three letters are names, not hex digits.
            Assert.Equal(Color.Yellow, Config.StringToColor("Yellow"));
            Assert.Equal(Color.Red, Config.StringToColor("Red"));
            // Unknown names, non-hex digits after # and null all give Black rather than throwing.
            Assert.Equal(Color.Black, Config.StringToColor("NoSuchColour"));
            Assert.Equal(Color.Black, Config.StringToColor("#GG0000"));
            Assert.Equal(Color.Black, Config.StringToColor(null));
        }
    }
}
