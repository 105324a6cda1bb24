// Stand-in for Silverlight's element base classes (DependencyObject, UIElement, FrameworkElement) and data
// binding: an element keeps its DataContext or takes its parent's, and a Binding copies a property path of the
// DataContext into the element's property, back again when the binding is TwoWay and the element's value changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace System.Windows
{
    public abstract class DependencyObject
    {
    }

    /// <summary>
    /// Names the CLR property of an element that a binding sets.
    /// </summary>
    public sealed class DependencyProperty
    {
        internal DependencyProperty(string name)
        {
            this.Name = name;
        }

        internal string Name { get; private set; }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
        {
            this.Left = this.Top = this.Right = this.Bottom = uniformLength;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public abstract class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        // Nothing here raises it: the stand-in has no keyboard focus.
        public event RoutedEventHandler LostFocus;
    }

    public abstract class FrameworkElement : UIElement
    {
        private object dataContext;
        private bool hasDataContext;
        private readonly List<BindingExpression> bindings = new List<BindingExpression>();

        public FrameworkElement Parent { get; internal set; }

        public object DataContext
        {
            get { return this.hasDataContext ? this.dataContext : (this.Parent != null ? this.Parent.DataContext : null); }
            set
            {
                this.dataContext = value;
                this.hasDataContext = true;
                this.AttachBindings();
            }
        }

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            BindingExpression expression = new BindingExpression(this, dp, binding);
            this.bindings.Add(expression);
            expression.Attach();
        }

        // Nothing here calls it: the stand-in applies no control templates.
        public virtual void OnApplyTemplate()
        {
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { yield break; }
        }

        internal void AddChild(object child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null)
            {
                element.Parent = this;
                element.AttachBindings();
            }
        }

        internal void RemoveChild(object child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element != null && element.Parent == this)
            {
                element.Parent = null;
            }
        }

        /// <summary>
        /// Called by an element when a bindable property of its own changes.
        /// </summary>
        internal void OnTargetChanged(DependencyProperty dp)
        {
            foreach (BindingExpression expression in this.bindings)
            {
                if (expression.Property == dp)
                {
                    expression.UpdateSource();
                }
            }
        }

        // The DataContext seen here changed: bindings here and below (down to an element with its own) follow it.
        private void AttachBindings()
        {
            foreach (BindingExpression expression in this.bindings)
            {
                expression.Attach();
            }
            foreach (FrameworkElement child in this.LogicalChildren)
            {
                if (!child.hasDataContext)
                {
                    child.AttachBindings();
                }
            }
        }
    }

    internal sealed class BindingExpression
    {
        private readonly FrameworkElement target;
        private readonly PropertyInfo targetProperty;
        private readonly Binding binding;
        private object source;
        private PropertyInfo sourceProperty;
        private bool updatingTarget;

        internal BindingExpression(FrameworkElement target, DependencyProperty dp, Binding binding)
        {
            this.target = target;
            this.Property = dp;
            this.targetProperty = target.GetType().GetProperty(dp.Name);
            this.binding = binding;
        }

        internal DependencyProperty Property { get; private set; }

        internal void Attach()
        {
            INotifyPropertyChanged observed = this.source as INotifyPropertyChanged;
            if (observed != null)
            {
                observed.PropertyChanged -= this.OnSourceChanged;
            }

            // Walks the path from the DataContext to the object that owns its last property.
            string[] names = this.binding.Path.Split('.');
            object owner = this.target.DataContext;
            for (int i = 0; i < names.Length - 1 && owner != null; i++)
            {
                PropertyInfo step = owner.GetType().GetProperty(names[i]);
                owner = step != null ? step.GetValue(owner) : null;
            }
            this.source = owner;
            this.sourceProperty = owner != null ? owner.GetType().GetProperty(names[names.Length - 1]) : null;
            if (this.sourceProperty == null)
            {
                return;
            }

            observed = owner as INotifyPropertyChanged;
            if (observed != null)
            {
                observed.PropertyChanged += this.OnSourceChanged;
            }
            this.UpdateTarget();
        }

        internal void UpdateSource()
        {
            if (this.updatingTarget || this.binding.Mode != BindingMode.TwoWay || this.sourceProperty == null || !this.sourceProperty.CanWrite)
            {
                return;
            }
            object value;
            // A value that does not convert (letters in a number box) leaves the source as it was.
            if (TryConvert(this.targetProperty.GetValue(this.target), this.sourceProperty.PropertyType, out value))
            {
                this.sourceProperty.SetValue(this.source, value);
            }
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == this.sourceProperty.Name)
            {
                this.UpdateTarget();
            }
        }

        private void UpdateTarget()
        {
            object value;
            if (TryConvert(this.sourceProperty.GetValue(this.source), this.targetProperty.PropertyType, out value))
            {
                this.updatingTarget = true;
                try
                {
                    this.targetProperty.SetValue(this.target, value);
                }
                finally
                {
                    this.updatingTarget = false;
                }
            }
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                result = null;
                return !type.IsValueType || underlying != null;
            }
            try
            {
                // Silverlight writes a double with 15 significant digits and a float with 7, not in round-trip form.
                result = type == typeof(string) && (value is double || value is float)
                    ? ((IFormattable)value).ToString(value is double ? "G15" : "G7", CultureInfo.InvariantCulture)
                    : Convert.ChangeType(value, underlying ?? type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                result = null;
                return false;
            }
        }
    }
}

namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay,
        TwoWay
    }

    public class Binding
    {
        public Binding(string path)
        {
            this.Path = path;
        }

        internal string Path { get; private set; }

        public BindingMode Mode { get; set; }
    }
}
