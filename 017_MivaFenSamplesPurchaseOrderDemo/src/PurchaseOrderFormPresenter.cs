/*
 * Connects the purchase order form to its PurchaseOrder model and to the PDF export. It keeps one
 * list of text boxes that must pass validation. The list holds the fixed header, address and tax
 * boxes from the constructor, plus the four boxes of every item row. AddNewListBoxItem appends
 * those four boxes and RemoveListBoxItem takes them out again, so the list matches the rows on
 * screen. Export runs all of them before handing the model to PurchaseOrderGenerator.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Samples.PurchaseOrderDemo.UI;

namespace MivaFen.Samples.PurchaseOrderDemo
{
    public class PurchaseOrderFormPresenter
    {
        private PurchaseOrderForm _view;
        private List<TextBox> _textBoxesToValidate;
        private PurchaseOrder _purchaseOrder;

        public PurchaseOrderFormPresenter(PurchaseOrderForm view)
        {
            this._view = view;
            this._textBoxesToValidate = new List<TextBox>
            {
                this._view.OrderNumberTextBox,
                
                this._view.OrderedByCompanyTextBox,
                this._view.OrderedByAddress,
                this._view.OrderedByCityTextBox,
                this._view.OrderedByStateTextBox,
                this._view.OrderedByZipCodeTextBox,
                this._view.OrderedByCountryTextBox,

                this._view.DeliverToCompanyTextBox,
                this._view.DeliverToAddressTextBox,
                this._view.DeliverToCityTextBox,
                this._view.DeliverToStateTextBox,
                this._view.DeliverToZipCodeTextBox,
                this._view.DeliverToCountryTextBox,

                this._view.StateTaxTextBox,
                this._view.FederalTaxTextBox
            };
        }

        public MemoryStream ExportPurchaseOrderAsPDF()
        {
            bool valid = true;
            // Every box is checked even after one fails, so each invalid box gets its red border
            // in one pass; once valid is false it stays false.
            foreach (ValidationTextBox textBox in this._textBoxesToValidate)
            {
                bool validTextBox = textBox.CheckValid();
                valid = valid ? validTextBox : false;
            }

            if (valid)
            {
                this.View.MessageTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                this.View.MessageBorder.Visibility = System.Windows.Visibility.Collapsed;
                return PurchaseOrderGenerator.ExportPurchaseOrderAsPDF(this.PurchaseOrder);
            }
            else
            {
                this.View.MessageTextBlock.Text = "*Please complete the mandatory fields.";
                this.View.MessageTextBlock.Visibility = System.Windows.Visibility.Visible;
                this.View.MessageBorder.Visibility = System.Windows.Visibility.Visible;

                // Null tells the caller that nothing was produced; the message stays visible until
                // a later export passes validation.
                return null;
            }
        }

        public void AddNewListBoxItem()
        {
            // The new item is registered with the order first, so its later changes raise the
            // order's total notifications; the row then gets the same item through OrderItem.
            PurchaseOrderItem order = new PurchaseOrderItem();
            this.PurchaseOrder.AddItem(order);

            LbItem item = new LbItem();
            item.OrderItem = order;
            this.View.ItemsListBox.Items.Add(item);
            this._textBoxesToValidate.Add(item.PartNumberTextBox);
            this._textBoxesToValidate.Add(item.DescriptionTextBox);
            this._textBoxesToValidate.Add(item.QuantityTextBox);
            this._textBoxesToValidate.Add(item.UnitPriceTextBox);
        }

        public void RemoveListBoxItem(object item)
        {
            // Anything that is not a row is ignored. For a row, the model item, the row and its
            // four validated boxes are all removed, so export no longer checks boxes that are
            // gone.
            if (item is LbItem)
            {
                LbItem lbitem = (LbItem)item;

                PurchaseOrderItem order = lbitem.OrderItem;
                this.PurchaseOrder.RemoveItem(order);
                this.View.ItemsListBox.Items.Remove(item);

                this._textBoxesToValidate.Remove(lbitem.PartNumberTextBox);
                this._textBoxesToValidate.Remove(lbitem.DescriptionTextBox);
                this._textBoxesToValidate.Remove(lbitem.QuantityTextBox);
                this._textBoxesToValidate.Remove(lbitem.UnitPriceTextBox);
            }
        }

        private PurchaseOrderForm View
        {
            get
            {
                return this._view;
            }
        }

        public PurchaseOrder PurchaseOrder
        {
            get
            {
                // Created lazily on first access and kept for the presenter's life, so every
                // caller works with the same order.
                if (this._purchaseOrder == null)
                {
                    this._purchaseOrder = new PurchaseOrder();
                }

                return this._purchaseOrder;
            }
        }
    }
}
