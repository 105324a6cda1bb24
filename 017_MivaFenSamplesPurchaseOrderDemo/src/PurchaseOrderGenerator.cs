/*
 * Produces a filled and flattened PDF of a purchase order. It loads the blank form shipped as an
 * application resource and writes each order value as text into the form field of matching name.
 * It then flattens the fields so the values become fixed page content, and saves the document into
 * a new memory stream for the caller. Each value is looked up by field name, so the names here and
 * in the form file have to agree.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using MivaFen.Forms;

namespace MivaFen.Samples.PurchaseOrderDemo
{
    public class PurchaseOrderGenerator
    {
        public static MemoryStream ExportPurchaseOrderAsPDF(PurchaseOrder po)
        {
            // Stays null when po is null, so the caller gets null instead of a document.
            MemoryStream stream = null;

            if (po != null)
            {
                
                var res = Application.GetResourceStream(new Uri("PurchaseOrderForm.pdf", UriKind.Relative));
                PdfFixedDocument pdfDoc = new PdfFixedDocument(res.Stream);
                
                // Fill in the Purchase Order Number and Date
                pdfDoc.Form.Fields["PONumber"].Value = po.Number;
                // The date is written with the current culture's short date pattern, unlike the
                // amounts below, which use invariant formatting.
                pdfDoc.Form.Fields["PODate"].Value = po.Date.ToShortDateString();

                // Fill in the Company Detail Information
                pdfDoc.Form.Fields["OrderedByName"].Value = po.OrderedBy.Company;
                pdfDoc.Form.Fields["OrderedByAddress"].Value = po.OrderedBy.Address;
                pdfDoc.Form.Fields["OrderedByCity"].Value = po.OrderedBy.City;
                pdfDoc.Form.Fields["OrderedByState"].Value = po.OrderedBy.State;
                pdfDoc.Form.Fields["OrderedByZip"].Value = po.OrderedBy.ZipCode;
                pdfDoc.Form.Fields["OrderedByCountry"].Value = po.OrderedBy.Country;
                pdfDoc.Form.Fields["OrderedByPhoneNumber"].Value = po.OrderedBy.PhoneNumber;
                pdfDoc.Form.Fields["OrderedByFaxNumber"].Value = po.OrderedBy.FaxNumber;
                pdfDoc.Form.Fields["OrderedByContactName"].Value = po.OrderedBy.Name;

                pdfDoc.Form.Fields["DeliveredToName"].Value = po.DeliveredTo.Company;
                pdfDoc.Form.Fields["DeliveredToAddress"].Value = po.DeliveredTo.Address;
                pdfDoc.Form.Fields["DeliveredToCity"].Value = po.DeliveredTo.City;
                pdfDoc.Form.Fields["DeliveredToState"].Value = po.DeliveredTo.State;
                pdfDoc.Form.Fields["DeliveredToZip"].Value = po.DeliveredTo.ZipCode;
                pdfDoc.Form.Fields["DeliveredToCountry"].Value = po.DeliveredTo.Country;
                pdfDoc.Form.Fields["DeliveredToPhoneNumber"].Value = po.DeliveredTo.PhoneNumber;
                pdfDoc.Form.Fields["DeliveredToFaxNumber"].Value = po.DeliveredTo.FaxNumber;
                pdfDoc.Form.Fields["DeliveredToContactName"].Value = po.DeliveredTo.Name;

                // Fill in the Purchase Order Items
                // For the purposes of this SDK sample we only handle up to 6 items
                // In production, creating dynamic rows is encouraged.
                int row = Math.Min(6, po.Items.Count);
                // Fields are numbered from 1 while the list is 0-based, hence Items[i - 1]. With 8
                // items only the first 6 are written, though Total and GrandTotal below still sum
                // all 8.
                for (int i = 1; i <= row; i++)
                {
                    PurchaseOrderItem item = po.Items[i - 1];
                    pdfDoc.Form.Fields["No" + i].Value = i.ToString();
                    pdfDoc.Form.Fields["PartNo" + i].Value = item.PartNumber;
                    pdfDoc.Form.Fields["Description" + i].Value = item.Description;
                    pdfDoc.Form.Fields["Quantity" + i].Value = item.Quantity.ToString();
                    // The format #,#00.00 in invariant culture gives at least two integer digits
                    // and two decimals, so 1234.5 becomes 1,234.50 and 5 becomes 05.00.
                    pdfDoc.Form.Fields["UnitPrice" + i].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", item.UnitPrice);
                    pdfDoc.Form.Fields["Amount" + i].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", item.Amount);
                }

                // Fill in the final calculated rates
                pdfDoc.Form.Fields["StateTaxPercent"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.StateTax);
                // The tax percentages go through the same format, so a rate of 8 appears as 08.00.
                pdfDoc.Form.Fields["FederalTaxPercent"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.FederalTax);
                pdfDoc.Form.Fields["Total"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.Total);
                pdfDoc.Form.Fields["StateTax"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.StateTaxTotal);
                pdfDoc.Form.Fields["FederalTax"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.FederalTaxTotal);
                pdfDoc.Form.Fields["ShippingCharge"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.ShippingCharge);
                pdfDoc.Form.Fields["GrandTotal"].Value = String.Format(CultureInfo.InvariantCulture, "{0:#,#00.00}", po.GrandTotal);

                // Fill in Terms and Authorized By
                pdfDoc.Form.Fields["TermsAndConditions"].Value = po.TermsAndConditions;
                pdfDoc.Form.Fields["AuthorizedBy"].Value = po.AuthorizedBy;

                // Flatten the form fields
                pdfDoc.Form.FlattenFields();

                stream = new MemoryStream();
                // The document is saved into a fresh stream that is handed to the caller.
                pdfDoc.Save(stream);
            }

            return stream;
        }
    }
}
