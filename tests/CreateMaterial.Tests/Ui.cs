using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CreateMaterial;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each test on one STA thread, with Form1 created and shown as Program does, and drives
/// its controls as a user would.
/// </summary>
static class Ui
{
    static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

    static Ui()
    {
        var thread = new Thread(() =>
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            foreach (var action in queue.GetConsumingEnumerable()) action();
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
    }

    public static void OnUiThread(Action action)
    {
        Exception error = null;
        using (var done = new ManualResetEventSlim())
        {
            queue.Add(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
        }
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    public static void Run(Action<Form1> test)
    {
        OnUiThread(() =>
        {
            var form = new Form1();
            try
            {
                form.Show();
                Application.DoEvents();
                test(form);
            }
            finally
            {
                form.Dispose();
                Application.DoEvents();
            }
        });
    }

    public static T Find<T>(this Form1 form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    public static ToolStripMenuItem Menu(this Form1 form, string name)
    {
        return form.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
            .SelectMany(top => top.DropDownItems.OfType<ToolStripMenuItem>())
            .Single(item => item.Name == name);
    }

    /// <summary>A mouse click on a control that has no PerformClick (CheckBox, ListView, Panel).</summary>
    public static void Click(Control control)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(control, new object[] { EventArgs.Empty });
    }

    public static void MouseDown(Control control, int x)
    {
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 1, 0) });
    }

    public static void Pick(this ListView list, int index)
    {
        list.Items[index].Selected = true;
        Click(list);
    }

    public static T Field<T>(object owner, string name)
    {
        var field = owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        return (T)field.GetValue(owner);
    }

    public static object Data(Form1 form, string member)
    {
        object data = Field<object>(form, "materialData");
        return data.GetType().GetField(member).GetValue(data);
    }

    /// <summary>Answers the next modal dialog from a timer started before the click.</summary>
    public static void Answer(Action<Form> answer, string title = null)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && (title == null || f.Text == title));
            if (dialog == null) return;
            timer.Stop();
            timer.Dispose();
            answer(dialog);
        };
        timer.Start();
    }

    public static void Press(Form dialog, string text)
    {
        dialog.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
    }

    /// <summary>Picks a colour in the open ColorDialog of Form1 and presses OK.</summary>
    public static void AnswerColor(Form1 form, Color color)
    {
        Answer(dialog =>
        {
            Field<ColorDialog>(form, "colorDialog").Color = color;
            Press(dialog, "OK");
        });
    }

    /// <summary>Types a file name into the open SaveFileDialog and presses Save.</summary>
    public static void AnswerSave(string path)
    {
        Answer(dialog =>
        {
            dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => c.Top).First().Text = path;
            Press(dialog, "Save");
        });
    }

    public static Bitmap Image(this Form1 form, string pictureBox)
    {
        return (Bitmap)form.Find<PictureBox>(pictureBox).Image;
    }

    public static int Count(Bitmap bitmap, Func<Color, bool> match)
    {
        int n = 0;
        for (int y = 0; y < bitmap.Height; y++)
            for (int x = 0; x < bitmap.Width; x++)
                if (match(bitmap.GetPixel(x, y))) n++;
        return n;
    }

    /// <summary>Types a colour into the R, G and B boxes named prefix + R/G/B + NumericUpDown.</summary>
    public static void Rgb(this Form1 form, string prefix, Color color)
    {
        form.Find<NumericUpDown>(prefix + "RNumericUpDown").Value = color.R;
        form.Find<NumericUpDown>(prefix + "GNumericUpDown").Value = color.G;
        form.Find<NumericUpDown>(prefix + "BNumericUpDown").Value = color.B;
    }

    /// <summary>Types the three dot colours 色1, 色2 and 色3.</summary>
    public static void Dots(this Form1 form, Color c1, Color c2, Color c3)
    {
        form.Rgb("c1", c1);
        form.Rgb("c2", c2);
        form.Rgb("c3", c3);
    }

    /// <summary>Sets 密度, 最小径 and 最大径 and presses 素材作成.</summary>
    public static Bitmap Make(this Form1 form, int spots, int minR, int maxR)
    {
        form.Find<NumericUpDown>("spotCountNumeric").Value = spots;
        form.Find<NumericUpDown>("minRNumericUpDown").Value = minR;
        form.Find<NumericUpDown>("maxRNumericUpDown").Value = maxR;
        form.Find<Button>("makeButton").PerformClick();
        return form.Image("editPictureBox");
    }

    /// <summary>
    /// How much wider than tall the spots are: edges met along the columns (one pair for every
    /// pixel of width) over edges met along the rows (one pair for every pixel of height).
    /// </summary>
    public static double Stretch(Bitmap bitmap, Color background)
    {
        Func<int, int, bool> spot = (x, y) => !Same(bitmap.GetPixel(x, y), background);
        int alongRows = 0, alongColumns = 0;
        for (int y = 0; y < bitmap.Height; y++)
            for (int x = 1; x < bitmap.Width; x++)
                if (spot(x, y) != spot(x - 1, y)) alongRows++;
        for (int x = 0; x < bitmap.Width; x++)
            for (int y = 1; y < bitmap.Height; y++)
                if (spot(x, y) != spot(x, y - 1)) alongColumns++;
        return (double)alongColumns / alongRows;
    }

    public static bool Same(Color a, Color b)
    {
        return a.ToArgb() == b.ToArgb();
    }
}
