/*
 * Two static wrappers show a modal box titled 系统提示 with only an OK button; they differ only in the
 * error or information icon.
 */
using System;
using System.Windows.Forms; 

namespace JxCommonClass
{
    //重写消息框
    public class Message_valnonia
    {
        public static void MessageError(String mess)
        {
            MessageBox.Show(mess, "系统提示",
                MessageBoxButtons.OK,
               MessageBoxIcon.Error);
        }
        public static void MessageInformation(String mess)
        {
            MessageBox.Show(mess, "系统提示",
                MessageBoxButtons.OK,
               MessageBoxIcon.Information);
        }
    }
}
