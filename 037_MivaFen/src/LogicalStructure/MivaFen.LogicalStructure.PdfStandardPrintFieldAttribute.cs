/*
 * Wraps a structure attribute dictionary whose owner key O is fixed to PrintField. The
 * Description, Role and Checked properties translate between .NET strings and enums and the
 * strings and names stored in the shared CosDictionary. Role maps each enum member to a short
 * two-letter name and back, and Checked writes the lowercased enum name.
 */
namespace MivaFen.LogicalStructure
{
    public class PdfStandardPrintFieldAttribute : PdfStructureElementAttribute
    {
        // constructors
        public PdfStandardPrintFieldAttribute()
        {
            CosDictionary[Core.PdfNames.O] = Core.PdfNames.PrintField;
        }

        // public functions/procedures
        public string Description
        {
            get
            {
                // A missing Desc key reads as the empty string, not null.
                return CosDictionary.GetKeyValueAsString(Core.PdfNames.Desc, string.Empty);
            }

            set
            {
                // Null stores null under Desc, while an empty string is still written as a PDF
                // string.
                CosDictionary[Core.PdfNames.Desc] = value == null ? null : new Core.Cos.PdfCosString(value);
            }
        }

        public PdfStandardPrintFieldRole Role
        {
            get
            {
                // NotSet is the result both when Role is absent, since the empty default matches
                // no case, and when it holds a name this switch does not list.
                var result = PdfStandardPrintFieldRole.NotSet;

                var value = CosDictionary.GetKeyValueAsString(Core.PdfNames.Role, string.Empty);

                // The cases include the leading slash, the same form the setter writes, for
                // example Checkbox is stored and matched as "/cb".
                switch (value)
                {
                    case "/rb":
                        result = PdfStandardPrintFieldRole.Radiobutton;
                        break;

                    case "/cb":
                        result = PdfStandardPrintFieldRole.Checkbox;
                        break;

                    case "/pb":
                        result = PdfStandardPrintFieldRole.Pushbutton;
                        break;

                    case "/tv":
                        result = PdfStandardPrintFieldRole.Textbox;
                        break;

                    case "/lb":
                        result = PdfStandardPrintFieldRole.Listbox;
                        break;
                }

                return result;
            }

            set
            {
                // NotSet and any value without a case leave field null, so Role is stored as null.
                string field = null;

                switch (value)
                {
                    case PdfStandardPrintFieldRole.Radiobutton:
                        field = "/rb";
                        break;

                    case PdfStandardPrintFieldRole.Checkbox:
                        field = "/cb";
                        break;

                    case PdfStandardPrintFieldRole.Pushbutton:
                        field = "/pb";
                        break;

                    case PdfStandardPrintFieldRole.Textbox:
                        field = "/tv";
                        break;

                    case PdfStandardPrintFieldRole.Listbox:
                        field = "/lb";
                        break;
                }

                CosDictionary[Core.PdfNames.Role] = field == null ? null : new Core.Cos.PdfCosName(field);
            }
        }

        public PdfStandardPrintFieldChecked Checked
        {
            get
            {
                // Off is returned when Checked is absent or holds a string that none of the cases
                // matches.
                var result = PdfStandardPrintFieldChecked.Off;

                var value = CosDictionary.GetKeyValueAsString(Core.PdfNames.Checked, string.Empty);

                switch (value)
                {
                    case "off":
                        result = PdfStandardPrintFieldChecked.Off;
                        break;

                    case "on":
                        result = PdfStandardPrintFieldChecked.On;
                        break;

                    case "neutral":
                        result = PdfStandardPrintFieldChecked.Neutral;
                        break;
                }

                return result;
            }

            set
            {
                // The enum name is lowercased and prefixed with a slash, for example Neutral is
                // written as "/neutral".
                CosDictionary[Core.PdfNames.Checked] = new Core.Cos.PdfCosName("/" + value.ToString().ToLower());
            }
        }
    }
}
