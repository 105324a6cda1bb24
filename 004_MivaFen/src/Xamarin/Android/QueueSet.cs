/*
 * UpdateDialog looks up the layout's OpenContext in the QueueSite's coverage via EditFile. If it
 * is found, a replacement is computed: format 1 adds FindDisk and masks to 16 bits, while format 2
 * indexes DisconnectAssistant by coverage position. A found value goes to counter.GenerateAction
 * and the method returns true; otherwise it returns false without calling it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class QueueSet : DirectoryLoader
	{
		QueueSite cursorMargin;

		internal QueueSet( QueueSite limit )
		{
			cursorMargin = limit;
		}

		private int GetMask()
		{
			return 0xffff;
		}

		public override bool UpdateDialog( AddinProvider counter )
		{
			bool result = false;
			ActionSerializer layout = counter.CleanPackage.SearchReference();
			int glyphIndex = layout.OpenContext;
			int offset = cursorMargin.ResolveImage.EditFile( layout.OpenContext );

			if ( offset != -1 )
			{
				int tag = -1;
				switch ( cursorMargin.JoinTeltanex )
				{
					case 1:
						{
							int deltaGlyphIndex = cursorMargin.FindDisk;
							int mask = GetMask();
							// For example, 0xFFFE + 3 = 0x10001, which masks to 1.
							tag = ( glyphIndex + deltaGlyphIndex ) & mask;

							break;
						}
					case 2:
						{
							if ( offset >= 0 )
							{
								if ( offset < cursorMargin.DisconnectAssistant.Length )
									tag = cursorMargin.DisconnectAssistant[ offset ];
							}

							break;
						}
				}

				if ( tag != -1 )
				{
					counter.GenerateAction( tag );
					result = true;
				}
			}

			return result;
		}
	}
}
