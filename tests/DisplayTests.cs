/*
 * Drives a running display through the public calls a host uses and checks what the quote area and
 * the other controls show. Most tests start the display with Support.Run on the Support.Display
 * layout and act inside its callback on sim.form. Support.Quote finds the quote control (VTM2),
 * and Support.Field reads its private state by reflection. Ink renders that control offscreen and
 * collects the pixels drawn in the text colour, so tests can tell whether text is painted and
 * where. The last tests build a Picview or a SimulaForm directly without showing anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using SimulaDisplay.UControls;
using Xunit;

namespace SimulaDisplay.Tests
{
    public class DisplayTests
    {
        /// <summary>The points of the quote area painted in its text colour.</summary>
        static Point[] Ink(VTM2 quote)
        {
            using (Bitmap bmp = new Bitmap(quote.Width, quote.Height))
            {
                quote.DrawToBitmap(bmp, new Rectangle(Point.Empty, quote.Size));
                // Scans every pixel, column by column. A pixel counts only if its ARGB value
                // equals ForeColor exactly, so anti-aliased edges in blended shades are left out.
                return (from x in Enumerable.Range(0, bmp.Width) from y in Enumerable.Range(0, bmp.Height)
                        where bmp.GetPixel(x, y).ToArgb() == quote.ForeColor.ToArgb() select new Point(x, y)).ToArray();
            }
        }

        [Fact]
        public void ShowPutsTheDisplayOnTheSecondScreen()
        {
            // Single throws unless exactly one non-primary screen exists, so this test needs a
            // machine with two monitors.
            Screen second = Screen.AllScreens.Single(s => !s.Primary);
            Support.Run(Support.Config(Support.Display), sim =>
            {
                Assert.True(sim.form.Visible);
                // The form's top left corner sits at the second screen's origin, and the form has
                // the configured 1024 by 600 size and Ivory background.
                Assert.Equal(second.Bounds.Location, sim.form.Location);
                Assert.Equal(new Size(1024, 600), sim.form.Size);
                Assert.Equal(Color.Ivory, sim.form.BackColor);
            });
        }

        [Fact]
        public void LinesAreSetWholeAndOneByOne()
        {
            Support.Run(Support.Config(Support.Display), sim =>
            {
                SimulaForm form = sim.form;
                // A host pushes from its own thread; the form marshals the call.
                Task host = Task.Run(() => form.SetLines(Support.Lines("姓名", "科室", "金额")));
                // The test thread keeps pumping messages while the task runs, so the marshalled
                // call can execute here; Wait afterwards rethrows any exception from the task.
                while (!host.IsCompleted)
                    Support.Pump(10);
                host.Wait();
                form.SetLine(2, "就诊科室");
                form.SetxLines(Support.Lines("张三", "外科"));
                form.SetxLine(3, "66.6");
                // Line numbers count from 1; others are ignored.
                form.SetLine(0, "x");
                form.SetLine(11, "x");
                form.SetxLine(11, "x");

                VTM2 quote = Support.Quote(form);
                // The out-of-range calls leave no trace, and both columns hold three lines.
                Assert.Equal(Support.Lines("姓名", "就诊科室", "金额"), quote.Lines);
                Assert.Equal(Support.Lines("张三", "外科", "66.6"), quote.xLines);
            });
        }

        [Fact]
        public void StylesSetPerLineAndForTheWholeArea()
        {
            Support.Run(Support.Config(Support.Display), sim =>
            {
                SimulaForm form = sim.form;
                VTM2 quote = Support.Quote(form);
                // These are the control's own arrays. The test keeps the references and reads them
                // after each call, so it depends on styles being written into the same arrays.
                Font[] fonts = Support.Field<Font[]>(quote, "_Fonts");
                Color[] colors = Support.Field<Color[]>(quote, "_Colors");

                // Style fields are font name, size, weight and colour. An empty name keeps the
                // area's font, and the size is taken in pixels.
                form.SetLineStyle(1, "Arial, 20, bold, #FF0000");
                form.SetLineStyle(2, ",*5,no");
                Assert.Equal("Arial", fonts[0].OriginalFontName);
                Assert.Equal(20f, fonts[0].Size);
                Assert.Equal(GraphicsUnit.Pixel, fonts[0].Unit);
                Assert.True(fonts[0].Bold);
                Assert.Equal(Color.FromArgb(255, 0, 0), colors[0]);
                // The relative size *5 is expected to give 1.5 times the area's font size, and the
                // empty colour field leaves the default Navy.
                Assert.Equal(quote.Font.Size * 1.5f, fonts[1].Size, 3);
                Assert.False(fonts[1].Bold);
                Assert.Equal(Color.Navy, colors[1]);
                // Fewer than three fields, or a bad relative size, change nothing.
                form.SetLineStyle(3, "Arial,40");
                form.SetLineStyle(4, ",*x,bold");
                Assert.Equal(quote.Font.Size, fonts[2].Size);
                Assert.False(fonts[3].Bold);

                // Keys and values match without regard to case, and spaces around the colon are
                // allowed. The value centre maps to Center, and the short colour #00F applies to
                // every line.
                form.SetDrawStyle("hasgrid:yes; HALIGN:left;valign : bottom;KEYALIGN:right;ValueAlign:centre;keyweight:Bold;valueweight:Italic;color:#00F;");
                Assert.True(Support.Field<bool>(quote, "_hasGrid"));
                Assert.Equal(HorizontalAlignment.Left, Support.Field<HorizontalAlignment>(quote, "_hAlignment"));
                Assert.Equal(System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom,
                    Support.Field<System.Windows.Forms.VisualStyles.VerticalAlignment>(quote, "_vAlignment"));
                Assert.Equal(HorizontalAlignment.Right, Support.Field<HorizontalAlignment>(quote, "_keyAlignment"));
                Assert.Equal(HorizontalAlignment.Center, Support.Field<HorizontalAlignment>(quote, "_valueAlignment"));
                Assert.Equal(FontStyle.Bold, Support.Field<FontStyle>(quote, "_keyWeight"));
                Assert.Equal(FontStyle.Italic, Support.Field<FontStyle>(quote, "_valueWeight"));
                Assert.All(colors, c => Assert.Equal(Color.FromArgb(0, 0, 255), c));
                // An unknown weight falls back to Regular; keys left out keep their setting.
                form.SetDrawStyle("KEYWEIGHT:heavy;");
                Assert.Equal(FontStyle.Regular, Support.Field<FontStyle>(quote, "_keyWeight"));
                Assert.True(Support.Field<bool>(quote, "_hasGrid"));

                // Reset sets every line font back to the control font and every colour back to
                // Navy, and turns the grid off.
                form.ResetLineStyles();
                Assert.All(fonts, f => Assert.Equal(quote.Font, f));
                Assert.All(colors, c => Assert.Equal(Color.Navy, c));
                Assert.False(Support.Field<bool>(quote, "_hasGrid"));
            });
        }

        [Fact]
        public void ShowImageCoversTheQuoteAreaUntilTheNextText()
        {
            Support.Run(Support.Config(Support.Display), sim =>
            {
                VTM2 quote = Support.Quote(sim.form);
                sim.form.ShowImage("resource/ads/ad1.png");
                Image shown = quote.BackgroundImage;
                Assert.NotNull(shown);
                sim.form.ShowImage("resource/ads/missing.png");
                // A missing file keeps the picture already shown.
                Assert.Same(shown, quote.BackgroundImage);

                sim.form.SetLine(1, "合计");
                // Setting any text removes the picture.
                Assert.Null(quote.BackgroundImage);

                // Taking the picture away by resetting the styles, or by showing none, shows the
                // text again.
                sim.form.ShowImage("resource/ads/ad1.png");
                sim.form.ResetLineStyles();
                Assert.NotEmpty(Ink(quote));
                // ShowImage on the control itself takes a full path, and null clears the picture.
                quote.ShowImage(Path.GetFullPath("resource/ads/ad1.png"));
                quote.ShowImage(null);
                Assert.NotEmpty(Ink(quote));
            });
        }

        [Fact]
        public void LeftTopTextKeepsTheMarginsAndABoldKeyWidensItsColumn()
        {
            Support.Run(Support.Config(Support.Display), sim =>
            {
                VTM2 quote = Support.Quote(sim.form);
                sim.form.SetLines(Support.Lines("Name"));
                sim.form.SetxLines(Support.Lines("Zhang"));
                sim.form.SetDrawStyle("HALIGN:LEFT;VALIGN:TOP;HASGRID:TRUE;");
                Point[] regular = Ink(quote);
                // The grid's top left corner.
                Assert.Equal(new Point(quote.MarginLeft, quote.MarginTop), new Point(regular.Min(p => p.X), regular.Min(p => p.Y)));

                sim.form.SetDrawStyle("KEYWEIGHT:BOLD;");
                // A bold key needs more width, so the rightmost painted pixel moves right.
                Assert.True(Ink(quote).Max(p => p.X) > regular.Max(p => p.X));
            });
        }

        [Fact]
        public void ShowPhotoFillsThePhotoArea()
        {
            Support.Run(Support.Config(Support.Display), sim =>
            {
                sim.form.ShowPhoto("resource/ads/ad2.png");
                Image photo = sim.form.photo.BackgroundImage;
                // The photo area shows the picture at 640 by 400 pixels.
                Assert.Equal(new Size(640, 400), photo.Size);

                sim.form.ShowPhoto("resource/missing.png");
                // A missing file keeps the previous photo.
                Assert.Same(photo, sim.form.photo.BackgroundImage);
            });
        }

        [Fact]
        public void ShowTextFileFillsTheQuoteAreaAndPaints()
        {
            string file = Support.Temp(".txt");
            // Written in code page 936 with a trailing line break; the three expected lines show
            // that the last break adds no empty line.
            File.WriteAllText(file, "第一行\r\n第二行\r\n第三行\r\n", Encoding.GetEncoding(936));
            Support.Run(Support.Config(Support.Display), sim =>
            {
                sim.form.SetxLines(Support.Lines("旧值"));
                sim.form.ShowTextFile(file);

                VTM2 quote = Support.Quote(sim.form);
                Assert.Equal(Support.Lines("第一行", "第二行", "第三行"), quote.Lines);
                // Loading a text file clears the second column, dropping the value set before.
                Assert.Equal(Support.Lines(), quote.xLines);
                // Painting the loaded text must complete without throwing.
                using (Bitmap bmp = new Bitmap(quote.Width, quote.Height))
                    quote.DrawToBitmap(bmp, new Rectangle(Point.Empty, quote.Size));
            });
        }

        [Fact]
        public void ClearAllEmptiesBothColumns()
        {
            Support.Run(Support.Config(Support.Display), sim =>
            {
                sim.form.SetLines(Support.Lines("姓名", "金额"));
                sim.form.SetxLines(Support.Lines("张三", "66.6"));
                sim.form.ClearAll();

                VTM2 quote = Support.Quote(sim.form);
                Assert.Equal(Support.Lines(), quote.Lines);
                Assert.Equal(Support.Lines(), quote.xLines);
            });
        }

        [Fact]
        public void IdleShowsTheScreensaverOverTheQuoteAreaOrTheWholeDisplay()
        {
            // Runs once with the screensaver over the quote area and once over the whole display.
            foreach (bool fullscreen in new[] { false, true })
            {
                Support.Run(Support.Config(Support.Display, fullscreen), sim =>
                {
                    Picview saver = sim.form.Controls.OfType<Picview>().Single();
                    Assert.False(saver.Visible);
                    sim.SetIdle(true);
                    Assert.True(saver.Visible);
                    // Full screen covers the whole 1024 by 600 form; otherwise the saver takes
                    // exactly the quote area's bounds.
                    Assert.Equal(fullscreen ? new Rectangle(0, 0, 1024, 600) : Support.Quote(sim.form).Bounds, saver.Bounds);
                    sim.SetIdle(false);
                    Assert.False(saver.Visible);
                });
            }
        }

        [Fact]
        public void ScreensaverFramesFollowTheSizeAndEffect13EndsOnThePicture()
        {
            Picview saver = new Picview();
            saver.ImagePath = "resource/ads";
            saver.Size = new Size(200, 100);
            // The first frame prepared for the 200 by 100 size, read from the private bmps list.
            Bitmap first = Support.Field<List<Bitmap>>(saver, "bmps")[0];
            saver.Size = new Size(300, 150);
            // The frames of the old size are released.
            Assert.Throws<ArgumentException>(() => first.Width);
            // A minimised form leaves the control no height.
            saver.Height = 0;
            // The control must survive going to zero height and back.
            saver.Height = 150;

            // Effect 13 at progress 100 is the end of that transition, so the centre pixel at
            // (150, 75) must match the target frame bmp1.
            typeof(Picview).GetField("ieffect", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(saver, 13);
            typeof(Picview).GetField("progress", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(saver, 100);
            using (Bitmap bmp = new Bitmap(300, 150))
            {
                saver.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 150));
                Assert.Equal(Support.Field<Bitmap>(saver, "bmp1").GetPixel(150, 75), bmp.GetPixel(150, 75));
            }
            saver.Dispose();
        }

        [Fact]
        public void ScrollingTextRunsAtTheConfiguredSpeed()
        {
            SimulaForm form = new SimulaForm(new Simula(Support.Config(Support.Display)).Cfg);

            // Support.Display gives the scroll area Low speed, and the built control must carry
            // it.
            Assert.Equal(ScrollSpeed.Low, form.Controls.OfType<ScrollText>().Single().Speed);
            form.Dispose();
        }
    }
}
