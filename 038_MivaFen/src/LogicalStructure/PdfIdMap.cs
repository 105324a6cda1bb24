/*
 * Looks up structure elements by identifier string, keeping element objects in a Dictionary and
 * their COS data in the PaneResolver acm. The indexer setter updates both stores together. A map
 * built from an existing dictionary starts with an empty lookup table, so its getter returns null
 * for every identifier until that identifier is set through this instance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.LogicalStructure
{
	public class PdfIdMap
	{
        private Dictionary<string, PdfStructureElement> idMap;
        private PaneResolver acm;

		public PdfIdMap()
		{
            acm = new PaneResolver();
            idMap = new Dictionary<string, PdfStructureElement>();
		}

        internal PdfIdMap(PdfCosDictionary cosDictionary)
		{
            acm = new PaneResolver(cosDictionary);
            idMap = new Dictionary<string, PdfStructureElement>();
		}

		#region Internal Methods

        internal PdfCosObject CosData
		{
			get
			{
                return this.acm.DetachQueue;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// An unknown identifier yields null rather than an exception; only a null identifier
		/// throws.
		/// </summary>
		public PdfStructureElement this[string identifier]
		{
			get
			{
				if (identifier == null)
				{
                    throw new ArgumentNullException(FileCollection.DetachQueue(15025));
				}

				PdfStructureElement result = null;

                if (this.idMap.ContainsKey(identifier))
				{
					result = this.idMap[identifier];
				}

				return result;
			}

			set
			{
				if (identifier == null)
				{
                    throw new ArgumentNullException(FileCollection.DetachQueue(15025));
				}

				// Assigning null removes the identifier from both stores, and removing an
				// identifier the Dictionary does not hold is not an error.
				if (value != null)
				{
                    this.idMap[identifier] = value;
                    this.acm.ExtractWindow(identifier, value.CosDictionary);
				}
				else
				{
                    bool removed = this.idMap.Remove(identifier);
                    this.acm.JoinPlugin(identifier);
				}
			}
		}
		#endregion
	}
}
