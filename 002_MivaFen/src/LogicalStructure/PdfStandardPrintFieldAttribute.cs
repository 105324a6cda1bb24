/*
 * Exposes a print field structure attribute as typed properties over its PDF dictionary: each
 * getter reads a key and maps the stored name or string to a .NET value, and each setter writes
 * the matching PDF object back. The constructor marks the dictionary with the print field owner,
 * and no other state is kept, so every property reads and writes the dictionary directly.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents a standard structure attribute for the print field.
    /// </summary>
    public class PdfStandardPrintFieldAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get
            {
                // An absent Desc key reads as an empty string, not null, while the setter stores
                // null for a null value.
                return CosDictionary.GetKeyValueAsString(PdfNames.Desc, "");
            }

            set
            {
                CosDictionary[PdfNames.Desc] = value == null ? (PdfCosString)null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the role associated with a management structure.
        /// </summary>
        public PdfStandardPrintFieldRole Role
        {
            get
            {
                PdfStandardPrintFieldRole role = PdfStandardPrintFieldRole.NotSet;
                string roleValue = CosDictionary.GetKeyValueAsString(PdfNames.Role, "");

                // Only the five lowercase names below are recognised; any other stored name, or a
                // missing key read as "", leaves the result at NotSet. For example "/tv" reads as
                // Textbox.
                switch (roleValue)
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
                    default:
                        break;
                }

                return role;
            }

            set
            {
                string role = null;

                // NotSet and any value without a case leave role null, so the Role key is set to
                // null rather than to a name.
                switch (value)
                {
                    case PdfStandardPrintFieldRole.Radiobutton:
                        role = "/rb";
                        break;
                    case PdfStandardPrintFieldRole.Checkbox:
                        role = "/cb";
                        break;
                    case PdfStandardPrintFieldRole.Pushbutton:
                        role = "/pb";
                        break;
                    case PdfStandardPrintFieldRole.Textbox:
                        role = "/tv";
                        break;
                    case PdfStandardPrintFieldRole.Listbox:
                        role = "/lb";
                        break;
                    default:
                        break;
                }

                CosDictionary[PdfNames.Role] = role == null ? null : new PdfCosName(role);
            }
        }

        /// <summary>
        /// Gets or sets the state of checked/Set.
        /// </summary>
        public PdfStandardPrintFieldChecked Checked
        {
            get
            {
                PdfStandardPrintFieldChecked checkedState = PdfStandardPrintFieldChecked.Off;
                string checkedValue = CosDictionary.GetKeyValueAsString(PdfNames.Checked, "");

                // A missing or unrecognised value leaves Off, so an absent Checked key reads the
                // same as "/off".
                switch (checkedValue)
                {
                    case "/off":
                        checkedState = PdfStandardPrintFieldChecked.Off;
                        break;
                    case "/on":
                        checkedState = PdfStandardPrintFieldChecked.On;
                        break;
                    case "/neutral":
                        checkedState = PdfStandardPrintFieldChecked.Neutral;
                        break;
                    default:
                        break;
                }

                return checkedState;
            }

            set
            {
                // The enum name is lowercased to form the PDF name, so On is written as "/on" and
                // Neutral as "/neutral", the same strings the getter matches.
                CosDictionary[PdfNames.Checked] = new PdfCosName("/" + value.ToString().ToLower());
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardPrintFieldAttribute"/> class.
        /// </summary>
        public PdfStandardPrintFieldAttribute()
        {
            // Sets the owner entry so the attribute dictionary is identified as a print field
            // attribute.
            CosDictionary[PdfNames.O] = PdfNames.PrintField;
        }
    }
}
