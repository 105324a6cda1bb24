/*
 * Text box that checks its own text against one of several validation modes and shows the result
 * as a red or dark gray border. Validation runs on every text change and on losing focus, and
 * PurchaseOrderFormPresenter also calls CheckValid directly before export. In the numeric modes,
 * key presses that cannot form the expected number are blocked before they reach the base text
 * box. A tooltip shows the current mode's requirement text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MivaFen.Samples.PurchaseOrderDemo.UI
{
    public class ValidationTextBox : TextBox
    {
        private bool _isValid;
        private ValidationMode _validationMode;
        private Dictionary<ValidationMode, string> _validationRequirements;

        public ValidationTextBox()
        {
            this._validationMode = ValidationMode.String;
            Dictionary<ValidationMode, string> validation = new Dictionary<ValidationMode, string>();
            validation.Add(ValidationMode.String, "Text cannot be empty.");
            validation.Add(ValidationMode.DoublePositive, "Has to be a double positive value.");
            validation.Add(ValidationMode.DoubleZeroPositive, "Has to be zero or a double positive value.");
            validation.Add(ValidationMode.IntegerPositive, "Has to be an integer positive value.");
			// The dictionary must be stored before the ValidationMode setter runs, because the
			// setter reads RequirementString, which looks up this dictionary.
			this._validationRequirements = validation;
            this.ValidationMode = this._validationMode;
            this.LostFocus += new RoutedEventHandler(ValidationTextBox_LostFocus);
            this.TextChanged += new TextChangedEventHandler(ValidationTextBox_TextChanged);
        }

        public bool IsValid
        {
            get
            {
                return this._isValid;
            }
            set
            {
                // Only the border color changes; both states use a thickness of 1.
                this._isValid = value;
                if (!this._isValid)
                {
                    this.BorderBrush = new SolidColorBrush(Colors.Red);
                    this.BorderThickness = new Thickness(1.0);
                }
                else
                {
                    this.BorderBrush = new SolidColorBrush(Colors.DarkGray);
                    this.BorderThickness = new Thickness(1.0);
                }
            }
        }

        public ValidationMode ValidationMode
        {
            get
            {
                return this._validationMode;
            }
            set
            {
                this._validationMode = value;
				// The tooltip is rebuilt on each mode change so it shows that mode's requirement.
				ToolTipService.SetToolTip(this, new ToolTip { Content = new TextBlock { Text = this.RequirementString } });
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Allow all text input.
            if (this.ValidationMode != ValidationMode.String)
            {
                // Ignore input while only the Shift key is held.
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // Handled is set before the checks below, so the key stays blocked whatever
                    // they decide.
                    e.Handled = true;
                }

                bool allowed;
                if (!e.Handled && (e.Key < Key.D0 || e.Key > Key.D9) && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right)
                {
                    // Covers keys other than digits, Delete and the arrows. The double modes
                    // accept only Decimal or Unknown, IntegerPositive accepts none, and other
                    // modes accept all, so Decimal in IntegerPositive is refused.
                    allowed = (e.Key == Key.Decimal || e.Key == Key.Unknown || (this.ValidationMode != ValidationMode.DoublePositive && this.ValidationMode != ValidationMode.DoubleZeroPositive)) && this.ValidationMode != ValidationMode.IntegerPositive;
                }
                else
                {
                    allowed = true;
                }

                if (!allowed)
                {
                    // Refused keys still pass when they are numeric-keypad digits or Backspace, so
                    // these work in every numeric mode.
                    if ((e.Key < Key.NumPad0 || e.Key > Key.NumPad9) && e.Key != Key.Back)
                    {
                        e.Handled = true;
                    }
                }
            }

            base.OnKeyDown(e);
        }

        void ValidationTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.CheckValid();
        }

        private void ValidationTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.CheckValid();
        }

        public bool CheckValid()
        {
            // Non-empty text is enough only in String mode; each numeric case replaces this result
            // entirely.
            bool valid = !String.IsNullOrEmpty(this.Text);
            switch (this.ValidationMode)
            {
                default:
                    break;

                case ValidationMode.DoublePositive:
                    {
                        double number;
                        // When parsing fails the number stays 0, so text such as abc, and 0
                        // itself, are invalid.
                        double.TryParse(this.Text, out number);
                        valid = number > 0;

                        break;
                    }

                case ValidationMode.DoubleZeroPositive:
                    {
                        double number;
                        try
                        {
                            number = double.Parse(this.Text);
                        }
                        catch (Exception)
                        {
                            // Unparseable or empty text maps to -1 so it fails the zero-or-more
                            // test, while 0 itself passes.
                            number = -1;
                        }
                        valid = number >= 0;

                        break;
                    }

                case ValidationMode.IntegerPositive:
                    {
                        int number;
                        try
                        {
                            number = int.Parse(this.Text);
                        }
                        catch (Exception)
                        {
                            // The same -1 fallback applies, and 0 fails too since the value must
                            // be above zero; 2.5 does not parse as an int and is refused.
                            number = -1;
                        }
                        valid = number > 0;

                        break;
                    }
            }

            this.IsValid = valid;
            return this.IsValid;
        }

        public string RequirementString
        {
            get
            {
                // Modes without an entry fall back to a generic message.
                return this._validationRequirements.ContainsKey(this.ValidationMode) ? this._validationRequirements[this.ValidationMode] : "Has to have correct value.";
            }
        }
    }
}
