/*
 * Checks how the material settings reach the drawn edit image: dot and background colours,
 * quantity proportions, and diameter limits. It also covers all nineteen shapes, the balloon path
 * geometry, dot ratio, angle and length, and angle wobble. The rest cover outlines, the three
 * stepping switches, band lines and flower options. Each form test sets controls, calls Make and
 * judges the returned bitmap by counting pixels of given colours.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CreateMaterial;
using Xunit;

public class MaterialTests
{
    [Fact]
    public void MakeDrawsTheThreeDotColoursOnTheBackground()
    {
        Ui.Run(form =>
        {
            form.Dots(Color.Red, Color.Lime, Color.Blue);
            form.Rgb("back", Color.Yellow);
            Bitmap edit = form.Make(300, 6, 10);
            // Four distinct colours, each on more than 100 pixels, show that every dot colour and
            // the background appear.
            foreach (var color in new[] { Color.Red, Color.Lime, Color.Blue, Color.Yellow })
                Assert.True(Ui.Count(edit, c => Ui.Same(c, color)) > 100, color.Name);
        });
    }

    [Fact]
    public void TheColourProportionsFollowTheThreeQuantityChoices()
    {
        Ui.Run(form =>
        {
            form.Dots(Color.Red, Color.Lime, Color.Blue);
            // The three quantity choices show up as the digits of selectSet: index 2 on the first
            // alone gives 311, and on all three gives 333.
            form.Find<ComboBox>("quant1ComboBox").SelectedIndex = 2;
            Assert.Equal(311, Ui.Field<int>(form, "selectSet"));
            Bitmap edit = form.Make(400, 4, 4);
            int red = Ui.Count(edit, c => Ui.Same(c, Color.Red));
            // With only the first choice raised, red must outnumber each other colour more than
            // twice; with all three equal, each count must lie between a third and twice the
            // earlier red count.
            Assert.True(red > 2 * Ui.Count(edit, c => Ui.Same(c, Color.Lime)));
            Assert.True(red > 2 * Ui.Count(edit, c => Ui.Same(c, Color.Blue)));

            form.Find<ComboBox>("quant2ComboBox").SelectedIndex = 2;
            form.Find<ComboBox>("quant3ComboBox").SelectedIndex = 2;
            Assert.Equal(333, Ui.Field<int>(form, "selectSet"));
            edit = form.Make(400, 4, 4);
            int[] counts = { Ui.Count(edit, c => Ui.Same(c, Color.Red)), Ui.Count(edit, c => Ui.Same(c, Color.Lime)), Ui.Count(edit, c => Ui.Same(c, Color.Blue)) };
            foreach (int n in counts) Assert.InRange(n, red / 3, red * 2);
        });
    }

    [Fact]
    public void MinimumAndMaximumDiameterStayInOrder()
    {
        Ui.Run(form =>
        {
            var min = form.Find<NumericUpDown>("minRNumericUpDown");
            var max = form.Find<NumericUpDown>("maxRNumericUpDown");
            // Raising the minimum above the maximum pushes the maximum up to match, and lowering
            // the maximum below the minimum pulls the minimum down; the stored minR and maxR
            // follow.
            max.Value = 10;
            min.Value = 20;
            Assert.Equal(20, max.Value);
            Assert.Equal(20, Ui.Data(form, "maxR"));
            max.Value = 5;
            Assert.Equal(5, min.Value);
            Assert.Equal(5, Ui.Data(form, "minR"));
        });
    }

    [Fact]
    public void EachOfTheNineteenShapesCanBeChosenAndDrawn()
    {
        Ui.Run(form =>
        {
            var list = form.Find<ListView>("shapeListView");
            var assist = form.Find<Panel>("asistansPanel");
            form.Rgb("back", Color.Yellow);
            // Picking a shape must record its index and check its item, and must show the assist
            // panel only for indices 13 to 16; each shape must leave over 200 non-background
            // pixels.
            for (int shape = 0; shape < 19; shape++)
            {
                list.Pick(shape);
                Assert.Equal(shape, Ui.Data(form, "shapeType"));
                Assert.True(list.Items[shape].Checked);
                Assert.Equal(shape >= 13 && shape <= 16, assist.Visible);
                Bitmap edit = form.Make(20, 20, 30);
                Assert.True(Ui.Count(edit, c => !Ui.Same(c, Color.Yellow)) > 200, "shape " + shape);
            }
        });
    }

    [Fact]
    public void TheBalloonEnvelopeIsWidestAboveAndMeetsTheBand()
    {
        using (GraphicsPath path = Form1.BalloonShape.CreateBalloon3Ellipses(new PointF(100, 100), 40))
        {
            RectangleF bounds = path.GetBounds();
            Assert.Equal(86, bounds.Left, 1);
            Assert.Equal(114, bounds.Right, 1);
            Assert.Equal(80, bounds.Top, 1);
            Assert.Equal(120, bounds.Bottom, 1);
            // one shape down the middle, from the crown into the band (which starts at 118)
            for (float y = 81; y <= 119; y++) Assert.True(path.IsVisible(100, y), "y " + y);
            // At y 117 only the lowest ellipse (x 94–106) covers the column, so x 90 lies outside:
            // the envelope narrows toward the band.
            Assert.False(path.IsVisible(100 - 10, 117));
        }
    }

    [Fact]
    public void BalloonsAreDrawnInEachOfTheThreeColours()
    {
        Ui.Run(form =>
        {
            form.Dots(Color.Red, Color.Lime, Color.Blue);
            // Index 18 is the balloon shape here; each of the three dot colours must cover more
            // than 50 pixels.
            form.Find<ListView>("shapeListView").Pick(18);
            Bitmap edit = form.Make(12, 20, 40);
            foreach (var color in new[] { Color.Red, Color.Lime, Color.Blue })
                Assert.True(Ui.Count(edit, c => Ui.Same(c, color)) > 50, color.Name);
        });
    }

    [Fact]
    public void DotRatioWidensTheRoundSpotsUntilNew()
    {
        Ui.Run(form =>
        {
            form.Find<ListView>("shapeListView").Pick(1);
            // A ratio of 2 must give a stretch reading of about 2 (1.5–2.5); 新規作成 resets the
            // ratio, so the reading returns near 1.
            form.Find<NumericUpDown>("ratio1NumericUpDown").Value = 2.0m;
            Assert.Equal(2.0f, Ui.Data(form, "dotRatio"));
            Assert.InRange(Ui.Stretch(form.Make(10, 16, 16), Color.White), 1.5, 2.5);

            form.Menu("新規作成ToolStripMenuItem").PerformClick();
            Assert.InRange(Ui.Stretch(form.Make(10, 16, 16), Color.White), 0.8, 1.2);
        });
    }

    [Fact]
    public void AngleTurnsTheSpotsAndLengthStretchesTheDots()
    {
        Ui.Run(form =>
        {
            form.Find<ListView>("shapeListView").Pick(1);
            form.Find<NumericUpDown>("ratio1NumericUpDown").Value = 2.0m;
            // Turning ratio-2 spots by 90 degrees swaps their axes, so the reading falls to about
            // half (0.4–0.7); for shape 0, a length of 20 raises the reading to 2–4.
            form.Find<NumericUpDown>("angleNumeric").Value = 90;
            Assert.InRange(Ui.Stretch(form.Make(10, 16, 16), Color.White), 0.4, 0.7);

            form.Find<ListView>("shapeListView").Pick(0);
            form.Find<NumericUpDown>("angleNumeric").Value = 0;
            form.Find<NumericUpDown>("longNumericUpDown").Value = 20;
            Assert.InRange(Ui.Stretch(form.Make(10, 10, 10), Color.White), 2.0, 4.0);
        });
    }

    [Fact]
    public void WobbleAngleKeepsEachSpotWithinHalfTheLimitOfUpright()
    {
        Ui.Run(form =>
        {
            var check = form.Find<CheckBox>("angleAreaCheckBox");
            // With wobble on and a limit of 60, each draw must pick an angle within 30 degrees of
            // upright (0–30 or 330 and above), ignoring the set 45; turning wobble off restores
            // 45.
            form.Find<NumericUpDown>("limitAngleNumeric").Value = 60;
            form.Find<NumericUpDown>("angleNumeric").Value = 45;
            Ui.Click(check);
            Assert.True(check.Checked);
            for (int i = 0; i < 5; i++)
            {
                form.Make(3, 10, 10);
                int angle = (int)Ui.Data(form, "angle");
                Assert.True(angle <= 30 || angle >= 330, "angle " + angle);
            }
            Ui.Click(check);
            Assert.False(check.Checked);
            Assert.Equal(45, Ui.Data(form, "angle"));
        });
    }

    [Fact]
    public void OutlinesAreDrawnInTheOutlineColourAndWidth()
    {
        Ui.Run(form =>
        {
            form.Find<ListView>("shapeListView").Pick(1);
            // Before outlines are on, no pure red appears; a red outline gives a positive count,
            // and stepping the width switch twice, from 1 to 3, must more than double it.
            Assert.Equal(0, Ui.Count(form.Make(5, 30, 30), c => Ui.Same(c, Color.Red)));

            Ui.Click(form.Find<CheckBox>("outLineCheckBox"));
            Ui.AnswerColor(form, Color.Red);
            form.Find<Button>("outLineButton").PerformClick();
            Assert.Equal(255, form.Find<NumericUpDown>("outLineRNumericUpDown").Value);
            Assert.True(Ui.Same(Color.Red, form.Find<Panel>("outLineColorPanel").BackColor));
            int thin = Ui.Count(form.Make(5, 30, 30), c => Ui.Same(c, Color.Red));
            Assert.True(thin > 0);

            var width = form.Find<Panel>("switch3Panel");
            Ui.MouseDown(width, width.Width - 1);
            Ui.MouseDown(width, width.Width - 1);
            Assert.Equal(3.0f, Ui.Data(form, "outLineSize"));
            Assert.True(Ui.Count(form.Make(5, 30, 30), c => Ui.Same(c, Color.Red)) > 2 * thin);
        });
    }

    [Fact]
    public void TheSwitchesStepAndStopAtTheirEnds()
    {
        Ui.Run(form =>
        {
            var cases = new[]
            {
                new { Switch = "switch3Panel", Value = "outLineSize", Sizes = new[] { 1f, 2f, 3f } },
                new { Switch = "switch2Panel", Value = "lineSize", Sizes = new[] { 3f, 5f, 7f } },
                new { Switch = "switch4Panel", Value = "swellValue", Sizes = new[] { 0.2f, 0.5f, 0.8f } },
            };
            foreach (var c in cases)
            {
                var panel = form.Find<Panel>(c.Switch);
                // Clicks right of the middle step up and clicks left of it step down, and the
                // middle column itself counts as right; extra clicks at either end leave the end
                // value.
                int right = panel.Width / 2, left = right - 1;
                Ui.MouseDown(panel, right);
                Assert.Equal(c.Sizes[1], Ui.Data(form, c.Value));
                Ui.MouseDown(panel, right);
                Ui.MouseDown(panel, right);
                Assert.Equal(c.Sizes[2], Ui.Data(form, c.Value));
                Ui.MouseDown(panel, left);
                Ui.MouseDown(panel, left);
                Ui.MouseDown(panel, left);
                Assert.Equal(c.Sizes[0], Ui.Data(form, c.Value));
            }
        });
    }

    [Fact]
    public void LinesAreDrawnAcrossTheBandsInTheLineColour()
    {
        Ui.Run(form =>
        {
            form.Find<NumericUpDown>("hNumericUpDown1").Value = 1;
            form.Find<NumericUpDown>("vNumericUpDown2").Value = 2;
            Ui.AnswerColor(form, Color.Red);
            form.Find<Button>("lineColorButton").PerformClick();
            Assert.Equal(255, form.Find<NumericUpDown>("lineRNumericUpDown").Value);
            var width = form.Find<Panel>("switch2Panel");
            // The width switch stepped once gives width 5, so the line around row 128 covers row
            // 126 but stops before row 124.
            Ui.MouseDown(width, width.Width - 1);
            Bitmap edit = form.Make(3, 1, 1);
            for (int x = 0; x < 256; x += 50) Assert.True(Ui.Same(Color.Red, edit.GetPixel(x, 128)), "x " + x);
            Assert.True(Ui.Same(Color.Red, edit.GetPixel(64, 10)));
            Assert.True(Ui.Same(Color.Red, edit.GetPixel(192, 240)));
            Assert.True(Ui.Same(Color.Red, edit.GetPixel(10, 126)));
            Assert.False(Ui.Same(Color.Red, edit.GetPixel(10, 124)));

            // A later line colour must show at the next draw without any other change.
            form.Rgb("line", Color.Blue);
            Assert.True(Ui.Same(Color.Blue, form.Make(3, 1, 1).GetPixel(10, 128)));
        });
    }

    [Fact]
    public void TheBackgroundTakesItsColourOrBecomesTransparent()
    {
        Ui.Run(form =>
        {
            Ui.AnswerColor(form, Color.Yellow);
            form.Find<Button>("backColorButton").PerformClick();
            // Yellow has no blue, so backB reads 0; more than 60000 of the 65536 pixels must be
            // yellow, which leaves room for the spots.
            Assert.Equal(0, form.Find<NumericUpDown>("backBNumericUpDown").Value);
            Assert.True(Ui.Count(form.Make(20, 5, 5), c => Ui.Same(c, Color.Yellow)) > 60000);

            // The transparency box turns those pixels to alpha 0, and clearing it brings the
            // yellow back.
            Ui.Click(form.Find<CheckBox>("backTransCheckBox"));
            Assert.True(Ui.Count(form.Make(20, 5, 5), c => c.A == 0) > 60000);
            Ui.Click(form.Find<CheckBox>("backTransCheckBox"));
            Assert.True(Ui.Count(form.Make(20, 5, 5), c => Ui.Same(c, Color.Yellow)) > 60000);
        });
    }

    [Fact]
    public void DotColoursComeFromTheDialogsAndTheColourBoxes()
    {
        Ui.Run(form =>
        {
            var picks = new[] { Color.Red, Color.Lime, Color.Blue };
            // Each dot colour button takes the colour answered for it, which then shows in its
            // panel and in its green box.
            for (int i = 1; i <= 3; i++)
            {
                Ui.AnswerColor(form, picks[i - 1]);
                form.Find<Button>("color" + i + "Button").PerformClick();
                Assert.True(Ui.Same(picks[i - 1], form.Find<Panel>("color" + i + "Panel").BackColor));
                Assert.Equal(picks[i - 1].G, form.Find<NumericUpDown>("c" + i + "GNumericUpDown").Value);
            }
            Bitmap edit = form.Make(300, 6, 10);
            foreach (var color in picks) Assert.True(Ui.Count(edit, c => Ui.Same(c, color)) > 100);

            form.Rgb("c2", Color.Magenta);
            Assert.True(Ui.Same(Color.Magenta, form.Find<Panel>("color2Panel").BackColor));
            Assert.True(Ui.Count(form.Make(300, 6, 10), c => Ui.Same(c, Color.Magenta)) > 100);
        });
    }

    [Fact]
    public void FlowerOptionsSetPetalsWidthAndStamenColours()
    {
        Ui.Run(form =>
        {
            form.Find<ListView>("shapeListView").Pick(15);
            Assert.True(form.Find<Panel>("asistansPanel").Visible);
            // Index 15 is one of the 13–16 shapes that open the assist panel; five petals, a swell
            // of 0.5, and red stamens with a blue outline must leave red pixels and at least one
            // strongly blue pixel.
            form.Find<NumericUpDown>("petalNumericUpDown").Value = 5;
            Assert.Equal(5, Ui.Data(form, "petal"));
            var width = form.Find<Panel>("switch4Panel");
            Ui.MouseDown(width, width.Width - 1);
            Assert.Equal(0.5f, Ui.Data(form, "swellValue"));
            Ui.AnswerColor(form, Color.Red);
            form.Find<Button>("stamenColorButton").PerformClick();
            Ui.AnswerColor(form, Color.Blue);
            form.Find<Button>("stamenOutlineButton").PerformClick();
            Assert.True(Ui.Same(Color.Blue, form.Find<Panel>("stamenOutlinePanel").BackColor));
            Bitmap edit = form.Make(10, 40, 40);
            Assert.True(Ui.Count(edit, c => Ui.Same(c, Color.Red)) > 20);
            Assert.True(Ui.Count(edit, c => c.B > 200 && c.R < 60 && c.G < 60) > 0);
        });
    }
}
