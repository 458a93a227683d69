/*
 * Builds and shows a modal error window for a failed call: the declaring type and method name from
 * reflection, each passed value on its own line, then the error message and the stack trace, each
 * in a read-only scrolling box. Callers go through the static Show, which creates the form, blocks
 * in ShowDialog until the window is closed, and then disposes it.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace ValdaTia
{
    /// <summary>
    /// Shows an error of a wrapper call: the class and method, the values passed, the message and the stack trace.
    /// </summary>
    internal class FormErrorMessage : Form
    {
        private FormErrorMessage(MethodBase AIMethodInfo, string AIErrorMessage, string AIStackTrace, object[] list)
        {
            // A null method gives an empty name, so the title is then just "ValdaTia error: ".
            string Method = AIMethodInfo == null ? "" : AIMethodInfo.DeclaringType.Name + "." + AIMethodInfo.Name;
            StringBuilder Values = new StringBuilder();
            // A null list gives no value lines instead of throwing.
            foreach (object Value in list ?? new object[0])
                Values.Append(Describe(Value)).Append("\r\n");

            Text = "ValdaTia error: " + Method;
            ClientSize = new System.Drawing.Size(600, 460);
            StartPosition = FormStartPosition.CenterScreen;

            Label MethodLabel = new Label();
            MethodLabel.Text = Method;
            MethodLabel.SetBounds(10, 10, 580, 20);
            TextBox ValuesBox = NewBox("Values passed:\r\n" + Values, 35, 90);
            TextBox MessageText = NewBox(AIErrorMessage, 130, 80);
            TextBox StackBox = NewBox(AIStackTrace, 215, 195);
            Button OK = new Button();
            OK.Text = "OK";
            OK.SetBounds(505, 420, 85, 28);
            OK.DialogResult = DialogResult.OK;
            // OK is both the accept and the cancel button, so Enter and Escape close the window as
            // a click on OK does.
            AcceptButton = OK;
            CancelButton = OK;
            Controls.AddRange(new Control[] { MethodLabel, ValuesBox, MessageText, StackBox, OK });
        }

        /// <summary>
        /// Every box shares the same left edge and width, and only the top and height differ, so
        /// the three boxes stack between the label and the button.
        /// </summary>
        private TextBox NewBox(string AIText, int AITop, int AIHeight)
        {
            TextBox Box = new TextBox();
            Box.Multiline = true;
            Box.ReadOnly = true;
            Box.ScrollBars = ScrollBars.Vertical;
            Box.Text = AIText;
            Box.SetBounds(10, AITop, 580, AIHeight);
            return Box;
        }

        /// <summary>
        /// Null gives "null". An array gives its type name followed by its elements, so new int[] {
        /// 1, 2 } gives "Int32[]: 1 2". Any other value gives its ToString, and a null element
        /// inside an array adds nothing after its space.
        /// </summary>
        private static string Describe(object AIValue)
        {
            if (AIValue == null)
                return "null";
            Array Values = AIValue as Array;
            if (Values == null)
                return AIValue.ToString();
            StringBuilder Text = new StringBuilder(AIValue.GetType().Name + ":");
            foreach (object Value in Values)
                Text.Append(" ").Append(Value);
            return Text.ToString();
        }

        public static void Show(MethodBase AIMethodInfo, string AIErrorMessage, string AIStackTrace, params object[] list)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it after the dialog returns.
            using (FormErrorMessage Form = new FormErrorMessage(AIMethodInfo, AIErrorMessage, AIStackTrace, list))
                Form.ShowDialog();
        }
    }
}
