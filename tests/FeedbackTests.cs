/*
 * Checks the customer-feedback dialog that the display opens. Each test writes a configuration
 * pointing at a fresh temp record file and arms a timer-driven answer for FeedbackForm. It then
 * calls AskforFeedback and checks fb_result and the line written to the record file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SimulaDisplay.Tests
{
    public class FeedbackTests
    {
        [Fact]
        public void TheCustomersAnswerIsKeptAndRecorded()
        {
            string rec = Support.Temp(".rec");
            Support.Run(Support.Config(Support.Display, recPath: rec), sim =>
            {
                // Set up before AskforFeedback so that its timer is already running when the
                // dialog opens. check() then rethrows any assertion that failed inside the answer.
                Action check = Support.WhenOpen<FeedbackForm>(dialog =>
                {
                    Assert.Same(sim.form, dialog.Owner);
                    Assert.Equal("服务评价", dialog.Text);
                    Assert.NotNull(Support.Find<PictureBox>(dialog, "picPhoto").Image);
                    Assert.True(Support.Find<Button>(dialog, "btnGrade2").Visible);
                    Support.Find<Button>(dialog, "btnGrade1").PerformClick();
                });
                sim.form.AskforFeedback("1001", "resource/ads/ad1.png", "请对本次服务进行评价", "服务评价", 3, 0);
                check();

                Assert.Equal("1", sim.form.fb_result);
                // The record line is a timestamp, the request id and the grade, ended by one line
                // break.
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d,1001,1\r?\n$", File.ReadAllText(rec));
            });
            // The closed display let go of the touch panel, so the next one looks it up again.
            Assert.Equal(IntPtr.Zero, typeof(SimulaForm).GetField("touchDevice", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void WithNoAnswerTheDialogClosesAfterItsDelay()
        {
            string rec = Support.Temp(".rec");
            Support.Run(Support.Config(Support.Display, recPath: rec), sim =>
            {
                Action check = Support.WhenOpen<FeedbackForm>(dialog =>
                {
                    Assert.True(Support.Find<Button>(dialog, "btnGrade0").Visible);
                    Assert.False(Support.Find<Button>(dialog, "btnGrade1").Visible);
                    // A path with no file behind it still opens the dialog, with an empty photo.
                    Assert.Null(Support.Find<PictureBox>(dialog, "picPhoto").Image);
                });
                sim.form.AskforFeedback("1002", "resource/missing.png", "请评价", "服务评价", 1, 1);
                check();

                Assert.Equal("3", sim.form.fb_result);
                Assert.EndsWith(",1002,3", File.ReadAllText(rec).TrimEnd());
            });
        }
    }
}
