using System.IO;
using System.Text;
using MivaFen;
using MivaFen.Forms;
using MivaFen.Graphics;
using Xunit;

namespace MivaFen.Tests
{
    public class FormsTests
    {
        // A page with one field of each kind, the values filled in.
        static PdfFixedDocument CreateForm(bool fill = true)
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();

            PdfTextBoxField name = new PdfTextBoxField("name");
            name.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 200, 20);
            page.Fields.Add(name);
            if (fill) name.Text = "Ada Lovelace";

            PdfCheckBoxField agree = new PdfCheckBoxField("agree");
            agree.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 80, 15, 15);
            page.Fields.Add(agree);
            ((PdfCheckWidget)agree.Widgets[0]).CheckStyle = PdfCheckStyle.Check;
            if (fill) agree.Checked = true;

            PdfRadioButtonField size = new PdfRadioButtonField("size");
            foreach (string v in new[] { "S", "M", "L" })
            {
                size.Widgets.Add(new PdfRadioButtonWidget { ExportValue = v, CheckStyle = PdfCheckStyle.Circle, VisualRectangle = new PdfVisualRectangle(50 + size.Widgets.Count * 30, 110, 15, 15) });
            }
            page.Fields.Add(size);
            if (fill) size.SelectedIndex = 1;

            PdfComboBoxField country = new PdfComboBoxField("country");
            country.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 140, 150, 20);
            country.Items.Add(new PdfListItem("France", "FR"));
            country.Items.Add(new PdfListItem("Japan", "JP"));
            page.Fields.Add(country);
            if (fill) country.SelectedIndex = 1;

            PdfListBoxField colours = new PdfListBoxField("colours");
            colours.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 170, 150, 60);
            colours.Items.Add(new PdfListItem("Red", "red"));
            colours.Items.Add(new PdfListItem("Green", "green"));
            colours.Items.Add(new PdfListItem("Blue", "blue"));
            page.Fields.Add(colours);
            if (fill) colours.SelectedIndex = 2;

            PdfPushButtonField submit = new PdfPushButtonField("submit");
            submit.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 240, 80, 25);
            submit.Caption = "Submit";
            page.Fields.Add(submit);
            return doc;
        }

        static byte[] Save(PdfFixedDocument doc)
        {
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        static PdfFixedDocument Load(byte[] pdf) => new PdfFixedDocument(new MemoryStream(pdf));

        static void AssertValues(PdfFixedDocument doc)
        {
            PdfFieldCollection f = doc.Form.Fields;
            Assert.Equal("Ada Lovelace", ((PdfTextBoxField)f["name"]).Text);
            Assert.True(((PdfCheckBoxField)f["agree"]).Checked);
            Assert.Equal(1, ((PdfRadioButtonField)f["size"]).SelectedIndex);
            Assert.Equal(1, ((PdfComboBoxField)f["country"]).SelectedIndex);
            Assert.Equal(2, ((PdfListBoxField)f["colours"]).SelectedIndex);
            Assert.Equal("Submit", ((PdfPushButtonField)f["submit"]).Caption);
        }

        [Fact]
        public void FilledFormKeepsItsValuesThroughSaveAndLoad()
        {
            byte[] pdf = Save(CreateForm());
            PdfFixedDocument loaded = Load(pdf);
            Assert.Equal(6, loaded.Form.Fields.Count);
            // Appearances follow the rectangle a widget is given after it was made.
            Assert.Equal(15, ((PdfCheckWidget)loaded.Form.Fields["agree"].Widgets[0]).CheckedStateNormalAppearance.Width);
            AssertValues(loaded);
        }
    
        [Theory]
        [InlineData(PdfFormDataFormat.FDF)]
        [InlineData(PdfFormDataFormat.XFDF)]
        public void ExportedDataFillsAnEmptyForm(PdfFormDataFormat format)
        {
            MemoryStream data = new MemoryStream();
            CreateForm().Form.ExportData(data, format, "form.pdf");

            PdfFixedDocument empty = CreateForm(fill: false);
            Assert.Equal("", ((PdfTextBoxField)empty.Form.Fields["name"]).Text ?? "");
            data.Position = 0;
            empty.Form.ImportData(data, format);
            AssertValues(Load(Save(empty)));
        }

        [Fact]
        public void FlattenedFieldsBecomePageContent()
        {
            PdfFixedDocument doc = CreateForm();
            doc.Form.FlattenFields();
            PdfFixedDocument loaded = Load(Save(doc));

            Assert.Empty(loaded.Form.Fields);
            Assert.Empty(loaded.Pages[0].Annotations);
            string text = new MivaFen.Content.PdfContentExtractor(loaded.Pages[0]).ExtractText();
            Assert.Contains("Ada Lovelace", text);
            Assert.Contains("Japan", text);
        }
    
        [Fact]
        public void SameNamedFieldsOnTwoPagesShareOneValue()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            foreach (PdfPage page in new[] { doc.Pages.Add(), doc.Pages.Add() })
            {
                PdfTextBoxField field = new PdfTextBoxField("total");
                field.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 100, 20);
                page.Fields.Add(field);
            }
            ((PdfTextBoxField)doc.Form.Fields["total"]).Text = "42";

            PdfFixedDocument loaded = Load(Save(doc));
            PdfTextBoxField total = Assert.IsType<PdfTextBoxField>(Assert.Single(loaded.Form.Fields));
            Assert.Equal(2, total.Widgets.Count);
            Assert.Equal("42", total.Text);
            Assert.Throws<System.ArgumentException>(() => total.Widgets.Add(new PdfCheckBoxWidget()));
        }

        [Fact]
        public void ClearedWidgetsCanBeAddedAgain()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfRadioButtonField size = new PdfRadioButtonField("size");
            PdfRadioButtonWidget small = new PdfRadioButtonWidget { ExportValue = "S" };
            size.Widgets.Add(small);
            size.Widgets.Add(new PdfRadioButtonWidget { ExportValue = "M" });
            doc.Pages.Add().Fields.Add(size);
            size.Widgets.Clear();
            Assert.Null(small.Field);
            size.Widgets.Add(small);
            Assert.Same(size, small.Field);
        }

        [Fact]
        public void XmlDataWithAnEmptyFieldClearsIt()
        {
            MemoryStream data = new MemoryStream();
            CreateForm(fill: false).Form.ExportData(data, PdfFormDataFormat.XML, "form.pdf");

            PdfFixedDocument filled = CreateForm();
            data.Position = 0;
            filled.Form.ImportData(data, PdfFormDataFormat.XML);
            Assert.Equal("", ((PdfTextBoxField)filled.Form.Fields["name"]).Text ?? "");
        }

        [Fact]
        public void FdfClearFlagsClearOnlyTheFlagsTheyName()
        {
            PdfFixedDocument doc = CreateForm(fill: false);
            PdfTextBoxField name = (PdfTextBoxField)doc.Form.Fields["name"];
            name.Multiline = true;
            string fdf = "%FDF-1.2\n1 0 obj\n<< /FDF << /Fields [ << /T (name) /V (Ada) /ClrFf 4096 >> ] >> >>\nendobj\ntrailer\n<< /Root 1 0 R >>\n%%EOF\n";
            doc.Form.ImportData(new MemoryStream(Encoding.ASCII.GetBytes(fdf)), PdfFormDataFormat.FDF);
            Assert.False(name.Multiline);
            Assert.False(name.Password);
            Assert.False(name.ReadOnly);
        }

        [Fact]
        public void FdfSetFlagsSetOnlyTheFlagsTheyName()
        {
            PdfFixedDocument doc = CreateForm(fill: false);
            PdfListBoxField colours = (PdfListBoxField)doc.Form.Fields["colours"];
            colours.CommitOnSelectionChange = true;
            PdfComboBoxField country = (PdfComboBoxField)doc.Form.Fields["country"];
            country.Editable = true;
            PdfRadioButtonField size = (PdfRadioButtonField)doc.Form.Fields["size"];
            size.NoToggleToOff = true;
            string fdf = "%FDF-1.2\n1 0 obj\n<< /FDF << /Fields [ << /T (colours) /SetFf 524288 >> << /T (country) /SetFf 524288 >> << /T (size) /SetFf 1 >> ] >> >>\nendobj\ntrailer\n<< /Root 1 0 R >>\n%%EOF\n";
            doc.Form.ImportData(new MemoryStream(Encoding.ASCII.GetBytes(fdf)), PdfFormDataFormat.FDF);
            Assert.True(colours.Sort && colours.CommitOnSelectionChange);
            Assert.True(country.Sort && country.Editable);
            Assert.True(size.ReadOnly && size.NoToggleToOff);
        }

        // A loaded widget font whose composite font has no descriptor draws.
        [Fact]
        public void AWidgetFontWithoutADescriptorDraws()
        {
            PdfFixedDocument doc = DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R /AcroForm << /Fields [4 0 R] >> >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Annots [4 0 R] >>",
                "<< /Type /Annot /Subtype /Widget /FT /Tx /T (t) /Rect [10 10 100 30] /P 3 0 R /DA (/F1 10 Tf 0 g) /AP << /N 5 0 R >> >>",
                "<< /Type /XObject /Subtype /Form /BBox [0 0 90 20] /Resources << /Font << /F1 6 0 R >> >> /Length 0 >>\nstream\n\nendstream",
                "<< /Type /Font /Subtype /Type0 /BaseFont /X /Encoding /Identity-H /DescendantFonts [7 0 R] >>",
                "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /X /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> /W [0 [500]] >>");
            doc.Pages[0].Graphics.DrawString("A", doc.Form.Fields[0].Widgets[0].Font, new PdfBrush(new PdfRgbColor(0, 0, 0)), 20, 100);

            Assert.NotEmpty(Save(doc));
        }

        [Fact]
        public void FieldsUnderOneParentNameKeepTheirKindAndValue()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            foreach (string name in new[] { "person.name.first", "person.name.last" })
            {
                PdfTextBoxField field = new PdfTextBoxField(name);
                field.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 200, 20);
                page.Fields.Add(field);
                field.Text = name;
            }

            PdfFieldCollection loaded = Load(Save(doc)).Form.Fields;
            Assert.Equal(2, loaded.Count);
            Assert.Equal("person.name.last", Assert.IsType<PdfTextBoxField>(loaded["person.name.last"]).Text);
        }

        [Fact]
        public void ACheckedBoxStaysCheckedWhenItsExportValueChanges()
        {
            PdfFixedDocument doc = CreateForm();
            PdfCheckBoxField agree = (PdfCheckBoxField)doc.Form.Fields["agree"];
            ((PdfCheckWidget)agree.Widgets[0]).ExportValue = "Agreed";

            Assert.True(((PdfCheckBoxField)Load(Save(doc)).Form.Fields["agree"]).Checked);
        }

        [Fact]
        public void AButtonValueMadeItsDefaultIsSaved()
        {
            PdfFixedDocument doc = CreateForm();
            PdfCheckBoxField agree = (PdfCheckBoxField)doc.Form.Fields["agree"];
            agree.DefaultValue = agree.Value;
            PdfRadioButtonField size = (PdfRadioButtonField)doc.Form.Fields["size"];
            size.DefaultValue = size.Value;

            PdfFieldCollection loaded = Load(Save(doc)).Form.Fields;
            Assert.Equal(agree.Value.ToString(), loaded["agree"].DefaultValue.ToString().TrimStart('/'));
            Assert.Equal("M", loaded["size"].DefaultValue.ToString().TrimStart('/'));
        }

        [Fact]
        public void AnUnlistedComboBoxValueIsClearedByNull()
        {
            PdfFixedDocument doc = CreateForm();
            PdfComboBoxField country = (PdfComboBoxField)doc.Form.Fields["country"];
            country.Editable = true;
            country.Value = "Atlantis";
            country.Value = null;

            Assert.NotEqual("Atlantis", Load(Save(doc)).Form.Fields["country"].Value?.ToString());
        }

        [Fact]
        public void AnIconTopButtonKeepsItsCaptionInsideItsBox()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPushButtonField go = new PdfPushButtonField("go");
            go.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 100, 80, 32);
            PdfFormXObject icon = new PdfFormXObject(20, 20);
            icon.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(255, 0, 0)), 0, 0, 20, 20);
            ((PdfPushButtonWidget)go.Widgets[0]).Icon = icon;
            ((PdfPushButtonWidget)go.Widgets[0]).IconLayout = PdfPushButtonIconLayout.IconTop;
            go.Caption = "Go";
            doc.Pages.Add().Fields.Add(go);
            doc.Form.FlattenFields();

            PdfVisualRectangle caption = new MivaFen.Content.PdfContentExtractor(Load(Save(doc)).Pages[0]).ExtractTextFragments()[0].VisualBounds;
            Assert.InRange(caption.Top, 100, 132 - caption.Height);
        }

        [Fact]
        public void AListValueSetByIndexIsTheSelectionAfterLoad()
        {
            PdfFixedDocument doc = CreateForm();
            ((PdfListBoxField)doc.Form.Fields["colours"]).Value = 0;

            Assert.Equal(0, ((PdfListBoxField)Load(Save(doc)).Form.Fields["colours"]).SelectedIndex);
        }
    }
}
