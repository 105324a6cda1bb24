// Makes src/PurchaseOrderForm.pdf, the form the sample fills (PurchaseOrderGenerator names its fields), with the
// library itself. Rebuild it from this folder with: dotnet run MakePurchaseOrderForm.cs
#:project ../../002_MivaFen/MivaFen.csproj
using System.IO;
using MivaFen;
using MivaFen.Forms;
using MivaFen.Graphics;

PdfFixedDocument doc = new PdfFixedDocument();
PdfPage page = doc.Pages.Add();
PdfStandardFont bold = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 9);
PdfStandardFont plain = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
PdfBrush black = new PdfBrush(new PdfRgbColor(0, 0, 0));

// A labelled text field: the label above its box.
void Field(string name, string label, double x, double y, double width, double height = 16)
{
    if (label != null)
    {
        page.Graphics.DrawString(label, plain, black, x, y - 10);
    }
    PdfTextBoxField field = new PdfTextBoxField(name);
    field.Widgets[0].VisualRectangle = new PdfVisualRectangle(x, y, width, height);
    field.Multiline = height > 16;
    page.Fields.Add(field);
}

page.Graphics.DrawString("PURCHASE ORDER", new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 18), black, 40, 40);
Field("PONumber", "PO Number", 400, 40, 160);
Field("PODate", "Date", 400, 72, 160);

// The nine contact fields of each party: name, label, column (0 or 1), row, width.
(string, string, int, int, double)[] contact =
{
    ("Name", "Company", 0, 0, 250), ("Address", "Address", 0, 1, 250), ("City", "City", 0, 2, 120), ("State", "State", 1, 2, 120),
    ("Zip", "Zip code", 0, 3, 120), ("Country", "Country", 1, 3, 120), ("PhoneNumber", "Phone", 0, 4, 120), ("FaxNumber", "Fax", 1, 4, 120),
    ("ContactName", "Contact name", 0, 5, 250)
};
foreach ((string prefix, string title, double x) in new[] { ("OrderedBy", "Ordered by", 40.0), ("DeliveredTo", "Deliver to", 320.0) })
{
    page.Graphics.DrawString(title, bold, black, x, 105);
    foreach ((string name, string label, int column, int row, double width) in contact)
    {
        Field(prefix + name, label, x + column * 130, 130 + row * 28, width);
    }
}

string[] columns = { "No", "PartNo", "Description", "Quantity", "UnitPrice", "Amount" };
string[] columnLabels = { "No", "Part no.", "Description", "Quantity", "Unit price", "Amount" };
double[] columnX = { 40, 70, 160, 380, 440, 510 };
double[] columnWidth = { 26, 86, 216, 56, 66, 62 };
for (int c = 0; c < columns.Length; c++)
{
    page.Graphics.DrawString(columnLabels[c], bold, black, columnX[c], 300);
    for (int row = 1; row <= 6; row++)
    {
        Field(columns[c] + row, null, columnX[c], 295 + row * 20, columnWidth[c]);
    }
}

Field("StateTaxPercent", "State tax %", 40, 455, 80);
Field("FederalTaxPercent", "Federal tax %", 40, 485, 80);
string[] totals = { "Total", "StateTax", "FederalTax", "ShippingCharge", "GrandTotal" };
string[] totalLabels = { "Total", "State tax", "Federal tax", "Shipping", "Grand total" };
for (int i = 0; i < totals.Length; i++)
{
    page.Graphics.DrawString(totalLabels[i], bold, black, 430, 459 + i * 22);
    Field(totals[i], null, 500, 455 + i * 22, 72);
}

Field("TermsAndConditions", "Terms and conditions", 40, 590, 530, 80);
Field("AuthorizedBy", "Authorized by", 40, 700, 200);

using (FileStream file = File.Create(Path.Combine("..", "src", "PurchaseOrderForm.pdf")))
{
    doc.Save(file);
}
