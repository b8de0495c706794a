// Stand-in for the SunnyUI control library (not served by any registry): plain Windows Forms
// controls under SunnyUI's names, with only the members this project calls.
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Sunny.UI
{
    /// <summary>
    /// Gives plain Windows Forms controls SunnyUI's names; this enum holds only Orange, and the
    /// dialogs ignore the style and mask arguments, unlike SunnyUI, which draws themed controls.
    /// </summary>
    public enum UIStyle { Orange }

    public class UISplitContainer : SplitContainer { }
    public class UITabControl : TabControl { }
    public class UICheckBox : CheckBox { }
    public class UILabel : Label { }
    public class UITextBox : TextBox { }
    public class UIProcessBar : ProgressBar { }
    public class UIProgressIndicator : Label { }
    public class UIContextMenuStrip : ContextMenuStrip { }

    public class UIButton : Button
    {
        public void ShowContextMenuStrip(ContextMenuStrip menu, int x, int y) => menu.Show(this, x, y);
    }

    public class UISymbolButton : UIButton
    {
        public bool Active { get; set; }
    }

    public class UIComboBox : ComboBox
    {
        public string IntString { get; set; }
    }

    /// <summary>A checkable tree; its Text is the checked nodes' texts joined by commas.</summary>
    public class UIComboTreeView : TreeView
    {
        public UIComboTreeView() { CheckBoxes = true; }

        public override string Text
        {
            get => string.Join(", ", Nodes.Cast<TreeNode>().Where(n => n.Checked).Select(n => n.Text));
            set { }
        }
    }

    public class UIForm : Form
    {
        public bool ShowAskDialog(string title, string message, UIStyle style = UIStyle.Orange, bool showMask = false)
            => ShowMessage(title, message, true);

        public void ShowWarningDialog(string message, bool showMask = false) => ShowMessage(Text, message, false);

        private bool ShowMessage(string title, string message, bool ask)
        {
            using var dialog = new UIEditForm { Text = title };
            var label = new UILabel { Text = message, Dock = DockStyle.Fill };
            dialog.Controls.Add(label);
            label.BringToFront();
            dialog.btnCancel.Visible = ask;
            return dialog.ShowDialog(this) == DialogResult.OK;
        }
    }

    /// <summary>A dialog with OK and Cancel at its bottom.</summary>
    public class UIEditForm : UIForm
    {
        protected internal readonly UIButton btnOK = new UIButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        protected internal readonly UIButton btnCancel = new UIButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

        public UIEditForm()
        {
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            bottom.Controls.AddRange(new Control[] { btnOK, btnCancel });
            Controls.Add(bottom);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }
    }

    public static class UIMessageTip
    {
        /// <summary>
        /// Only writes the text to the trace output and shows nothing on screen, unlike SunnyUI,
        /// which pops up a tip; delay, style, point and isCenter are ignored.
        /// </summary>
        public static void ShowOk(string text, int delay = 1000, object style = null, object point = null, bool isCenter = false)
            => Trace.WriteLine(text);
    }

    public class BaseConfig<T> where T : BaseConfig<T>, new()
    {
        public static T Current { get; } = new T();
    }

    public static class StringEx
    {
        /// <summary>The text before the first separator, or the whole text when it has none.</summary>
        public static string SplitFirst(this string text, string separator, bool ignoreCase = false)
        {
            var i = text?.IndexOf(separator, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) ?? -1;
            return i < 0 ? text : text.Substring(0, i);
        }

        /// <summary>The text after the last separator, or the whole text when it has none.</summary>
        public static string SplitLast(this string text, string separator, bool ignoreCase = false)
        {
            var i = text?.LastIndexOf(separator, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) ?? -1;
            return i < 0 ? text : text.Substring(i + separator.Length);
        }
    }
}
