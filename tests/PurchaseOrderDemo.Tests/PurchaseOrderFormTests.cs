using System;
using System.IO;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using MivaFen;
using MivaFen.Content;
using MivaFen.Samples.PurchaseOrderDemo;
using MivaFen.Samples.PurchaseOrderDemo.UI;
using Xunit;

namespace PurchaseOrderDemo.Tests
{
    // The sample as its App starts it, the form filled in and its buttons clicked as a user does.
    public class PurchaseOrderFormTests
    {
        static readonly DateTime OrderDate = new DateTime(2026, 3, 14);

        static PurchaseOrderForm StartAndFillIn()
        {
            Deployment.Start(new App());
            PurchaseOrderForm form = (PurchaseOrderForm)Application.Current.RootVisual;

            form.OrderNumberTextBox.Text = "PO-2031";
            form.OrderDatePicker.SelectedDate = OrderDate;
            TextBox[] buyer = { form.OrderedByCompanyTextBox, form.OrderedByAddress, form.OrderedByCityTextBox, form.OrderedByStateTextBox, form.OrderedByZipCodeTextBox, form.OrderedByCountryTextBox, form.OrderedByPhoneNumberTextBox, form.OrderedByFaxNumberTextBox, form.OrderedByContactNameTextBox };
            string[] buyerValues = { "Harbour Tools Ltd", "12 Quay Street", "Portland", "ME", "04101", "USA", "207-555-0101", "207-555-0102", "Ruth Penn" };
            TextBox[] vendor = { form.DeliverToCompanyTextBox, form.DeliverToAddressTextBox, form.DeliverToCityTextBox, form.DeliverToStateTextBox, form.DeliverToZipCodeTextBox, form.DeliverToCountryTextBox, form.DeliverToPhoneNumberTextBox, form.DeliverToFaxNumberTextBox, form.DeliverToContactNameTextBox };
            string[] vendorValues = { "Keel Yard Inc", "8 Dock Road", "Halifax", "NS", "B3H 1A1", "Canada", "902-555-0199", "902-555-0198", "Omar Lind" };
            for (int i = 0; i < buyer.Length; i++)
            {
                buyer[i].Text = buyerValues[i];
                vendor[i].Text = vendorValues[i];
            }

            string[][] lines = { new[] { "HX-100", "Hex key set", "3", "12.5" }, new[] { "BR-7", "Bronze bearing", "10", "1234.5" } };
            foreach (string[] values in lines)
            {
                Click(form.AddItemButton);
                LbItem line = (LbItem)form.ItemsListBox.Items[form.ItemsListBox.Items.Count - 1];
                line.PartNumberTextBox.Text = values[0];
                line.DescriptionTextBox.Text = values[1];
                line.QuantityTextBox.Text = values[2];
                line.UnitPriceTextBox.Text = values[3];
            }

            form.StateTaxTextBox.Text = "7.5";
            form.FederalTaxTextBox.Text = "2";
            form.ShippingChargeTextBox.Text = "20";
            form.TermsAndConditionsTextBox.Text = "Net 30 days";
            form.AuthorizedByTextBox.Text = "J. Marsh";
            return form;
        }

        static void Click(Button button)
        {
            ((IInvokeProvider)new ButtonAutomationPeer(button)).Invoke();
        }

        [Fact]
        public void GeneratePdfSavesTheOrderIntoTheFormFlattened()
        {
            PurchaseOrderForm form = StartAndFillIn();
            MemoryStream saved = new MemoryStream();
            SaveFileDialog.UserChoice = dialog => saved;

            Click(form.GeneratePdfButton);

            PdfFixedDocument pdf = new PdfFixedDocument(new MemoryStream(saved.ToArray()));
            Assert.Equal(0, pdf.Form.Fields.Count);
            string text = new PdfContentExtractor(pdf.Pages[0]).ExtractText();
            // 3 x 12.50 + 10 x 1,234.50 = 12,382.50; taxes 7.5 % and 2 % of it; grand total adds 20.00 shipping.
            foreach (string value in new[] { "PO-2031", OrderDate.ToShortDateString(), "Harbour Tools Ltd", "Portland", "Ruth Penn", "Keel Yard Inc", "B3H 1A1", "902-555-0198",
                "HX-100", "Bronze bearing", "37.50", "1,234.50", "12,345.00", "07.50", "12,382.50", "928.69", "247.65", "20.00", "13,578.84", "Net 30 days", "J. Marsh" })
            {
                Assert.Contains(value, text);
            }
        }

        [Fact]
        public void EmptyRequiredFieldIsMarkedAndNothingIsSaved()
        {
            PurchaseOrderForm form = StartAndFillIn();
            form.DeliverToCityTextBox.Text = "";
            bool asked = false;
            SaveFileDialog.UserChoice = dialog => { asked = true; return new MemoryStream(); };

            Click(form.GeneratePdfButton);

            Assert.False(asked);
            Assert.Equal("*Please complete the mandatory fields.", form.MessageTextBlock.Text);
            Assert.Equal(Visibility.Visible, form.MessageBorder.Visibility);
            Assert.False(form.DeliverToCityTextBox.IsValid);
            Assert.True(form.DeliverToCountryTextBox.IsValid);
        }
    }
}
