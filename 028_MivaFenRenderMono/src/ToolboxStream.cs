/*
 * Holds three unsigned 16-bit values, set by the constructor and replaceable through matching
 * properties.
 */
namespace MivaFen.Render.Mono
{
	internal class ToolboxStream
	{
		internal ToolboxStream(ushort openPackage, ushort formatActivity, ushort searchTemplate)
		{
			this.openPackage = openPackage;
			this.formatActivity = formatActivity;
			this.searchTemplate = searchTemplate;
		}

		internal ushort OpenPackage
		{
			get
			{
				return openPackage;
			}
			set
			{
				openPackage = value;
			}
		}

		internal ushort FormatActivity
		{
			get
			{
				return formatActivity;
			}
			set
			{
				formatActivity = value;
			}
		}

		internal ushort SearchTemplate
		{
			get
			{
				return searchTemplate;
			}
			set
			{
				searchTemplate = value;
			}
		}

		/// <summary>
		/// Backing fields with no validation, so any value from 0 to 65535 is kept.
		/// </summary>
		ushort openPackage;
		ushort formatActivity;
		ushort searchTemplate;
	}
}
