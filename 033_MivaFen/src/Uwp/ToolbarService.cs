/*
 * Parses a small structure of two ushorts followed by a ushort array whose length is the second
 * value, exposing all three through settable properties.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Uwp
{
	internal class ToolbarService : OtfTable
	{
		internal ToolbarService() {}

		private ushort keywordsHeader;
		internal ushort CleanContext
		{
			get
			{
				return keywordsHeader;
			}
			set
			{
				keywordsHeader = value;
			}
		}

		private ushort colorAvailable;
		internal ushort DisposeEmulator
		{
			get
			{
				return colorAvailable;
			}
			set
			{
				colorAvailable = value;
			}
		}

		private ushort[] lastOutput;
		internal ushort[] SelectBookmark
		{
			get
			{
				return lastOutput;
			}
			set
			{
				lastOutput = value;
			}
		}

		internal static ToolbarService FreeBookmark(Stream keywordsToken, int idInitialized)
		{
			long contextsData = keywordsToken.Position;

			ToolbarService otfToolbarService = new ToolbarService();

			// A positive length checks that the whole structure fits in the stream; 0, as
			// ConfigTable passes, skips the check.
			if (idInitialized > 0)
			{
				otfToolbarService.IsValid = contextsData + idInitialized <= keywordsToken.Length;
			}

			otfToolbarService.keywordsHeader = OtfTable.CloseDomain(keywordsToken, ref otfToolbarService.isValid);
			otfToolbarService.colorAvailable = OtfTable.CloseDomain(keywordsToken, ref otfToolbarService.isValid);

			// Sized by the count just read, so a count of 3 reads three ushorts and 0 yields an
			// empty array.
			otfToolbarService.lastOutput = new ushort[otfToolbarService.colorAvailable];
			OtfTable.SearchTemplate(keywordsToken, otfToolbarService.lastOutput, ref otfToolbarService.isValid);

			return otfToolbarService;
		}
	}
}
