/*
 * Models a PDF combo box form field on top of PdfListField. The public constructor builds a new
 * field dictionary in OrderForm and then gives the first widget a 10-point black Helvetica font;
 * that dictionary holds the choice-field type, the combo flag, widget annotation entries, an empty
 * option list and a one-unit border. The internal constructor instead adopts an existing
 * dictionary and fills the field from it. Editable and EnableSpellCheck read and write single bits
 * of the ConnectDeployment flag word. UpdateGroup copies flags from an XmlFile onto those
 * properties after the base class has applied its own settings.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Forms
{
    public class PdfComboBoxField : PdfListField
    {
        public PdfComboBoxField(string name) : base(name)
        {
            ViewTreeNode(name); Type = PdfFieldType.ComboBox;
            ViewTreeNode(name); Type = PdfFieldType.ComboBox;
            OrderForm[PdfNames.FT] = PdfNames.Ch;
            // 1 << 17 (131072) is the bit that makes a choice field a combo box rather than a list
            // box.
            OrderForm[PdfNames.Ff] = new PdfCosNumber(1 << 17);
            OrderForm[PdfNames.Type] = PdfNames.Annot;
            OrderForm[PdfNames.Subtype] = PdfNames.Widget;
            OrderForm[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // F value 4 sets the annotation's print flag.
            OrderForm[PdfNames.F] = new PdfCosNumber(4);
            OrderForm[PdfNames.T] = new PdfCosString(name);
            // The field starts with no options.
            OrderForm[PdfNames.Opt] = new PdfCosArray();
            PdfCosDictionary borderStyle = new PdfCosDictionary();
            borderStyle[PdfNames.S] = PdfNames.S;
            // Border width of one unit.
            borderStyle[PdfNames.W] = new PdfCosNumber(1);
            OrderForm[PdfNames.BS] = borderStyle;

            ChangeResource = OutlineSerializer.BuildPage(OrderForm);

            CopyPartition(true);

            // Indexing Widgets[0] throws if the steps above left the field without a widget.
            this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);

        }

        internal PdfComboBoxField(string nodeInitialized, PdfCosDictionary nextData, bool childId, bool sessionLength) : base(nodeInitialized)
        {
            Type = PdfFieldType.ComboBox;
            // A dictionary without an Opt array gets an empty one written back into it, so later
            // reads of Opt from OrderForm find an array instead of null.
            PdfCosArray opt = nextData[PdfNames.Opt] as PdfCosArray;
            if (opt == null)
            {
                opt = new PdfCosArray();
                nextData[PdfNames.Opt] = opt;
            }

            OrderForm = nextData;
            // childId decides whether this field takes nodeInitialized as its name and rebuilds
            // ChangeResource from the adopted dictionary.
            if (childId)
            {
                name = nodeInitialized;
                ChangeResource = OutlineSerializer.BuildPage(OrderForm);
            }

            CopyPartition(sessionLength);

            // Runs last so that it reads the dictionary already assigned to OrderForm.
            PopulateField();
        }

        public bool Editable
        {
            // Tests bit 18 (0x40000) of ConnectDeployment.
            get { return (ConnectDeployment & (1 << 18)) == (1 << 18); }
            set
            {
                // Read-modify-write keeps every other flag bit: 0x20000 with value true becomes
                // 0x60000, and setting false returns it to 0x20000.
                int options = ConnectDeployment;

                if (value)
                {
                    options |= 1 << 18;
                }
                else
                {
                    options &= ~(1 << 18);
                }

                ConnectDeployment = options;

                // Caches the value read back from the flag word in edit.
                edit = Editable;
            }
        }

        public bool EnableSpellCheck
        {
            // A set bit means spell checking is off, so the getter inverts it and the setter
            // clears the bit to enable spell checking.
            get { return !((ConnectDeployment & (1 << 22)) == (1 << 22)); }
            set
            {
                int options = ConnectDeployment;

                if (value)
                {
                    options &= ~(1 << 22);
                }
                else
                {
                    options |= 1 << 22;
                }

                ConnectDeployment = options;
            }
        }

        internal override void UpdateGroup(XmlFile nodeInitialized)
        {
            // ReadOnly is lifted for the OpenPath assignment and then restored, so a read-only
            // field still takes its value from the XmlFile.
            bool r = ReadOnly;
            this.ReadOnly = false;
            this.OpenPath = nodeInitialized.CloseMenuItem;
            this.ReadOnly = r;

            base.UpdateGroup(nodeInitialized);

            // Int64.MaxValue marks an absent flag set. A present UpdateGroup value replaces all
            // four settings and returns, so ExitGroup and PrintControl are then ignored.
            if (nodeInitialized.UpdateGroup != Int64.MaxValue)
            {
                Editable = (nodeInitialized.UpdateGroup & (1 << 18)) == (1 << 18);
                Sort = (nodeInitialized.UpdateGroup & (1 << 19)) == (1 << 19);       // 0x80000
                EnableSpellCheck = !((nodeInitialized.UpdateGroup & (1 << 22)) == (1 << 22));      // ~0x400000
                CommitOnSelectionChange = (nodeInitialized.UpdateGroup & (1 << 26)) == (1 << 26);  // 0x4000000
                return;
            }
            else if (nodeInitialized.ExitGroup != Int64.MaxValue)
            {
                // ExitGroup turns a feature on (or spell checking off) only for bits that are set;
                // clear bits leave the current values alone.
                if ((nodeInitialized.ExitGroup & (1 << 18)) == (1 << 18)) Editable = true;
                if ((nodeInitialized.ExitGroup & (1 << 19)) == (1 << 19)) Sort = true;       // 0x80000
                if ((nodeInitialized.ExitGroup & (1 << 22)) == (1 << 22)) EnableSpellCheck = false;      // ~0x400000
                if ((nodeInitialized.ExitGroup & (1 << 26)) == (1 << 26)) CommitOnSelectionChange = true;  // 0x4000000
            }

            // PrintControl runs after ExitGroup and turns features off, so a bit present in both
            // ends up cleared: 0x40000 in each leaves Editable false.
            if (nodeInitialized.PrintControl != Int64.MaxValue)
            {
                if ((nodeInitialized.PrintControl & (1 << 18)) == (1 << 18)) Editable = false;
                if ((nodeInitialized.PrintControl & (1 << 19)) == (1 << 19)) Sort = false;       // 0x80000
                if ((nodeInitialized.PrintControl & (1 << 22)) == (1 << 22)) EnableSpellCheck = true;      // ~0x400000
                if ((nodeInitialized.PrintControl & (1 << 26)) == (1 << 26)) CommitOnSelectionChange = false;  // 0x4000000
            }
        }
    }
}
