/*
 * Date picker whose text part is made read-only once the template is applied, so a date can only
 * be chosen with the control button, as its tooltip tells the user.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace MivaFen.Samples.PurchaseOrderDemo.UI
{
    public class ValidationDatePicker : DatePicker
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            DatePickerTextBox textBox = this.GetTemplateChild("TextBox") as DatePickerTextBox;
            textBox.IsReadOnly = true;
            ToolTipService.SetToolTip(this, new ToolTip{Content = new TextBlock { Text = "Use control button to set desired date."}});
        }
    }
}
