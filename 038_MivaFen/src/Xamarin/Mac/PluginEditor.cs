/*
 * Reads a table of four 16-bit header values followed by TemplateLayout entries. The fourth header
 * value counts the entries, and every part can be set through properties.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class PluginEditor : Graphics.Fonts.Otf.OtfTable
	{
		ushort activeContainer;
		ushort versionToken;
		ushort activeWrapper;
		ushort keywordsLength;
		TemplateLayout[] colorHandle;

		internal PluginEditor()
		{
			tag = 0x61766172;
		}

		internal ushort PublishBookmark
		{
			get { return activeContainer; }
			set { activeContainer = value; }
		}

		internal ushort BuildComponent
		{
			get { return versionToken; }
			set { versionToken = value; }
		}

		internal ushort RebuildPartition
		{
			get { return activeWrapper; }
			set { activeWrapper = value; }
		}

		internal ushort RegisterReference
		{
			get { return keywordsLength; }
			set { keywordsLength = value; }
		}

		internal TemplateLayout[] DisableConnection
		{
			get { return colorHandle; }
			set { colorHandle = value; }
		}

		internal static PluginEditor FreeComponent(Stream activeContainer, uint versionToken)
		{
			PluginEditor activeWrapper = new PluginEditor();
			if (versionToken > 0)
			{
				// With a positive versionToken, the table is marked invalid when the declared
				// length from the current position passes the stream end. Zero skips the check.
				activeWrapper.IsValid = activeContainer.Position + versionToken <= activeContainer.Length;
			}

			activeWrapper.activeContainer = FormatActivity(activeContainer, ref activeWrapper.isValid);
			activeWrapper.versionToken = FormatActivity(activeContainer, ref activeWrapper.isValid);
			activeWrapper.activeWrapper = FormatActivity(activeContainer, ref activeWrapper.isValid);
			activeWrapper.keywordsLength = FormatActivity(activeContainer, ref activeWrapper.isValid);

			// The fourth header value sizes the array, so zero gives an empty array. Entries are
			// read one after another straight after the header, each with 0 as its second
			// argument.
			activeWrapper.colorHandle = new TemplateLayout[activeWrapper.keywordsLength];

			for (int index = 0; index < activeWrapper.keywordsLength; index++)
			{
				activeWrapper.colorHandle[index] = TemplateLayout.FreeComponent(activeContainer, 0);
			}

			return activeWrapper;
		}
	}
}
