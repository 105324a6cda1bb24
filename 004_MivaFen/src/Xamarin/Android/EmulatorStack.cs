/*
 * A PdfEncoding whose overrides all do nothing: SortCommand ignores its input, and the lookups and
 * conversions return -1, null or 0.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Android
{
	class EmulatorStack : PdfEncoding
	{
		
		public EmulatorStack()
		{
		}

		internal override void SortCommand (int code, string text)
		{
		}

		internal override int SortContext (char character)
		{
			return -1;
		}

		internal override char[] SearchView (int code)
		{
			return null;
		}

		internal override byte[] AttachAspect (string text)
		{
			return null;
		}

	   /// <summary>
	   /// Reports zero bytes written and leaves buffer unchanged.
	   /// </summary>
	   internal override int AttachAspect (string text, byte[] buffer, int offset)
		{
			return 0;
		}

		internal override string SplitTeltanex(byte[] data, int offset, int length)
		{
			return null;
		}

	}
}
