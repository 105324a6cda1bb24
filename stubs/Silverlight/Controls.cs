// Stand-in for Silverlight's controls (System.Windows.Controls and the SDK's DatePicker): each keeps its
// values and raises its change events; there is no layout, drawing or input, and no control templates.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public abstract class Control : FrameworkElement
    {
        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        // Nothing here calls it: the stand-in has no keyboard.
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        protected DependencyObject GetTemplateChild(string childName)
        {
            return null;
        }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return this.content; }
            set
            {
                this.RemoveChild(this.content);
                this.content = value;
                this.AddChild(value);
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return new[] { this.content }.OfType<FrameworkElement>(); }
        }
    }

    public class StackPanel : FrameworkElement
    {
        private readonly UIElementCollection children;

        public StackPanel()
        {
            this.children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return this.children; }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return this.children.OfType<FrameworkElement>(); }
        }
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            this.owner.AddChild(item);
        }

        protected override void RemoveItem(int index)
        {
            this.owner.RemoveChild(this[index]);
            base.RemoveItem(index);
        }
    }

    public class Border : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get { return this.child; }
            set
            {
                this.RemoveChild(this.child);
                this.child = value;
                this.AddChild(value);
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return new[] { this.child }.OfType<FrameworkElement>(); }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        public string Text { get; set; }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        private string text = "";

        public string Text
        {
            get { return this.text; }
            set
            {
                value = value ?? "";
                if (value != this.text)
                {
                    this.text = value;
                    this.OnTargetChanged(TextProperty);
                    if (this.TextChanged != null)
                    {
                        this.TextChanged(this, new TextChangedEventArgs());
                    }
                }
            }
        }

        public bool IsReadOnly { get; set; }

        public event TextChangedEventHandler TextChanged;
    }

    public class Button : Control
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        protected virtual void OnClick()
        {
            if (this.Click != null)
            {
                this.Click(this, new RoutedEventArgs());
            }
        }

        internal void RaiseClick()
        {
            this.OnClick();
        }
    }

    public class ItemsControl : Control
    {
        private readonly ItemCollection items;

        public ItemsControl()
        {
            this.items = new ItemCollection(this);
        }

        public ItemCollection Items
        {
            get { return this.items; }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return this.items.OfType<FrameworkElement>(); }
        }

        internal virtual void OnItemRemoved(object item)
        {
            this.RemoveChild(item);
        }
    }

    public sealed class ItemCollection : Collection<object>
    {
        private readonly ItemsControl owner;

        internal ItemCollection(ItemsControl owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            this.owner.AddChild(item);
        }

        protected override void RemoveItem(int index)
        {
            object item = this[index];
            base.RemoveItem(index);
            this.owner.OnItemRemoved(item);
        }
    }

    public class ListBox : ItemsControl
    {
        /// <summary>
        /// Set where the user picks an item; an item removed from Items is no longer selected.
        /// </summary>
        public object SelectedItem { get; set; }

        internal override void OnItemRemoved(object item)
        {
            base.OnItemRemoved(item);
            if (this.SelectedItem == item)
            {
                this.SelectedItem = null;
            }
        }
    }

    public class DatePicker : Control
    {
        public static readonly DependencyProperty SelectedDateProperty = new DependencyProperty("SelectedDate");

        private DateTime? selectedDate;

        public DateTime? SelectedDate
        {
            get { return this.selectedDate; }
            set
            {
                if (value != this.selectedDate)
                {
                    this.selectedDate = value;
                    this.OnTargetChanged(SelectedDateProperty);
                }
            }
        }
    }

    public class ToolTip : Control
    {
        public object Content { get; set; }
    }

    public static class ToolTipService
    {
        private static readonly ConditionalWeakTable<DependencyObject, object> toolTips = new ConditionalWeakTable<DependencyObject, object>();

        public static void SetToolTip(DependencyObject element, object value)
        {
            toolTips.AddOrUpdate(element, value);
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public sealed class DatePickerTextBox : TextBox
    {
    }
}
