/*
 * Exercises the menu items: 新規作成 restoring defaults, the three save items writing PNGs to
 * temporary files, and the empty-name warning. It also covers exit, the assist panel, the help
 * manual beside the assembly, and the about dialog. SaveThrough reads each saved file into memory
 * and deletes it before the next save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CreateMaterial;
using Xunit;

public class MenuTests
{
    static string TempPng()
    {
        // Each call returns a fresh GUID-named path in a shared temp subfolder, so saves from
        // different tests do not collide; CreateDirectory also works when the folder already
        // exists.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CreateMaterial.Tests")).FullName;
        return Path.Combine(folder, Guid.NewGuid().ToString("N") + ".png");
    }

    /// <summary>
    /// Saves through the menu item, answering its dialog with a new file name, then reads the PNG
    /// and removes it, so that the next save dialog opens on no images.
    /// </summary>
    static Bitmap SaveThrough(Form1 form, string menuItem)
    {
        string path = TempPng();
        Ui.AnswerSave(path);
        form.Menu(menuItem).PerformClick();
        // A Bitmap loaded from a file keeps the file locked until it is disposed, so the pixels
        // are copied first and only the copy outlives the using block, letting File.Delete
        // succeed.
        using (var file = new Bitmap(path))
        {
            var copy = new Bitmap(file);
            File.Delete(path);
            return copy;
        }
    }

    [Fact]
    public void NewPutsTheSettingsBackToTheirDefaults()
    {
        Ui.Run(form =>
        {
            // Every setting is first moved off its default, with all three switches stepped to
            // their top and a blur level set and then unchecked, so 新規作成 must restore each one.
            form.Find<ComboBox>("imgSizeComboBox").SelectedIndex = 5;
            form.Rgb("c1", Color.Red);
            form.Rgb("back", Color.Blue);
            form.Find<NumericUpDown>("ratio1NumericUpDown").Value = 3;
            form.Rgb("line", Color.FromArgb(0, 200, 200));
            form.Rgb("outLine", Color.FromArgb(255, 0, 255));
            foreach (var name in new[] { "switch2Panel", "switch3Panel", "switch4Panel" })
            {
                var panel = form.Find<Panel>(name);
                for (int i = 0; i < 3; i++) Ui.MouseDown(panel, panel.Width - 1);
            }
            Ui.Click(form.Find<Panel>("switchPanel"));
            form.Find<CheckBox>("blurCheckBox").Checked = true;
            for (int i = 0; i < 3; i++) form.Find<Button>("blurRightButton").PerformClick();
            form.Find<CheckBox>("blurCheckBox").Checked = false;
            form.Make(50, 20, 30);
            form.Menu("新規作成ToolStripMenuItem").PerformClick();
            // After 新規作成 the spot count is 800, both diameters are 1, and the size index is 2
            // (64×64); the colours are Gainsboro, White, Silver and Black, and their stored
            // channels match.
            Assert.Equal(800, form.Find<NumericUpDown>("spotCountNumeric").Value);
            Assert.Equal(1, form.Find<NumericUpDown>("minRNumericUpDown").Value);
            Assert.Equal(1, form.Find<NumericUpDown>("maxRNumericUpDown").Value);
            Assert.Equal(1.0f, Ui.Data(form, "dotRatio"));
            Assert.Equal(new Size(64, 64), form.Find<PictureBox>("complatePictureBox").Size);
            Assert.Equal(2, form.Find<ComboBox>("imgSizeComboBox").SelectedIndex);
            Assert.True(Ui.Same(Color.Gainsboro, form.Find<Panel>("color1Panel").BackColor));
            Assert.True(Ui.Same(Color.White, form.Find<Panel>("backPanel").BackColor));
            Assert.Equal((byte)220, Ui.Data(form, "dot1Color_R"));
            Assert.Equal((byte)255, Ui.Data(form, "backColor_B"));
            Assert.True(Ui.Same(Color.Silver, form.Find<Panel>("lineColorPanel").BackColor));
            Assert.True(Ui.Same(Color.Black, form.Find<Panel>("outLineColorPanel").BackColor));
            Assert.Equal((byte)192, Ui.Data(form, "lineColor_B"));
            Assert.Equal((byte)0, Ui.Data(form, "outLineColor_B"));
            Assert.Equal(0, Ui.Data(form, "lineSelect"));
            Assert.Equal(0.1f, Ui.Data(form, "lineSize"));
            Assert.Equal(0, Ui.Data(form, "outLineSelect"));
            Assert.Equal(1.0f, Ui.Data(form, "outLineSize"));
            Assert.Equal(0, Ui.Data(form, "swellSelect"));
            Assert.Equal(0.2f, Ui.Data(form, "swellValue"));
            Assert.False(Ui.Field<bool>(form, "gradeType"));
            Assert.Equal(1, Ui.Field<int>(form, "blurBarValue"));
        });
    }

    /// <summary>
    /// A dialog that comes back with OK and no file name (a FileOk handler blanks the typed one)
    /// gets the warning, and nothing is saved.
    /// </summary>
    static void AssertEmptyNameWarns(Form1 form, string menuItem)
    {
        var dialog = Ui.Field<SaveFileDialog>(form, "saveFileDialog");
        CancelEventHandler blank = (s, e) => dialog.FileName = "";
        dialog.FileOk += blank;
        string path = TempPng(), warning = null;
        Ui.AnswerSave(path);
        Ui.Answer(box =>
        {
            warning = box.Text;
            Ui.Press(box, "OK");
        }, "警告");
        form.Menu(menuItem).PerformClick();
        // Removing the handler after the click keeps later saves on the same dialog from being
        // blanked.
        dialog.FileOk -= blank;
        Assert.Equal("警告", warning);
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void SaveFinishedImageWritesItAsPngAndWarnsOnAnEmptyName()
    {
        Ui.Run(form =>
        {
            using (var saved = SaveThrough(form, "完成画像保存ToolStripMenuItem"))
            {
                Assert.Equal(new Size(64, 64), saved.Size);
                Assert.Equal(form.Image("complatePictureBox").GetPixel(30, 30), saved.GetPixel(30, 30));
            }

            AssertEmptyNameWarns(form, "完成画像保存ToolStripMenuItem");
        });
    }

    [Fact]
    public void SaveTileImageRepeatsTheFinishedImage()
    {
        Ui.Run(form =>
        {
            Bitmap complete = form.Image("complatePictureBox");
            using (var saved = SaveThrough(form, "編集画像保存ToolStripMenuItem"))
            {
                Assert.Equal(new Size(256, 256), saved.Size);
                // The 64×64 finished image tiles the 256×256 save four times each way; sample i =
                // 7 compares finished pixel (7, 1) with saved pixel (199, 193) in the last tile of
                // the bottom row.
                for (int i = 0; i < 200; i += 7)
                    Assert.Equal(complete.GetPixel(i % 64, i / 4 % 64), saved.GetPixel(i % 64 + 64 * (i % 4), i / 4 % 64 + 192));
            }
            AssertEmptyNameWarns(form, "編集画像保存ToolStripMenuItem");
        });
    }

    [Fact]
    public void SaveTileImageAboveHalfTheEditSizeSavesTheFinishedImageAlone()
    {
        Ui.Run(form =>
        {
            // Index 7 gives a side of 144; two copies would need 288 > 256, so the save holds the
            // finished image alone.
            form.Find<ComboBox>("imgSizeComboBox").SelectedIndex = 7;
            using (var saved = SaveThrough(form, "編集画像保存ToolStripMenuItem")) Assert.Equal(new Size(144, 144), saved.Size);
        });
    }

    [Fact]
    public void SaveTileImageKeepsTheGradientBehindTransparentTiles()
    {
        Ui.Run(form =>
        {
            Ui.Click(form.Find<CheckBox>("transCheckBox"));
            // Twenty steps make the tiles fully transparent, so the saved edge pixels come from
            // the gradient behind them, red on the left fading out on the right.
            for (int i = 0; i < 20; i++) form.Find<Button>("transRightButton").PerformClick();
            form.Find<CheckBox>("gradeCheckBox").Checked = true;
            using (var saved = SaveThrough(form, "編集画像保存ToolStripMenuItem"))
            {
                Assert.True(saved.GetPixel(1, 100).R > 240);
                Assert.True(saved.GetPixel(254, 100).R < 15);
            }
        });
    }

    [Fact]
    public void SaveEditImageWritesTheEditViewAsPng()
    {
        Ui.Run(form =>
        {
            Bitmap edit = form.Image("editPictureBox");
            using (var saved = SaveThrough(form, "編集表示画像保存ToolStripMenuItem1"))
            {
                Assert.Equal(new Size(256, 256), saved.Size);
                for (int i = 0; i < 256; i += 5) Assert.Equal(edit.GetPixel(i, 255 - i), saved.GetPixel(i, 255 - i));
            }
        });
    }

    [Fact]
    public void ExitClosesTheWindow()
    {
        Ui.Run(form =>
        {
            form.Menu("終了ToolStripMenuItem").PerformClick();
            // DoEvents lets the pending close finish before visibility is checked.
            Application.DoEvents();
            Assert.False(form.Visible);
        });
    }

    [Fact]
    public void TheAssistPanelOpensFromTheMenuClosesWithOkAndItsHandleDrags()
    {
        Ui.Run(form =>
        {
            var panel = form.Find<Panel>("asistansPanel");
            form.Menu("補助設定表示ToolStripMenuItem").PerformClick();
            Assert.True(panel.Visible);
            // Pressing on the drag handle must not hide the panel; only button1 closes it.
            Ui.MouseDown(form.Find<Label>("movePLabel"), 5);
            Assert.True(panel.Visible);
            form.Find<Button>("button1").PerformClick();
            Assert.False(panel.Visible);
        });
    }

    [Fact]
    public void TheManualTheHelpMenuOpensLiesBesideTheProgram()
    {
        // The manual must sit beside the built assembly, so the build has to copy it there; its
        // first five bytes must be the PDF signature.
        string folder = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
        byte[] pdf = File.ReadAllBytes(Path.Combine(folder, "斑模様作成取扱説明書.pdf"));
        Assert.Equal("%PDF-", System.Text.Encoding.ASCII.GetString(pdf, 0, 5));
    }

    [Fact]
    public void AboutShowsTheNameAndVersionAndOkClosesIt()
    {
        Ui.Run(form =>
        {
            string text = null;
            Form shown = null;
            Ui.Answer(about =>
            {
                shown = about;
                // The callback joins the dialog's title and every control text into one string, so
                // the asserts can find the title, the product name and the assembly version.
                text = about.Text + ":" + string.Join("|", about.Controls.Cast<Control>().Select(c => c.Text));
                Ui.Press(about, "OK");
            });
            form.Menu("バージョン情報ToolStripMenuItem").PerformClick();
            Assert.Contains("バージョン情報", text);
            Assert.Contains("斑模様作成", text);
            Assert.Contains(typeof(Form1).Assembly.GetName().Version.ToString(), text);
            // After OK the dialog must be hidden, and a later draw on the main form must still
            // work.
            Assert.False(shown.Visible);
            form.Make(10, 5, 5);
        });
    }
}
