/*
 * Drives the form's image effects through its controls and checks the results. It covers
 * finished-image sizing, transparency and brightness steps with their percentage labels, and the
 * transparency-to-bar mapping. It also covers blur levels, the standalone box blur, the tile
 * view's gradient background, and the flip and turn buttons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CreateMaterial;
using Xunit;

public class EffectTests
{
    [Fact]
    public void FinishedImageSizeSetsTheBoxAndCentresItOn340()
    {
        Ui.Run(form =>
        {
            var size = form.Find<ComboBox>("imgSizeComboBox");
            var box = form.Find<PictureBox>("complatePictureBox");
            // Indices 0 to 8 give sides 32 to 160 in steps of 16; index 2 gives 64, so the box
            // spans 308–372, centred on x 340.
            for (int index = 0; index < 9; index++)
            {
                size.SelectedIndex = index;
                int side = 32 + 16 * index;
                Assert.Equal(new Size(side, side), box.Size);
                Assert.Equal(340 - side / 2, box.Left);
                Assert.Equal(new Size(side, side), box.Image.Size);
            }
        });
    }

    [Fact]
    public void TransparencyStepsFadeTheImageAndShowThePercentage()
    {
        Ui.Run(form =>
        {
            var label = form.Find<Label>("transPercentLabel");
            var left = form.Find<Button>("transLeftButton");
            var right = form.Find<Button>("transRightButton");
            Ui.Click(form.Find<CheckBox>("transCheckBox"));
            Assert.True(form.Find<CheckBox>("gradeCheckBox").Enabled);
            // Each step is 5%: three steps give 15%, so alpha should be about 255 × 0.85 ≈ 217,
            // hence the 214–219 window.
            for (int i = 0; i < 3; i++) right.PerformClick();
            Assert.Equal("15%", label.Text);
            Assert.InRange(form.Image("editPictureBox").GetPixel(128, 128).A, 214, 219);
            Assert.Equal(64, form.Image("complatePictureBox").Width);
            // Five steps down from 15% would pass zero, so the label must stop at 0%; likewise 25
            // steps up stop at 100%, where the centre pixel is fully transparent.
            for (int i = 0; i < 5; i++) left.PerformClick();
            Assert.Equal("0%", label.Text);
            for (int i = 0; i < 25; i++) right.PerformClick();
            Assert.Equal("100%", label.Text);
            Assert.Equal(0, form.Image("editPictureBox").GetPixel(128, 128).A);

            // Turning transparency off must disable the gradient option again and bring the edit
            // image back to full opacity.
            Ui.Click(form.Find<CheckBox>("transCheckBox"));
            Assert.False(form.Find<CheckBox>("gradeCheckBox").Enabled);
            Assert.Equal(255, form.Image("editPictureBox").GetPixel(128, 128).A);
        });
    }

    [Fact]
    public void TransparencyMapsOntoTwentyBarSteps()
    {
        Ui.Run(form =>
        {
            // The bar has 20 steps of 5%, counted from the opaque end: 0.5 maps to 10 and 0.95 to
            // 1, while 0.33, between steps, is expected to give 0 like full transparency.
            Assert.Equal(20, form.TrackBarFromTransValue(0f));
            Assert.Equal(10, form.TrackBarFromTransValue(0.5f));
            Assert.Equal(1, form.TrackBarFromTransValue(0.95f));
            Assert.Equal(0, form.TrackBarFromTransValue(1f));
            Assert.Equal(0, form.TrackBarFromTransValue(0.33f));
        });
    }

    [Fact]
    public void BrightnessStepsLightenOrDarkenWithinPlusMinus100Percent()
    {
        Ui.Run(form =>
        {
            var label = form.Find<Label>("brightPercentLabel");
            Ui.Click(form.Find<CheckBox>("brightCheckBox"));
            // A grey background makes lightening visible: one 5% step must lift Gray's red channel
            // of 128 past 133.
            form.Rgb("back", Color.Gray);
            form.Make(3, 1, 1);
            form.Find<Button>("brightRightButton").PerformClick();
            Assert.Equal("5%", label.Text);
            Assert.True(form.Image("editPictureBox").GetPixel(5, 5).R > Color.Gray.R + 5);
            // Both ends clamp: 31 steps up would give 155% but read 100%, and 45 steps down stop
            // at -100%; ten steps up from there give -50%, where the grey pixel is expected to
            // turn black.
            for (int i = 0; i < 30; i++) form.Find<Button>("brightRightButton").PerformClick();
            Assert.Equal("100%", label.Text);
            for (int i = 0; i < 45; i++) form.Find<Button>("brightLeftButton").PerformClick();
            Assert.Equal("-100%", label.Text);
            for (int i = 0; i < 10; i++) form.Find<Button>("brightRightButton").PerformClick();
            Assert.Equal("-50%", label.Text);
            Assert.Equal(0, form.Image("editPictureBox").GetPixel(5, 5).R);
        });
    }

    [Fact]
    public void BlurSmoothsTheImageInFiveLevels()
    {
        Ui.Run(form =>
        {
            form.Dots(Color.Black, Color.Black, Color.Black);
            form.Make(400, 3, 3);
            // greys applies the red band 41–214 to the edit image; blur at 11 must more than
            // double the sharp figure, and turning blur off must bring back the exact sharp
            // figure.
            Func<int> greys = () => Ui.Count(form.Image("editPictureBox"), c => c.R > 40 && c.R < 215);
            int sharp = greys();
            form.Find<CheckBox>("blurCheckBox").Checked = true;
            for (int i = 0; i < 7; i++) form.Find<Button>("blurRightButton").PerformClick();
            Assert.Equal(11, Ui.Field<int>(form, "blurBarValue"));
            Assert.True(greys() > 2 * sharp);
            for (int i = 0; i < 7; i++) form.Find<Button>("blurLeftButton").PerformClick();
            Assert.Equal(1, Ui.Field<int>(form, "blurBarValue"));
            form.Find<CheckBox>("blurCheckBox").Checked = false;
            Assert.Equal(sharp, greys());
        });
    }

    [Fact]
    public void BoxBlurAveragesInsideAndLeavesTheBorderUntouched()
    {
        // Left four columns black, the rest white. A 3×3 average gives (0+255+255)/3 = 170 at
        // (4,4), 85 at (3,4) with two black columns, and 0 at (2,4); border pixels stay unset with
        // alpha 0.
        var src = new Bitmap(9, 9);
        for (int y = 0; y < 9; y++)
            for (int x = 0; x < 9; x++)
                src.SetPixel(x, y, x < 4 ? Color.Black : Color.White);
        Bitmap dst = Form1.BoxBlur(src, 3);
        Assert.Equal(0, dst.GetPixel(0, 4).A);
        Assert.Equal(0, dst.GetPixel(4, 8).A);
        Assert.Equal(Color.FromArgb(255, 170, 170, 170), dst.GetPixel(4, 4));
        Assert.Equal(Color.FromArgb(255, 85, 85, 85), dst.GetPixel(3, 4));
        Assert.Equal(Color.FromArgb(255, 0, 0, 0), dst.GetPixel(2, 4));
    }

    [Fact]
    public void TheTileViewGradientFollowsItsColoursAndType()
    {
        Ui.Run(form =>
        {
            var grade = form.Find<CheckBox>("gradeCheckBox");
            var tile = form.Find<Panel>("tileBackPanel");
            Ui.Click(form.Find<CheckBox>("transCheckBox"));
            grade.Checked = true;
            // With transparency on and the gradient checked, the tile background shows the default
            // gradient, strong red at the left fading to almost none at the right.
            var back = (Bitmap)tile.BackgroundImage;
            Assert.True(back.GetPixel(1, 100).R > 240);
            Assert.True(back.GetPixel(254, 100).R < 15);

            Ui.AnswerColor(form, Color.Red);
            form.Find<Button>("gradeC1Button").PerformClick();
            Ui.AnswerColor(form, Color.Blue);
            form.Find<Button>("gradeC2Button").PerformClick();
            back = (Bitmap)tile.BackgroundImage;
            Assert.True(back.GetPixel(1, 100).R > 240 && back.GetPixel(254, 100).B > 240);

            // The switch panel changes the gradient type: afterwards both ends take the second
            // colour (Blue) and the middle takes the first (Red).
            Ui.Click(form.Find<Panel>("switchPanel"));
            back = (Bitmap)tile.BackgroundImage;
            Assert.True(back.GetPixel(1, 100).B > 240 && back.GetPixel(254, 100).B > 240);
            Assert.True(back.GetPixel(128, 100).R > 240);

            // Unchecking the gradient must install a different background image rather than keep
            // the gradient bitmap.
            grade.Checked = false;
            Assert.NotSame(back, tile.BackgroundImage);
        });
    }

    [Fact]
    public void FlipsAndTurnsMoveEachPixelWhereTheyShould()
    {
        Ui.Run(form =>
        {
            form.Dots(Color.Red, Color.Red, Color.Red);
            // Each case maps a pixel of the 256×256 edit image to where the button should move it;
            // for L90Button, (10, 0) goes to (0, 245).
            var cases = new (string Button, Func<int, int, Point> To)[]
            {
                ("LRButton", (x, y) => new Point(255 - x, y)),
                ("UDButton", (x, y) => new Point(x, 255 - y)),
                ("L90Button", (x, y) => new Point(y, 255 - x)),
                ("R90Button", (x, y) => new Point(255 - y, x)),
            };
            foreach (var c in cases)
            {
                // before is a separate bitmap, so the flip cannot change the pixels it is compared
                // against.
                Bitmap before = new Bitmap(form.Make(60, 4, 8));
                form.Find<Button>(c.Button).PerformClick();
                Bitmap after = form.Image("editPictureBox");
                int same = 0, red = 0;
                for (int y = 0; y < 256; y += 3)
                    for (int x = 0; x < 256; x += 3)
                    {
                        if (!Ui.Same(before.GetPixel(x, y), Color.Red)) continue;
                        red++;
                        Point to = c.To(x, y);
                        if (Ui.Same(after.GetPixel(to.X, to.Y), Color.Red)) same++;
                    }
                // With 60 red samples, same must exceed 60 × 9 / 10 = 54, so at least 55 moved
                // pixels must land on red.
                Assert.True(red > 50 && same > red * 9 / 10, c.Button + " " + same + "/" + red);
                Assert.Same(after, form.Image("editPictureBox"));
            }
        });
    }
}
