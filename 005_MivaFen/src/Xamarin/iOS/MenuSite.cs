/*
 * PdfSecurityHandler whose overrides leave data unchanged: both byte-array overloads and both
 * stream overloads return their input as given and ignore the int arguments.
 */
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.iOS
{
	internal class MenuSite : PdfSecurityHandler
	{
		public MenuSite()
		{
		}

		internal override byte[] AllocateAddin(byte[] optionsToken, int variableHandle, int nodeSet)
		{
			return optionsToken;
		}

		internal override byte[] RegisterNode(byte[] optionsToken, int variableHandle, int nodeSet)
		{
			return optionsToken;
		}

		/// <summary>
		/// Copies the source stream to the destination in 64 KiB chunks until Read returns 0. The
		/// int arguments play no part, and neither stream is closed or flushed here.
		/// </summary>
		internal override void TestSelection(System.IO.Stream optionsToken, System.IO.Stream variableHandle, int nodeSet, int reasonPosition)
		{
			byte[] array = new byte[65536];
			for (int i = optionsToken.Read(array, 0, array.Length); i > 0; i = optionsToken.Read(array, 0, array.Length))
			{
				variableHandle.Write(array, 0, i);
			}
		}

		internal override System.IO.Stream AllocateAddin(System.IO.Stream optionsToken, int variableHandle, int nodeSet)
		{
			return optionsToken;
		}

		internal override System.IO.Stream RegisterNode(System.IO.Stream optionsToken, int variableHandle, int nodeSet)
		{
			return optionsToken;
		}
	}
}
