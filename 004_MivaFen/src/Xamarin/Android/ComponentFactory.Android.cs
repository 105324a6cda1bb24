/*
 * Overrides every PdfEncoding member shown here with a no-op. Each lookup returns a fixed result:
 * -1 for a character, null for arrays and strings, and 0 for the count-returning ProcessXmlFile.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Android
{
	class ComponentFactory : PdfEncoding
	{
		internal override void SelectForm(int currentWindow, string managerLength)
		{
		}

		internal override int NavigateTextFile(char currentWindow)
		{
			return -1;
		}

		internal override char[] JoinFile(int currentWindow)
		{
			return null;
		}

		internal override byte[] ProcessXmlFile(string currentWindow)
		{
			return null;
		}

		internal override int ProcessXmlFile(string currentWindow, byte[] managerLength, int currentMessage)
		{
			return 0;
		}

		internal override string ToggleDisk(byte[] currentWindow, int managerLength, int currentMessage)
		{
			return null;
		}
	}
}
