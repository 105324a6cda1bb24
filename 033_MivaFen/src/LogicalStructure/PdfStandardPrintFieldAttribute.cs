/*
 * Exposes a print-field structure attribute dictionary as typed properties for its description,
 * role and checked state. Its owner entry O is set to PrintField. Every property reads and writes
 * the inherited CosDictionary directly, so no other state is kept and the order of sets does not
 * matter. Role and Checked convert between enum values and PDF names, and their getters compare
 * the name text including its leading slash.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStandardPrintFieldAttribute : PdfStructureElementAttribute
    {
        public PdfStandardPrintFieldAttribute() : base()
        {
            // Setting the owner in the constructor marks the dictionary as print-field attributes
            // before any other entry is added.
            CosDictionary[Core.PdfNames.O] = Core.PdfNames.PrintField;
        }

        public string Description
        {
            // A missing Desc reads as an empty string. Assigning null removes the key instead of
            // storing an empty string.
            get => CosDictionary.GetKeyValueAsString(Core.PdfNames.Desc, "");
            set => CosDictionary[Core.PdfNames.Desc] = value == null ? null : new Core.Cos.PdfCosString(value);
        }

        public PdfStandardPrintFieldRole Role
        {
            get
            {
                // Any missing or unrecognised name keeps NotSet, so "/xx" and an absent Role both
                // read back as NotSet.
                var role = PdfStandardPrintFieldRole.NotSet;

                var r = CosDictionary.GetKeyValueAsString(Core.PdfNames.Role, "");

                switch (r)
                {
                    case "/rb":
                        role = PdfStandardPrintFieldRole.Radiobutton;
                        break;

                    case "/cb":
                        role = PdfStandardPrintFieldRole.Checkbox;
                        break;

                    case "/pb":
                        role = PdfStandardPrintFieldRole.Pushbutton;
                        break;

                    case "/tv":
                        role = PdfStandardPrintFieldRole.Textbox;
                        break;

                    case "/lb":
                        role = PdfStandardPrintFieldRole.Listbox;
                        break;
                }

                return role;
            }
            set
            {
                string str = null;

                // NotSet, or any other value without a case, leaves str null, so the assignment
                // below deletes Role instead of writing a name.
                switch (value)
                {
                    case PdfStandardPrintFieldRole.Radiobutton:
                        str = "/rb";
                        break;

                    case PdfStandardPrintFieldRole.Checkbox:
                        str = "/cb";
                        break;

                    case PdfStandardPrintFieldRole.Pushbutton:
                        str = "/pb";
                        break;

                    case PdfStandardPrintFieldRole.Textbox:
                        str = "/tv";
                        break;

                    case PdfStandardPrintFieldRole.Listbox:
                        str = "/lb";
                        break;
                }

                CosDictionary[Core.PdfNames.Role] = str == null ? null : new Core.Cos.PdfCosName(str);
            }
        }

        public PdfStandardPrintFieldChecked Checked
        {
            get
            {
                // Off is the fallback, so a missing Checked entry or an unknown name reads the
                // same as an explicit /off.
                var checkedKey = PdfStandardPrintFieldChecked.Off;

                var k = CosDictionary.GetKeyValueAsString(Core.PdfNames.Checked, "");

                switch (k)
                {
                    case "/off":
                        checkedKey = PdfStandardPrintFieldChecked.Off;
                        break;

                    case "/on":
                        checkedKey = PdfStandardPrintFieldChecked.On;
                        break;

                    case "/neutral":
                        checkedKey = PdfStandardPrintFieldChecked.Neutral;
                        break;
                }

                return checkedKey;
            }
            // The name is the enum name in lower case with a slash added, so Neutral becomes
            // "/neutral", which the getter's cases match. Unlike Role, this setter always writes a
            // key.
            set => CosDictionary[Core.PdfNames.Checked] = new Core.Cos.PdfCosName("/" + value.ToString().ToLower());
        }
    }
}
