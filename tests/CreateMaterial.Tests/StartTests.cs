/*
 * Checks that Form1 starts correctly, using Ui.Run to show it on the shared STA thread. It also
 * checks that a second copy started alongside the first does not stay open.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CreateMaterial;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheWindowOpensWithAFirstPatternInAllThreeViews()
    {
        Ui.Run(form =>
        {
            Assert.Equal("斑模様作成", form.Text);
            Bitmap edit = form.Image("editPictureBox");
            Assert.Equal(new Size(256, 256), edit.Size);
            // More than 100 non-white pixels out of 65,536 shows that a pattern was drawn rather
            // than a blank canvas.
            Assert.True(Ui.Count(edit, c => !Ui.Same(c, Color.White)) > 100);
            Bitmap complete = form.Image("complatePictureBox");
            Assert.Equal(new Size(64, 64), complete.Size);
            // Assert.Same checks that the view shows the very same Bitmap object, not an equal
            // copy.
            Assert.Same(complete, form.Find<PictureBox>("viewPictureBox").BackgroundImage);
        });
    }

    [Fact]
    public void ASecondCopyClosesWhileTheFirstRuns()
    {
        Ui.Run(first =>
        {
            bool secondVisible = true;
            // The second form needs its own STA thread because the shared UI thread is busy
            // running this test. Join waits for its check to finish.
            var thread = new Thread(() =>
            {
                var second = new Form1();
                second.Show();
                Application.DoEvents();
                secondVisible = second.Visible && !second.IsDisposed;
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            Assert.False(secondVisible);
            Assert.True(first.Visible);
        });
    }
}
