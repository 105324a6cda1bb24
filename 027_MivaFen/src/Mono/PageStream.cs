/*
 * Wraps an embedded-file dictionary and exposes its F stream as a DockingPaneEventArgs. Setting
 * the property writes the wrapper's EditComponent back to F, so the dictionary and the property
 * stay in step.
 */
namespace MivaFen.Mono
{
	internal class PageStream
	{
		private Core.Cos.PdfCosDictionary dictionary;
		private DockingPaneEventArgs embeddedFile;

		internal PageStream()
		{
			dictionary = new Core.Cos.PdfCosDictionary();
		}

		internal PageStream(Core.Cos.PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
			// Only a stream value in F is wrapped; any other value leaves OpenPackage null.
			var stream = dictionary[Core.PdfNames.F] as Core.Cos.PdfCosStream;
			if (stream != null)
				embeddedFile = new DockingPaneEventArgs(stream);
		}

		internal Core.Cos.PdfCosDictionary ClearPlugin
		{
			get { return dictionary; }
		}

		internal DockingPaneEventArgs OpenPackage
		{
			get { return embeddedFile; }
			set
			{
				embeddedFile = value;
				if (embeddedFile != null)
					dictionary[Core.PdfNames.F] = embeddedFile.EditComponent;
				else
					dictionary[Core.PdfNames.F] = null;
			}
		}
	}
}
