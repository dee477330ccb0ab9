using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Drives the program's modal forms from a test: finds them and plays the user's part.
/// </summary>
internal static class Ui
{
    /// <summary>
    /// Starts the program's UI thread before any other thread uses X, so that Mono's hidden
    /// clipboard window belongs to a thread that answers X requests. Each UI test class calls it
    /// first.
    /// </summary>
    internal static void Init()
    {
        Matrox.PowerDesk.SingletonThread.Invoke(new MethodInvoker(() => { }));
    }

    /// <summary>
    /// Runs the test's steps on the program's one UI thread and waits for them.
    /// </summary>
    internal static void OnUiThread(MethodInvoker steps)
    {
        Matrox.PowerDesk.SingletonThread.Invoke(steps);
    }

    /// <summary>
    /// Runs the action on the program's one UI thread, from a thread that waits for it, so that
    /// its modal forms can be driven meanwhile (Mono's forms are not safe on several UI threads).
    /// </summary>
    internal static Thread RunOnUiThread(ThreadStart start)
    {
        Thread thread = new Thread(() => Matrox.PowerDesk.SingletonThread.Invoke(start));
        thread.Start();
        return thread;
    }

    internal static T WaitForForm<T>(Func<T, bool> match) where T : Form
    {
        for (int i = 0; i < 200; i++)
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
            if (form != null)
                return form;
            Thread.Sleep(50);
        }
        throw new TimeoutException("No " + typeof(T).Name + " was shown; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.Text)));
    }

    /// <summary>
    /// Drags the left mouse button across the form, in its client coordinates.
    /// </summary>
    internal static void Drag(Form form, Point from, Point to)
    {
        form.Invoke(new MethodInvoker(() =>
        {
            Mouse(form, "OnMouseDown", from);
            Mouse(form, "OnMouseMove", to);
            Mouse(form, "OnMouseUp", to);
        }));
    }

    /// <summary>
    /// Presses and releases the left mouse button on the control, in its client coordinates, as
    /// Mono's X driver hands a click to the control's window procedure.
    /// </summary>
    internal static void Click(Control control, Point point)
    {
        const int WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202, MK_LBUTTON = 1;
        IntPtr position = (IntPtr)((point.Y << 16) | point.X);
        control.Invoke(new MethodInvoker(() =>
        {
            Private.Call(control, "WndProc", Message.Create(control.Handle, WM_LBUTTONDOWN, (IntPtr)MK_LBUTTON, position));
            Private.Call(control, "WndProc", Message.Create(control.Handle, WM_LBUTTONUP, IntPtr.Zero, position));
        }));
    }

    private static void Mouse(Form form, string handler, Point point)
    {
        Private.Call(form, handler, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
    }

    internal static Form ShowColoredForm(Rectangle bounds, Color color)
    {
        Form form = null;
        Matrox.PowerDesk.SingletonThread.Invoke(new MethodInvoker(() =>
        {
            form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.Manual;
            form.BackColor = color;
            form.Bounds = bounds;
            form.Show();
        }));
        Thread.Sleep(500);
        return form;
    }
}

internal static class SaveDialog
{
    /// <summary>
    /// Types the file name into the shown "Save As" dialog and presses Save.
    /// </summary>
    internal static void SaveAs(string path)
    {
        Form dialog = Ui.WaitForForm<Form>(f => f.Text == "Save As");
        dialog.Invoke(new MethodInvoker(() =>
        {
            dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
        }));
    }
}

internal static class Dialogs
{
    /// <summary>
    /// Presses the button of the shown dialog that has the caption.
    /// </summary>
    internal static void Answer(string caption, string button)
    {
        Form dialog = Ui.WaitForForm<Form>(f => f.Text == caption);
        dialog.Invoke(new MethodInvoker(() => FindButton(dialog, button).PerformClick()));
    }

    private static Button FindButton(Control parent, string text)
    {
        foreach (Control child in parent.Controls)
        {
            Button button = child as Button ?? FindButton(child, text);
            if (button != null && button.Text.Replace("&", "") == text)
                return button;
        }
        return null;
    }
}

/// <summary>
/// Reaches the program's non-public members where the user's click or key would.
/// </summary>
internal static class Private
{
    private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

    internal static object Get(object target, string field)
    {
        return target.GetType().GetField(field, Instance).GetValue(target);
    }

    internal static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Instance).SetValue(target, value);
    }

    internal static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, Instance).Invoke(target, args);
    }

    /// <summary>
    /// Calls an event handler as its event would.
    /// </summary>
    internal static void Click(object target, string handler)
    {
        Call(target, handler, null, EventArgs.Empty);
    }
}
