/*
 * Acts as the shared base and the factory for the format-specific glyph-value tables.
 * CloseDockingPane reads an OptionsFactory header, chooses a subclass by its format number, and
 * attaches the header to the result. Subclasses override TestComponent to compute a value per
 * glyph.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class NodeEventArgs : OtfTable
	{
		protected OptionsFactory childCaption;

		internal NodeEventArgs()
		{
		}

		internal OptionsFactory DeleteEditor
		{
			get
			{
				return childCaption;
			}
		}

		internal static NodeEventArgs CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			NodeEventArgs neu = null;

			// The header is read first, so every subclass parse begins just past it.
			OptionsFactory caption = OptionsFactory.CloseDockingPane(fontStream, 0);

			// Only formats 1 and 3 receive expectedTableLength. Formats 2, 4 and 5 parse without
			// it.
			switch (caption.AddOptions)
			{
				case 1:
					neu = AssistantAttribute.CloseDockingPane(fontStream, expectedTableLength);
					break;

				case 2:
					neu = CommandResolver.CloseDockingPane(fontStream);
					break;

				case 3:
					neu = ActionToken.CloseDockingPane(fontStream, expectedTableLength);
					break;

				case 4:
					neu = TeltanexProvider.CloseDockingPane(fontStream);
					break;

				case 5:
					neu = DomainOptions.CloseDockingPane(fontStream);
					break;
			}

			// An unrecognised format leaves neu null, and null is returned without the header
			// being attached.
			if (neu != null)
			{
				neu.childCaption = caption;
			}

			return neu;
		}

		internal virtual uint TestComponent(ushort glyphIndex, ushort firstGlyphIndex)
		{
			// The base implementation returns 0 for every glyph.
			return 0;
		}
	}
}
