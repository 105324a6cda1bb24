/*
 * Reads and writes the PrintField attribute's Description, Role and Checked properties as entries
 * in the Cos dictionary it inherits, after the constructor sets the owner entry to PrintField.
 * Role is translated in both directions between enum values and two-letter names, and Checked
 * between enum values and lower-case slash-prefixed names. Unrecognized stored names fall back to
 * a default enum value rather than failing.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// PrintField attribute owner type indicates property setting in PrintField standard structure type.
	/// </summary>
    public class PdfStandardPrintFieldAttribute : PdfStructureElementAttribute
    {
		/// <summary>
		/// Initializes new instance of PdfStandardPrintFieldAttribute class.
		/// </summary>
		public PdfStandardPrintFieldAttribute()
            : base()
        {
            //
            // Set owner to print field type.
            //
            CosDictionary[PdfNames.O] = PdfNames.PrintField;
        }

        /// <summary>
        /// Gets or sets text equivalent of the interactive form field's value.
        /// </summary>
        public string Description
        {
            get
            {
                // A missing Desc entry reads back as an empty string, so callers cannot tell an
                // absent description from an empty one.
                return CosDictionary.GetKeyValueAsString(PdfNames.Desc, "");
            }

            set
            {
                // A null value stores null under Desc instead of an empty Cos string.
                CosDictionary[PdfNames.Desc] = value == null ? null : new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets role of the print field.
        /// </summary>
        public PdfStandardPrintFieldRole Role
        {
            get
            {
                // NotSet is kept for a missing entry, which reads as "", and for any name outside
                // the five codes below.
                PdfStandardPrintFieldRole role = PdfStandardPrintFieldRole.NotSet;

                string roleName = CosDictionary.GetKeyValueAsString(PdfNames.Role, "");

                // The comparison is exact and case-sensitive, so a stored "rb" reads as NotSet.
                if (roleName == "Rb")
                {
                    role = PdfStandardPrintFieldRole.Radiobutton;
                }
                else if (roleName == "Cb")
                {
                    role = PdfStandardPrintFieldRole.Checkbox;
                }
                else if (roleName == "Pb")
                {
                    role = PdfStandardPrintFieldRole.Pushbutton;
                }
                else if (roleName == "Tv")
                {
                    role = PdfStandardPrintFieldRole.Textbox;
                }
                else if (roleName == "Lb")
                {
                    role = PdfStandardPrintFieldRole.Listbox;
                }
 
                return role;
            }

            set
            {
                // This stays null for NotSet or any value without a case below, and the final
                // assignment then stores null under Role.
                string roleName = null;

                switch (value)
                {
                    case PdfStandardPrintFieldRole.Radiobutton:

                        roleName = "Rb";

                        break;

                    case PdfStandardPrintFieldRole.Checkbox:

                        roleName = "Cb";

                        break;

                    case PdfStandardPrintFieldRole.Pushbutton:

                        roleName = "Pb";

                        break;

                    case PdfStandardPrintFieldRole.Textbox:

                        roleName = "Tv";

                        break;

                    case PdfStandardPrintFieldRole.Listbox:

                        roleName = "Lb";
                        
                        break;
                }

                CosDictionary[PdfNames.Role] = roleName != null ? new PdfCosName(roleName) : null;
            }
        }

        /// <summary>
        /// Gets or sets field checked state.
        /// </summary>
        public PdfStandardPrintFieldChecked Checked
        {
            get
            {
                // Off is both the default and the result for a missing or unrecognized name, so an
                // unset state reads the same as an explicit Off.
                PdfStandardPrintFieldChecked checkedState = PdfStandardPrintFieldChecked.Off;

                string checkedName = CosDictionary.GetKeyValueAsString(PdfNames.Checked, "");

                // Matching includes the leading slash and is case-sensitive; a stored "/On" falls
                // through and reads as Off.
                if (checkedName == "/off")
                {
                    checkedState = PdfStandardPrintFieldChecked.Off;
                }
                else if (checkedName == "/on")
                {
                    checkedState = PdfStandardPrintFieldChecked.On;
                }
                else if (checkedName == "/neutral")
                {
                    checkedState = PdfStandardPrintFieldChecked.Neutral;
                }

                return checkedState;
            }

            set
            {
                // Lower-casing the enum name produces the names the getter compares against, for
                // example On becomes "/on".
                CosDictionary[PdfNames.Checked] = new PdfCosName("/" + value.ToString().ToLower());
            }
        }
    }
}
