/*
 * Manages the resources of a PDF dictionary that owns a content stream. The Add*Resource methods
 * register XObjects, color spaces, fonts, graphics states, patterns and shadings under generated
 * names in the nearest Resources dictionary. If that subcategory already holds the same object
 * (compared with ==), they reuse its existing name. The Get*Resource methods turn names back into
 * objects by searching each level of the Parent chain. The class also reads the struct-parent key
 * and appends marked-content-to-structure-element pairs to a reserved array.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;
using System.Runtime.CompilerServices;

namespace MivaFen
{
	/// <summary>
	/// Provides base class for content stream containers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfContentStreamContainer
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfContentStreamContainer"/> from provided content stream container.
		/// </summary>
		/// <param name="contentStreamContainer">Content stream container.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
		{
			// The dictionary is stored as given and not checked for null, so every later member
			// assumes a valid container was passed.
			this.contentStreamContainer = contentStreamContainer;
		}

		/// <summary>
		/// Protected so derived containers can reach the underlying dictionary directly. Every
		/// resource lookup and insertion in this class starts from it.
		/// </summary>
		protected PdfCosDictionaryContainer contentStreamContainer;
        private PdfContentStreamContainer _parentContainer;

        /// <summary>
        /// Gets content stream container.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionaryContainer ContentStreamContainer
		{
			get { return contentStreamContainer; }
			set { contentStreamContainer = value; }
		}

		internal PdfContentStreamContainer ParentContainer
		{
			get { return _parentContainer; }
			set { _parentContainer = value; }
		}

		internal int StructParent
		{
			get
			{
				// Returns StructParent if present, otherwise StructParents, otherwise -1. A
				// StructParent entry whose value is -1 is treated like a missing one and also
				// falls through to StructParents.
				int structParent = -1;

				structParent = contentStreamContainer.GetKeyValueAsInteger(PdfNames.StructParent, -1);

				if (structParent == -1)
				{
					structParent = contentStreamContainer.GetKeyValueAsInteger(PdfNames.StructParents, -1);
				}

				return structParent;
			}
		}

        /// <summary>
        /// Does nothing in the base class. It is virtual so derived containers can supply their own
        /// behavior.
        /// </summary>
        internal virtual void ResetPdfCoordinateSystem()
        {
        }

        internal virtual void RestoreVisualCoordinateSystem()
        {
        }

        internal string AddXObjectResource(PdfCosDictionary xObject)
		{
			// The Resources dictionary may come from an ancestor reached through Parent. In that
			// case the new XObject entry is written into the ancestor's dictionary rather than
			// into this container.
			PdfCosDictionary resources = this.FindResources();

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				// Resources is created only when neither this dictionary nor any ancestor has one,
				// and it is attached to this container itself.
				contentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary xObjectResources = resources[PdfNames.XObject] as PdfCosDictionary;

			if (xObjectResources == null)
			{
				xObjectResources = new PdfCosDictionary();

				resources[PdfNames.XObject] = xObjectResources;
			}

			string resourceID = "";

            // Reuse pass: if the same object is already registered, its existing key is returned
            // and nothing is added, so repeated calls with one object yield one name.
            foreach (var kvp in xObjectResources.Objects)
            {
                if (kvp.Value == xObject)
                {
					resourceID = kvp.Key.Value;

					break;
				}
			}

			// An empty id means no match was found. Names are probed from index 0 upward until a
			// free key turns up. For example, if /XO0 and /XO1 are taken, the loop stops at /XO2.
			// Gaps are filled first, so if only /XO1 exists, /XO0 is chosen.
			if (resourceID.Length == 0)
			{
                int i = 0;

                resourceID = string.Format("/XO{0}", i);

                while (xObjectResources[resourceID] != null)
				{
					i++;

                    resourceID = string.Format("/XO{0}", i);
                }

                xObjectResources[resourceID] = xObject;
			}

			return resourceID;
		}

		internal string AddColorSpaceResource(PdfColorSpace colorSpace)
		{
			// Device color spaces are referred to by their own name and need no entry in the
			// ColorSpace resources, so nothing is written for them.
			if (colorSpace.Type == PdfColorSpaceType.Rgb || colorSpace.Type == PdfColorSpaceType.Cmyk || colorSpace.Type == PdfColorSpaceType.Gray)
			{
				return colorSpace.Name;
			}

			PdfCosDictionary resources = this.FindResources();

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				contentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary colorSpaceResources = resources[PdfNames.ColorSpace] as PdfCosDictionary;

			if (colorSpaceResources == null)
			{
				colorSpaceResources = new PdfCosDictionary();

				resources[PdfNames.ColorSpace] = colorSpaceResources;
			}

			string resourceID = "";

            foreach (var kvp in colorSpaceResources.Objects)
            {
                // The match is made against the color space's underlying COS object, which is also
                // the value stored on insert, so a second call with the same color space finds it.
                if (kvp.Value == colorSpace.InternalCosObject)
                {
					resourceID = kvp.Key.Value;

					break;
				}
			}

			if (resourceID.Length == 0)
			{
                int i = 0;

                resourceID = string.Format("/CS{0}", i);

                while (colorSpaceResources[resourceID] != null)
				{
					i++;

                    resourceID = string.Format("/CS{0}", i);
                }

                colorSpaceResources[resourceID] = colorSpace.InternalCosObject;
			}

			return resourceID;
		}

		internal string AddFontResource(PdfFont font)
		{
			PdfCosDictionary resources = this.FindResources();

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				contentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary fontResources = resources[PdfNames.Font] as PdfCosDictionary;

			if (fontResources == null)
			{
				fontResources = new PdfCosDictionary();

				resources[PdfNames.Font] = fontResources;
			}

			string resourceID = "";

			// Same reuse-then-allocate pattern as the other Add methods, written as a query. The
			// first entry whose value equals the font dictionary supplies the name.
			foreach (var kvp in from configuration in fontResources.Objects where font.FontDictionary == configuration.Value select configuration)
            {
				resourceID = kvp.Key.Value;

				break;
			}

            if (resourceID.Length == 0)
			{
                int i = 0;

                // Fonts get /F-prefixed names, chosen by the same first-free-index probe.
                resourceID = string.Format("/F{0}", i);

                while (fontResources[resourceID] != null)
				{
					i++;

                    resourceID = string.Format("/F{0}", i);
                }

                fontResources[resourceID] = font.FontDictionary;
			}

			return resourceID;
		}

		internal string AddGraphicsStateResource(PdfExtendedGraphicState graphicState)
		{
			PdfCosDictionary resources = this.FindResources();

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				contentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary gsResources = resources[PdfNames.ExtGState] as PdfCosDictionary;

			if (gsResources == null)
			{
				gsResources = new PdfCosDictionary();

				resources[PdfNames.ExtGState] = gsResources;
			}

			string resourceID = "";

            foreach (var kvp in gsResources.Objects)
            {
                // Graphics states are matched and stored by their COS dictionary, so two wrapper
                // objects sharing one dictionary share one name.
                if (kvp.Value == graphicState.CosDictionaryContainer)
                {
					resourceID = kvp.Key.Value;

					break;
				}
			}

			if (resourceID.Length == 0)
			{
                int i = 0;

                resourceID = string.Format("/GS{0}", i);

                while (gsResources[resourceID] != null)
				{
					i++;

                    resourceID = string.Format("/GS{0}", i);
                }

                gsResources[resourceID] = graphicState.CosDictionaryContainer;
			}

			return resourceID;
		}

		internal string AddPatternResource(PdfPattern pattern)
		{
			PdfCosDictionary resources = this.FindResources();

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				contentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary patternResources = resources[PdfNames.Pattern] as PdfCosDictionary;

			if (patternResources == null)
			{
				patternResources = new PdfCosDictionary();

				resources[PdfNames.Pattern] = patternResources;
			}

			string resourceID = "";

            foreach (var kvp in patternResources.Objects)
            {
                if (kvp.Value == pattern.PatternDictionary)
                {
                    resourceID = kvp.Key.Value;

                    break;
                }
			}

			if (resourceID.Length == 0)
			{
                int i = 0;

                // Patterns use the /PAT prefix. The index probe is independent per subcategory, so
                // /PAT0 and /SH0 can coexist.
                resourceID = string.Format("/PAT{0}", i);

                while (patternResources[resourceID] != null)
				{
					i++;

                    resourceID = string.Format("/PAT{0}", i);
                }

                patternResources[resourceID] = pattern.PatternDictionary;
			}

			return resourceID;
		}

		internal string AddShadingResource(PdfShading shading)
		{
			PdfCosDictionary resources = this.FindResources();

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				contentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary shadingResources = resources[PdfNames.Shading] as PdfCosDictionary;

			if (shadingResources == null)
			{
				shadingResources = new PdfCosDictionary();

				resources[PdfNames.Shading] = shadingResources;
			}

			string resourceID = "";

            foreach (var kvp in shadingResources.Objects)
            {
                // Shadings are keyed by their COS dictionary, both for the reuse check and for the
                // stored value.
                if (kvp.Value == shading.CosDictionary)
                {
					resourceID = kvp.Key.Value;

					break;
				}
			}

			if (resourceID.Length == 0)
			{
                int i = 0;

                resourceID = string.Format("/SH{0}", i);

                while (shadingResources[resourceID] != null)
				{
					i++;

                    resourceID = string.Format("/SH{0}", i);
                }

                shadingResources[resourceID] = shading.CosDictionary;
			}

			return resourceID;
		}

		/// <summary>
		/// Walks the Parent chain until a Resources dictionary is found; returns null when no
		/// ancestor has one. It also stops at a dictionary that names itself as Parent.
		/// </summary>
		internal PdfCosDictionary FindResources()
		{
			PdfCosDictionary resourceDictionary = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			PdfCosDictionary parentDictionary = contentStreamContainer;

			// The loop climbs only while no Resources dictionary has been found. It stops at a
			// dictionary whose Parent is itself, or when Parent is missing or not a dictionary.
			while (resourceDictionary == null && parentDictionary[PdfNames.Parent] != parentDictionary)
			{
				parentDictionary = parentDictionary[PdfNames.Parent] as PdfCosDictionary;

				if (parentDictionary == null)
				{
					break;
				}

				resourceDictionary = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
			}

			return resourceDictionary;
		}

		/// <summary>
		/// Unlike FindResources, this keeps climbing past a Resources dictionary that lacks the
		/// type or key, so a name missing locally can still resolve from an ancestor. Returns null
		/// if no level holds it.
		/// </summary>
		private PdfCosObject FindResource(PdfCosName resourceType, PdfCosName resourceKey)
		{
			PdfCosObject resourceValue = null;

			PdfCosDictionary resourceDictionary = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			PdfCosDictionary parentDictionary = contentStreamContainer;

			// The search moves to the next level whenever the current Resources dictionary is
			// absent, lacks the type subdictionary, or lacks the key.
			while (resourceValue == null)
			{
				if (resourceDictionary != null)
				{
					if (resourceDictionary[resourceType] is PdfCosDictionary resources)
					{
						resourceValue = resources[resourceKey];
					}
				}

				if (resourceValue == null)
				{
					// A self-referencing Parent is treated like a missing one and ends the search
					// with null.
					parentDictionary = parentDictionary[PdfNames.Parent] == parentDictionary ? null : parentDictionary[PdfNames.Parent] as PdfCosDictionary;
					if (parentDictionary == null)
					{
						break;
					}

					resourceDictionary = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
				}
			}

			return resourceValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
		{
			// Resolves an ExtGState name. A value that exists but is not a dictionary comes back
			// as null.
			return this.FindResource(PdfNames.ExtGState, gsID) as PdfCosDictionary;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject GetXObjectResource(PdfCosName xObjectID)
		{
			// XObjects are returned as raw COS objects, so the caller must handle whatever type is
			// stored under the name.
			return this.FindResource(PdfNames.XObject, xObjectID);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetFontResource(PdfCosName fontID)
		{
			return this.FindResource(PdfNames.Font, fontID) as PdfCosDictionary;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
		{
			// Returned untyped because a color space entry need not be a dictionary.
			return this.FindResource(PdfNames.ColorSpace, colorSpaceID);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetPatternResource(PdfCosName patternID)
		{
			return this.FindResource(PdfNames.Pattern, patternID) as PdfCosDictionary;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
		{
			return this.FindResource(PdfNames.Shading, shadingID) as PdfCosDictionary;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetPropertyResource(PdfCosName propertyID)
		{
			// Looks up marked-content property lists under the Properties category, using the same
			// upward search.
			return this.FindResource(PdfNames.Properties, propertyID) as PdfCosDictionary;
		}

		public void MapMarkedContentIdentifierToStructureElement(int markedContentIdentifier, PdfStructureElement structureElement)
		{
			// Negative identifiers are rejected before anything is written, so a failed call
			// leaves the container unchanged.
			if (markedContentIdentifier < 0)
				throw new ArgumentOutOfRangeException("markedContentIdentifier cannot be negative.");

			if (structureElement == null)
				throw new ArgumentNullException("structureElement");

			// The reserved array holds flat pairs, [id0, element0, id1, element1, ...], and is
			// created on first use.
			PdfCosArray structParents = contentStreamContainer[ReservedNames.StructureElements] as PdfCosArray;

			if (structParents == null)
			{
				structParents = new PdfCosArray();

				contentStreamContainer[ReservedNames.StructureElements] = structParents;
			}

			// Each call appends a new pair without checking for an existing one. Mapping the same
			// identifier twice therefore stores two pairs. The number must be added before the
			// element to keep the pairs aligned.
			structParents.Add(new PdfCosNumber(markedContentIdentifier));

			structParents.Add(structureElement.CosDictionary);
		}
    }
}
