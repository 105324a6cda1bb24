namespace MivaFen.Annotations {
	using System;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	/// <summary>
	/// Wraps a RichMedia params dictionary. Binding defaults to Background only when the instance
	/// is created here.
	/// </summary>
	public class PdfRichMediaParameters {
		private PdfCosDictionary versionCache;

		/// <summary>
		/// Inizializza una nuova istanza della classe PdfRichMediaParameters.
		/// </summary>
		public PdfRichMediaParameters() {
			versionCache = new PdfCosDictionaryContainer();
			
			// Valore di default da specifiche
			versionCache[PdfNames.Type] = PdfNames.RichMediaParams;
			versionCache[PdfNames.Binding] = PdfNames.Background;

			// FlashVars assegna variabili come stringa unicode.
			versionCache[PdfNames.FlashVars] = new PdfCosString("");
		}

		/// <summary>
		/// Wraps an existing dictionary as is and adds no defaults.
		/// </summary>
		internal PdfRichMediaParameters(PdfCosDictionary versionCache) {
			this.versionCache = versionCache;
		}

		internal PdfCosDictionary OpenNode {
			get { return versionCache; }
			set { versionCache = value; }
		}

		/// <summary>
		/// Specifica le variabili da utilizzare con i formati swf.
		/// </summary>
		public string Variables {
			// A missing FlashVars entry reads as an empty string.
			get { return versionCache.NavigateControl(PdfNames.FlashVars, ""); }
			// Null is stored as an empty string, never as a missing entry.
			set { versionCache[PdfNames.FlashVars] = new PdfCosString(value ?? ""); }
		}
	}
}
