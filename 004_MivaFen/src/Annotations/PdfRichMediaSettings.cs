/*
 * Wraps a rich media settings dictionary and makes sure it always carries Activation and
 * Deactivation sub-dictionaries with typed wrappers. Either constructor leaves both wrappers
 * non-null. When an entry already holds a dictionary, it is wrapped through the field alone,
 * because the entry is already correct. When an entry is missing, a default object is created and
 * assigned through the internal setter, which also writes it into the dictionary.
 */
namespace MivaFen.Annotations {
	using System;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfRichMediaSettings {
		private PdfCosDictionary versionCache;

		/// <summary>
		/// Inizializza una nuova istanza della classe PdfRichMediaSettings.
		/// </summary>
		public PdfRichMediaSettings() {
			versionCache = new PdfCosDictionaryContainer();
			
			// Valore di default da specifiche
			versionCache[PdfNames.Type] = PdfNames.RichMediaSettings;
			
			// Valori di default di Activation e Deactivation.
			MediaActivation = new PdfRichMediaActivation();
			MediaDeactivation = new PdfRichMediaDeactivation();
		}

		internal PdfRichMediaSettings(PdfCosDictionary versionCache) {
			this.versionCache = versionCache;
			var act = versionCache[PdfNames.Activation] as PdfCosDictionary;
			if (act != null) {
				PdfRichMediaActivation tmp = new PdfRichMediaActivation(act);
				// Assigns the field directly, since the Activation entry already holds this
				// dictionary and does not need rewriting.
				rootContainer = tmp;
			}
			else {
				// Goes through the setter, so a default Activation entry is added to the existing
				// dictionary.
				MediaActivation = new PdfRichMediaActivation();
			}
			var deact = versionCache[PdfNames.Deactivation] as PdfCosDictionary;
			if (deact != null) {
				PdfRichMediaDeactivation tmp = new PdfRichMediaDeactivation(deact);
				containerCache = tmp;
			}
			else {
				MediaDeactivation = new PdfRichMediaDeactivation();
			}
		}

		internal PdfCosDictionary OrderMenuItem {
			get { return versionCache; }
			set { versionCache = value; }
		}

		private PdfRichMediaActivation rootContainer;
		
		/// <summary>
		/// Specifica le impostazioni di attivazione.
		/// </summary>
		public PdfRichMediaActivation MediaActivation {
			get { return rootContainer; }
			// The setter is internal, so outside code can read the activation object and change
			// its contents but cannot replace it.
			internal set {
				rootContainer = value;
				// Assigning null stores null in the Activation entry.
				versionCache[PdfNames.Activation] = rootContainer?.NavigateMenuItem;
			}
		}

		private PdfRichMediaDeactivation containerCache;

		/// <summary>
		/// Specifica le impostazioni di disattivazione.
		/// </summary>
		public PdfRichMediaDeactivation MediaDeactivation {
			get { return containerCache; }
			internal set {
				containerCache = value;
				versionCache[PdfNames.Deactivation] = containerCache?.OpenNode;
			}
		}
	}
}
