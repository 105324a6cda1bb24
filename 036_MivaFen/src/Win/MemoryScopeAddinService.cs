/*
 * The constructor sets a flag only when the dictionary's entry under one key equals a second
 * string. EditPlugin passes that flag to a MenuItemEditorAddinService built over the input, which
 * writes into a new TreeNodeLoaderAddinService that is then returned.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Filters.Dct;


namespace MivaFen.Win
{
	internal class MemoryScopeAddinService
	{
		private bool uriHeader;


		internal MemoryScopeAddinService(PdfCosDictionary uriHeader)
		{
			if (uriHeader != null)
			{
				this.uriHeader = uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(108609), "") == VectorSiteAddinService.EditPlugin(3592);
			}
		}


		internal Stream EditPlugin(Stream uriHeader)
		{
			MenuItemEditorAddinService byteStream = new MenuItemEditorAddinService(uriHeader);

			byteStream.UnregisterBuilder(this.uriHeader);

			TreeNodeLoaderAddinService outputStream = new TreeNodeLoaderAddinService();

			byteStream.ExitEmulator(outputStream);

			return outputStream;
		}
	}
}
