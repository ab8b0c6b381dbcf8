/*
 * Checks the text shown by FormShowMessage and by both Message_valnonia boxes, reading each dialog
 * while it is open.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using JxCommonClass;
using Xunit;

// Runs under Xvfb: each dialog is read and closed from a timer while it is shown.
public class DialogTests
{
    /// <summary>
    /// show blocks until the dialog closes, so only the timer tick inside the modal loop can close
    /// it. Without focus ActiveForm can be null, so the last open form is used instead. If nothing
    /// ever opens, show never returns.
    /// </summary>
    static Form ShowAndClose(Action show)
    {
        Form seen = null;
        Timer timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            seen = Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null);
            if (seen != null)
            {
                timer.Stop();
                seen.Close();
            }
        };
        timer.Start();
        show();
        timer.Dispose();
        return seen;
    }

    [Fact]
    public void FormShowMessageShowsTheTextForItsType()
    {
        FormShowMessage form = new FormShowMessage("mp3");
        Form seen = ShowAndClose(() => form.ShowDialog());
        Assert.Same(form, seen);
        Assert.Equal("提示", seen.Text);
        // The mp3 type puts its name into the prompt 请插入mp3文件!.
        Assert.Equal("请插入mp3文件!", seen.Controls["label1"].Text);
    }

    [Fact]
    public void MessageBoxesShowTheMessageUnderTheSystemCaption()
    {
        foreach (Action<string> message in new Action<string>[] { Message_valnonia.MessageError, Message_valnonia.MessageInformation })
        {
            Form seen = ShowAndClose(() => message("出错了"));
            Assert.Equal("系统提示", seen.Text);
            // The message box keeps its text in the private field msgbox_text, which is read by
            // reflection.
            Assert.Equal("出错了", seen.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(seen));
        }
    }
}
