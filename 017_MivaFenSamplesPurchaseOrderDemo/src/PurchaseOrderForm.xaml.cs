/*
 * Code-behind for the purchase order form: it creates a presenter, binds it as the data context
 * and passes button clicks on to it. The PDF button asks the presenter for an in-memory PDF and,
 * if one comes back, lets the user pick a file and copies the bytes into it. The list buttons add
 * an item or remove the selected one through the presenter.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MivaFen.Samples.PurchaseOrderDemo.UI;

namespace MivaFen.Samples.PurchaseOrderDemo
{
    /// <summary>
    /// Represents Purchase Order Form.
    /// </summary>
    public partial class PurchaseOrderForm : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The presenter gets this control and becomes the DataContext, so XAML bindings resolve
        /// against the presenter rather than the form.
        /// </summary>
        public PurchaseOrderForm()
        {
            // Required to initialize
            InitializeComponent();

            // Initializes the presenter
            this.Presenter = new PurchaseOrderFormPresenter(this);

            // Sets the data context for the UI
            this.DataContext = this.Presenter;
        }

        private void GeneratePdf_Click(object sender, RoutedEventArgs e)
        {
            // Packs all to memory stream to get pdf stream data.
            MemoryStream pdf = Presenter.ExportPurchaseOrderAsPDF();

            // When the presenter returns a null stream, no save dialog is shown.
            if (pdf != null)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
                saveFileDialog.DefaultExt = "pdf";
                saveFileDialog.DefaultFileName = "mivafen.purchaseorder.pdf";

                bool? result = saveFileDialog.ShowDialog();

                // ShowDialog gives false or null when the user cancels, so only true writes the
                // file.
                if (result.HasValue && result.Value)
                {
                    using (Stream stream = saveFileDialog.OpenFile())
                    {
                        pdf.WriteTo(stream);
                        stream.Flush();
                        stream.Close();
                    }
                }
            }
        }

        private void AddListBoxElement_Click(object sender, RoutedEventArgs e)
        {
            Presenter.AddNewListBoxItem();
        }

        private void RemoveSelectedListBoxElement_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no item is selected.
            if (this.ItemsListBox.SelectedItem != null)
            {
                Presenter.RemoveListBoxItem(this.ItemsListBox.SelectedItem);
            }
        }

        public PurchaseOrderFormPresenter Presenter { get; set; }
    }
}
