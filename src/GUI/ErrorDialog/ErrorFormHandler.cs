/*
 * Puts each message, followed by a newline, into the text box of a new ErrorMsgBox and shows the
 * box without blocking. An empty list shows an empty box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MSMTray.GUI.ErrorDialog
{
    internal static class ErrorFormHandler
    {
        public static void buildErrorForm(List<String> errorMesages)
        {
            ErrorMsgBox erFrm = new ErrorMsgBox();
            erFrm.TextBox_ErrorMessage.Text = "";
            foreach (String msg in errorMesages)
            {
                erFrm.TextBox_ErrorMessage.Text += msg + Environment.NewLine;
            }
            erFrm.Show();
        }
    }
}
