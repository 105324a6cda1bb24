using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Provides standard print field attribute.
	/// </summary>
	public class PdfStandardPrintFieldAttribute : PdfStructureElementAttribute
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfStandardPrintFieldAttribute"/> classs.
		/// </summary>
		public PdfStandardPrintFieldAttribute()
		{
			// The owner key identifies these as print field attributes; it is set once here and
			// never changed by the properties below.
			CosDictionary[PdfNames.O] = PdfNames.PrintField;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <returns>The current value.</returns>
		public string Description
		{
			get
			{
				// An absent description reads as an empty string, while assigning null removes the
				// key.
				return CosDictionary.GetKeyValueAsString(PdfNames.Desc, "");
			}
			set
			{
				CosDictionary[PdfNames.Desc] = value != null ? new PdfCosString(value) : null;
			}
		}

		/// <summary>
		/// Gets or sets the role.
		/// </summary>
		/// <remarks>
		/// <para>Default value is <see cref="PdfStandardPrintFieldRole.NotSet"/>.</para>
		/// </remarks>
		/// <returns>The current value.</returns>
		public PdfStandardPrintFieldRole Role
		{
			get
			{
				// Any stored role other than the five codes below, or no role at all, reads back
				// as NotSet.
				PdfStandardPrintFieldRole result = PdfStandardPrintFieldRole.NotSet;
				string str = CosDictionary.GetKeyValueAsString(PdfNames.Role, "");
				if ( str == "RB" )
				{
					result = PdfStandardPrintFieldRole.Radiobutton;
				}
				else if ( str == "CB" )
				{
					result = PdfStandardPrintFieldRole.Checkbox;
				}
				else if ( str == "PB" )
				{
					result = PdfStandardPrintFieldRole.Pushbutton;
				}
				else if ( str == "Tx" )
				{
					result = PdfStandardPrintFieldRole.Textbox;
				}
				else if ( str == "Lb" )
				{
					result = PdfStandardPrintFieldRole.Listbox;
				}
				return result;
			}
			set
			{
				// Values with no case below, such as NotSet, leave role null, which removes the
				// Role entry instead of writing a name.
				string role = null;
				switch ( value )
				{
					case PdfStandardPrintFieldRole.Radiobutton:
						{
							role = "RB";
							break;
						}
					case PdfStandardPrintFieldRole.Checkbox:
						{
							role = "CB";
							break;
						}
					case PdfStandardPrintFieldRole.Pushbutton:
						{
							role = "PB";
							break;
						}
					case PdfStandardPrintFieldRole.Textbox:
						{
							role = "Tx";
							break;
						}
					case PdfStandardPrintFieldRole.Listbox:
						{
							role = "Lb";
							break;
						}
				}
				CosDictionary[PdfNames.Role] = role != null ? new PdfCosName(role) : null;
			}
		}

		/// <summary>
		/// Gets or sets the checked value.
		/// </summary>
		/// <remarks>
		/// <para>Default value is <see cref="PdfStandardPrintFieldChecked.Off"/>.</para>
		/// </remarks>
		/// <returns>The current value.</returns>
		public PdfStandardPrintFieldChecked Checked
		{
			get
			{
				var result = PdfStandardPrintFieldChecked.Off;
				string str = CosDictionary.GetKeyValueAsString(PdfNames.Checked, "");
				// Matching is case sensitive, so only lowercase names map; anything else, or a
				// missing key, yields Off.
				if ( str == "off" )
				{
					result = PdfStandardPrintFieldChecked.Off;
				}
				else if ( str == "on" )
				{
					result = PdfStandardPrintFieldChecked.On;
				}
				else if ( str == "neutral" )
				{
					result = PdfStandardPrintFieldChecked.Neutral;
				}
				return result;
			}
			set
			{
				// Lowercasing the enum name yields the exact strings the getter compares against,
				// for example On becomes "/on".
				CosDictionary[PdfNames.Checked] = new PdfCosName("/" + value.ToString().ToLower());
			}
		}
		#endregion
	}
}
