/*
 * Wraps a dictionary whose S entry is MCD and whose P entry holds a TF string, and exposes its N,
 * CT and D entries as properties.
 */
using MivaFen.Core;

namespace MivaFen.Uwp
{
	internal class NodeService
	{
		private Core.Cos.PdfCosDictionaryContainer container;
		private ActivityDictionary activityDictionary;

		internal NodeService ()
		{
			container = new Core.Cos.PdfCosDictionaryContainer ();
			container [PdfNames.S] = PdfNames.MCD;
			var attribute = new Core.Cos.PdfCosDictionary ();
			attribute [PdfNames.TF] = new Core.Cos.PdfCosString ("TEMPACCESS");
			container [PdfNames.P] = attribute;
		}

		internal Core.Cos.PdfCosDictionaryContainer CloseEmulator {
			get {
				return container;
			}

			set {
				container = value;
			}
		}

		internal string QuotePlugin {
			get {
				// A missing entry comes back as string.Empty, the fallback passed in.
				return container.NavigateDialog ("/N", string.Empty);
			}

			set {
				container [PdfNames.N] = new Core.Cos.PdfCosString (value);
			}
		}

		public string RegisterMemory
		{

			get
			{
				return container.NavigateDialog ("/CT", string.Empty);
			}

			set
			{
				container[PdfNames.CT] = new Core.Cos.PdfCosString(value);
			}
		}

		internal ActivityDictionary ReduceOptions {
			get {
				return activityDictionary;
			}

			set {
				activityDictionary = value;
				// D mirrors the CloseEmulator dictionary of the assigned ActivityDictionary and is
				// set to null when it is cleared; the getter returns the ActivityDictionary object
				// itself.
				if (activityDictionary != null)
					container [PdfNames.D] = activityDictionary.CloseEmulator;
				else
					container [PdfNames.D] = null;
			}
		}
	}
}
