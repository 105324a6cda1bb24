/*
 * Wraps a PDF rich media instance dictionary and keeps typed wrappers for its Params and Asset
 * entries in step with it. The public constructor builds a new dictionary with Type and a Flash
 * Subtype and attaches fresh parameters through the Parameters setter. The internal constructor
 * wraps an existing dictionary and rebuilds the wrappers from the dictionary's own entries.
 * Afterwards every setter writes the underlying dictionary straight into the matching entry, so
 * whatever the wrappers hold is what the dictionary holds.
 */
namespace MivaFen.Annotations {
	using System;
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public class PdfRichMediaInstance {
		private PdfCosDictionary versionCache;

		/// <summary>
		/// Inizializza nuova istanza della classe PdfRichMediaInstance.
		/// </summary>
		public PdfRichMediaInstance() {
			versionCache = new PdfCosDictionaryContainer();
			
			// Valore di default da specifiche
			versionCache[PdfNames.Type] = PdfNames.RichMediaInstance;
			versionCache[PdfNames.Subtype] = PdfNames.Flash;
			// Goes through the setter, so the Params entry is written as well as the field.
			Parameters = new PdfRichMediaParameters();
		}

		internal PdfRichMediaInstance(PdfCosDictionary versionCache, PdfRichMediaAssetCollection rootContainer) {
			this.versionCache = versionCache;

			// A missing Params entry, or one that is not a dictionary, leaves Parameters null.
			if (versionCache[PdfNames.Params] is PdfCosDictionary) {
				this.rootContainer = new PdfRichMediaParameters((PdfCosDictionary)versionCache[PdfNames.Params]);
			}

			PdfCosDictionary rootLink = versionCache[PdfNames.Asset] as PdfCosDictionary;
			// The loop does not stop at a match, so if several assets in the collection wrap the
			// same dictionary, the last one wins.
			for (int i = 0; i < rootContainer.Count; i++) {
				if (rootContainer[i].OpenNode.NavigateMenuItem == rootLink) {
					containerCache = rootContainer[i];
				}
			}
			// Se l'Asset non è presente nella raccolta, ne crea uno nuovo
			if (containerCache == null && rootLink != null) containerCache = new PdfRichMediaAsset(rootContainer.Document, rootLink);
		}

		internal PdfCosDictionary OrderMenuItem {
			get { return versionCache; }
			set { versionCache = value; }
		}

		/// <summary>
		/// Specifica il tipo di allegato come la definizione dell'associazione definita dell'asset indicato.
		/// </summary>
		public PdfRichMediaType MediaType {
			get {
				// A missing Subtype, one that is not a name, or a name outside the four cases
				// below all read as Unknown.
				PdfRichMediaType result = PdfRichMediaType.Unknown;
				PdfCosName container = versionCache[PdfNames.Subtype] as PdfCosName;
				if (container != null) {
					switch (container.Value) {
						case "3D":
							result = PdfRichMediaType.ThreeD;
							break;
						case "Flash":
							result = PdfRichMediaType.Flash;
							break;
						case "Sound":
							result = PdfRichMediaType.Sound;
							break;
						case "Video":
							result = PdfRichMediaType.Video;
							break;
					}
				}
				return result;
			}
			set {
				// il valore Unknown rimuove la voce Subtype
				if (value == PdfRichMediaType.Unknown) {
					versionCache[PdfNames.Subtype] = null;
					return;
				}

				// Any value that matches none of the cases leaves the current Subtype untouched.
				switch (value) {
					case PdfRichMediaType.ThreeD:
						versionCache[PdfNames.Subtype] = PdfNames._3D;
						break;
					case PdfRichMediaType.Flash:
						versionCache[PdfNames.Subtype] = PdfNames.Flash;
						break;
					case PdfRichMediaType.Sound:
						versionCache[PdfNames.Subtype] = PdfNames.Sound;
						break;
					case PdfRichMediaType.Video:
						versionCache[PdfNames.Subtype] = PdfNames.Video;
						break;
				}
			}
		}

		private PdfRichMediaParameters rootContainer;

		/// <summary>
		/// Specifica le impostazioni per i parametro RichMedia.
		/// </summary>
		public PdfRichMediaParameters Parameters {
			get { return rootContainer; }
			set {
				rootContainer = value;
				if (rootContainer != null) {
					// Stores the parameters' own dictionary object, so later changes made through
					// that Parameters object show up in this entry.
					versionCache[PdfNames.Params] = rootContainer.OpenNode;
				} else {
					versionCache[PdfNames.Params] = null;
				}
			}
		}

		private PdfRichMediaAsset containerCache;

		/// <summary>
		/// Specifica le impostazioni per l'allegato.
		/// </summary>
		public PdfRichMediaAsset Asset {
			get { return containerCache; }
			set {
				containerCache = value;
				if (containerCache != null) {
					// Stores the asset's inner dictionary, the same object the internal
					// constructor compares against when matching assets.
					versionCache[PdfNames.Asset] = containerCache.OpenNode.NavigateMenuItem;
				} else {
					versionCache[PdfNames.Asset] = null;
				}
			}
		}
	}
}
