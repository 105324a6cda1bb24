using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfDocumentOutlineViewStyle : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        bool _contentLoaded = false;

        public PdfDocumentOutlineViewStyle()
        {
        }

        public void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
            PdfVisualOutlineItem item = FindAncestor<System.Windows.Controls.TreeViewItem>(textBox).DataContext as PdfVisualOutlineItem;
            item.IsEditing = false;
        }

        public void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return || (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Escape))
            {
                System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
                PdfVisualOutlineItem item = FindAncestor<System.Windows.Controls.TreeViewItem>(textBox).DataContext as PdfVisualOutlineItem;

                if (e.Key == System.Windows.Input.Key.Escape)
                {
                    item.Title = item.OldTitle;
                }

                item.IsEditing = false;
            }
        }

        public void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;

            if ((bool)e.NewValue == true)
            {
                textBox.Focus();
            }
        }

        private T FindAncestor<T>(System.Windows.DependencyObject child) where T : System.Windows.DependencyObject
        {
            do
            {
                if (child is T)
                {
                    return (T)child;
                }

                child = System.Windows.Media.VisualTreeHelper.GetParent(child);
            }
            while (child != null);
            return null;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("Wpf/PdfDocumentOutlineViewStyle.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                ((System.Windows.Controls.TextBox)(target)).IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(TextBox_IsVisibleChanged);
                ((System.Windows.Controls.TextBox)(target)).LostFocus += new System.Windows.RoutedEventHandler(TextBox_LostFocus);
                ((System.Windows.Controls.TextBox)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(TextBox_KeyDown);
            }
        }
    }
}
