/*
 * Maintains the Resources dictionary of the COS dictionary held in contentStreamContainer. The
 * registration methods take a graphics object, find or create Resources and the matching category
 * subdictionary, store the object there and return the key that content can use to refer to it.
 * Lookup runs the other way: each public Get method passes a category and a key to DeleteDialog,
 * which climbs Parent links until it finds the entry. UncheckPane resolves the effective Resources
 * dictionary for every registration method, and resourcePrefix with extGStateCounter is the
 * per-instance state used to name ExtGState entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;

namespace MivaFen
{
	/// <summary>
	/// Provides a base class for a content stream containers.
	/// </summary>
	public class PdfContentStreamContainer
	{
		/// <summary>
		/// Represents the content stream container of this container.
		/// </summary>
		protected PdfCosDictionaryContainer contentStreamContainer;

		/// <summary>
		/// Random-looking text mixed into every ExtGState key this instance creates, set once in
		/// the constructor.
		/// </summary>
		private string resourcePrefix;
		/// <summary>
		/// Count of ExtGState entries added through JoinStore; it starts at 0 and grows by one per
		/// call, so each key is distinct within this instance.
		/// </summary>
		private int extGStateCounter;

		/// <summary>
		/// Initializes a new instance of the PdfContentStreamContainer class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
		{
			this.contentStreamContainer = contentStreamContainer;
			// The prefix is fixed for the lifetime of the instance, so all keys made by JoinStore
			// share it and differ only by the counter.
			resourcePrefix = PathSite.SelectAssistant(5);
			extGStateCounter = 0;
		}

		/// <summary>
		/// Gets or sets the content stream container.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionaryContainer ContentStreamContainer
		{
			get
			{
				return contentStreamContainer;
			}

			set
			{
				contentStreamContainer = value;
			}
		}

		/// <summary>
		/// Backing field for ChangeServer; this class only stores it and never reads it itself.
		/// </summary>
		private PdfContentStreamContainer parentContainer;

		internal PdfContentStreamContainer ChangeServer
		{
			get
			{
				return parentContainer;
			}

			set
			{
				parentContainer = value;
			}
		}

		internal int BuildRegistry
		{
			get
			{
				// -1 is the value passed in and also the not-found marker: if the first lookup
				// gives back -1, the StructParents key is tried next, and -1 is returned if
				// neither is set.
				int structParents = -1;
				structParents = contentStreamContainer.AddQueue(PdfNames.StructParent, structParents);
				if (structParents == -1)
				{
					structParents = contentStreamContainer.AddQueue(PdfNames.StructParents, structParents);
				}
				return structParents;
			}
		}

		internal virtual void ListActivator()
		{
		}

		internal virtual void CopyEmulator()
		{
		}

		/// <summary>
		/// Registers an XObject and returns its key, reusing the existing key when the XObject
		/// dictionary already holds an entry that compares equal to xObject with ==.
		/// </summary>
		internal string FindNetwork(PdfCosDictionary xObject)
		{
			PdfCosDictionary resources = UncheckPane();
			// If UncheckPane found Resources on an ancestor through Parent, that ancestor's
			// dictionary is used and extended; a new one is attached to this container only when
			// none exists anywhere up the chain.
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.XObject] = pdfCosDictionary;
			}
			string text = "";
			// The scan stops at the first match, so if the same object appears under two keys, the
			// key met first in enumeration order is returned.
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				if (item.Value == xObject)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				// Tries index 0, 1, 2, … with a fixed format until the formatted key is unused;
				// for example, if the keys for 0 and 1 are taken, num ends at 2 and the object is
				// stored under the key for 2.
				int num = 0;
				text = string.Format(MemoryInfo.BatchBuildMethod(12421), num);
				while (pdfCosDictionary[text] != null)
				{
					num++;
					text = string.Format(MemoryInfo.BatchBuildMethod(12421), num);
				}
				pdfCosDictionary[text] = xObject;
			}
			return text;
		}

		internal string TestDisk(PdfColorSpace colorSpace)
		{
			// Device gray, RGB and CMYK are returned directly by their own name and never added to
			// Resources; every other color space type goes through the resource dictionary.
			if (colorSpace.Type == PdfColorSpaceType.Rgb || colorSpace.Type == PdfColorSpaceType.Cmyk || colorSpace.Type == PdfColorSpaceType.Gray)
			{
				return colorSpace.CopyDevice;
			}
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.ColorSpace] = pdfCosDictionary;
			}
			string text = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				// The stored and compared value is the color space's COS object, not the
				// PdfColorSpace wrapper, so two wrappers around one COS object share one key.
				if (item.Value == colorSpace.ChangeEditor)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				int num = 0;
				text = string.Format(MemoryInfo.BatchBuildMethod(12434), num);
				while (pdfCosDictionary[text] != null)
				{
					num++;
					text = string.Format(MemoryInfo.BatchBuildMethod(12434), num);
				}
				pdfCosDictionary[text] = colorSpace.ChangeEditor;
			}
			return text;
		}

		/// <summary>
		/// Same find-or-add scheme as FindNetwork, keyed on the font's COS dictionary in the Font
		/// category.
		/// </summary>
		internal string AttachAssembly(PdfFont font)
		{
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.Font] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.Font] = pdfCosDictionary;
			}
			string text = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				if (item.Value == font.CosFont)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				int num = 0;
				text = string.Format(MemoryInfo.BatchBuildMethod(12447), num);
				while (pdfCosDictionary[text] != null)
				{
					num++;
					text = string.Format(MemoryInfo.BatchBuildMethod(12447), num);
				}
				pdfCosDictionary[text] = font.CosFont;
			}
			return text;
		}

		/// <summary>
		/// Unlike the other registration methods, this one never looks for an existing entry: each
		/// call adds a new key even for a state already registered, and it does not check whether
		/// the key is already in use.
		/// </summary>
		internal string JoinStore(PdfExtendedGraphicState graphicState)
		{
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.ExtGState] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.ExtGState] = pdfCosDictionary;
			}
			// The key is a fixed text, then resourcePrefix, then the counter, so with a counter of
			// 3 it ends in the prefix followed by "3".
			string text = MemoryInfo.BatchBuildMethod(12458) + resourcePrefix + extGStateCounter.ToString();
			pdfCosDictionary[text] = graphicState.BatchBuildMethod;
			// The counter grows only after the entry is stored, so the first key made by an
			// instance uses 0.
			extGStateCounter++;
			return text;
		}

		/// <summary>
		/// Pattern counterpart of FindNetwork; the stored value is the pattern's underlying COS
		/// object.
		/// </summary>
		internal string BatchBuildDomain(PdfPattern pattern)
		{
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.Pattern] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.Pattern] = pdfCosDictionary;
			}
			string text = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				if (item.Value == pattern.GenerateIcon)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				int num = 0;
				text = string.Format(MemoryInfo.BatchBuildMethod(12465), num);
				while (pdfCosDictionary[text] != null)
				{
					num++;
					text = string.Format(MemoryInfo.BatchBuildMethod(12465), num);
				}
				pdfCosDictionary[text] = pattern.GenerateIcon;
			}
			return text;
		}

		/// <summary>
		/// Shading counterpart of FindNetwork; reuse and naming follow the same find-then-probe
		/// steps.
		/// </summary>
		internal string BuildAssembly(PdfShading shading)
		{
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.Shading] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.Shading] = pdfCosDictionary;
			}
			string text = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				if (item.Value == shading.SelectActivator)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				int num = 0;
				text = string.Format(MemoryInfo.BatchBuildMethod(12480), num);
				while (pdfCosDictionary[text] != null)
				{
					num++;
					text = string.Format(MemoryInfo.BatchBuildMethod(12480), num);
				}
				pdfCosDictionary[text] = shading.SelectActivator;
			}
			return text;
		}

		/// <summary>
		/// Shares the Properties category with SavePackage, so the reuse scan also matches entries
		/// added there, but new keys use a different format.
		/// </summary>
		internal string OrderTeltanex(PdfCosDictionary propertyList)
		{
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.Properties] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.Properties] = pdfCosDictionary;
			}
			string text = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				if (item.Value == propertyList)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				int num = 0;
				text = string.Format(MemoryInfo.BatchBuildMethod(12493), num);
				while (pdfCosDictionary[text] != null)
				{
					num++;
					text = string.Format(MemoryInfo.BatchBuildMethod(12493), num);
				}
				pdfCosDictionary[text] = propertyList;
			}
			return text;
		}

		/// <summary>
		/// Stores the optional-content object's COS object in Properties; the for loop probes keys
		/// in the same way as the while loops above.
		/// </summary>
		internal string SavePackage(PdfOptionalContentBase optionalContent)
		{
			PdfCosDictionary resources = UncheckPane();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary pdfCosDictionary = resources[PdfNames.Properties] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				pdfCosDictionary = new PdfCosDictionary();
				resources[PdfNames.Properties] = pdfCosDictionary;
			}
			string text = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in pdfCosDictionary.CloseFunction)
			{
				if (item.Value == optionalContent.GenerateIcon)
				{
					text = item.Key.Value;
					break;
				}
			}
			if (text.Length == 0)
			{
				int num = 0;
				for (text = string.Format(MemoryInfo.BatchBuildMethod(12510), num); pdfCosDictionary[text] != null; text = string.Format(MemoryInfo.BatchBuildMethod(12510), num))
				{
					num++;
				}
				pdfCosDictionary[text] = optionalContent.GenerateIcon;
			}
			return text;
		}

		/// <summary>
		/// The base container resolves no optional content and returns null; the method is virtual,
		/// so a derived container can map a Properties key back to an object.
		/// </summary>
		internal virtual PdfOptionalContentBase RebuildOptions(string resourceName)
		{
			return null;
		}

		/// <summary>
		/// Returns this container's own Resources or, when absent, the first one found by following
		/// Parent upward; it returns null when the chain ends without one.
		/// </summary>
		internal PdfCosDictionary UncheckPane()
		{
			PdfCosDictionary pdfCosDictionary = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			PdfCosDictionary pdfCosDictionary2 = contentStreamContainer;
			while (pdfCosDictionary == null)
			{
				pdfCosDictionary2 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
				if (pdfCosDictionary2 == null)
				{
					break;
				}
				pdfCosDictionary = (pdfCosDictionary2[PdfNames.Resources] as PdfCosDictionary);
			}
			return pdfCosDictionary;
		}

		/// <summary>
		/// Static so that it works on any COS dictionary; it returns the entry named resourceName
		/// in category resourceType, or null.
		/// </summary>
		internal static PdfCosObject DeleteDialog(PdfCosDictionary container, PdfCosName resourceType, PdfCosName resourceName)
		{
			PdfCosObject pdfCosObject = null;
			PdfCosDictionary pdfCosDictionary = null;
			PdfCosDictionary pdfCosDictionary2 = container[PdfNames.Resources] as PdfCosDictionary;
			PdfCosDictionary pdfCosDictionary3 = container;
			// Example: a page with no Resources whose Parent has Resources/Font holding F1. In the
			// first pass pdfCosDictionary2 is null, so the walk climbs; in the second pass F1 is
			// found and returned.
			while (pdfCosObject == null)
			{
				if (pdfCosDictionary2 != null)
				{
					pdfCosDictionary = (pdfCosDictionary2[resourceType] as PdfCosDictionary);
					if (pdfCosDictionary != null)
					{
						pdfCosObject = pdfCosDictionary[resourceName];
					}
				}
				if (pdfCosObject != null)
				{
					// Jumps to the loop test, which now fails because an object was found, so the
					// loop exits with the result.
					continue;
				}
				// A level that has the category dictionary but lacks the name ends the search with
				// null; ancestors are searched only when a level has no such category.
				if (pdfCosDictionary != null)
				{
					break;
				}
				PdfCosDictionary pdfCosDictionary4 = pdfCosDictionary3[PdfNames.Parent] as PdfCosDictionary;
				// Stops at the top of the chain and also when Parent points back to the same
				// dictionary, which would otherwise repeat the same level forever.
				if (pdfCosDictionary4 == null || pdfCosDictionary4 == pdfCosDictionary3)
				{
					break;
				}
				pdfCosDictionary3 = pdfCosDictionary4;
				pdfCosDictionary2 = (pdfCosDictionary3[PdfNames.Resources] as PdfCosDictionary);
			}
			return pdfCosObject;
		}

		/// <summary>
		/// Gets graphics state parameter dictionary from page or form resources by specified name.
		/// </summary>
		/// <param name="gsID">The name of graphics state parameter dictionary to locate.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
		{
			// The as cast yields null when the found entry is not a dictionary, as well as when
			// nothing is found.
			return DeleteDialog(contentStreamContainer, PdfNames.ExtGState, gsID) as PdfCosDictionary;
		}

		/// <summary>
		/// Gets XObject from page or form resources by specified name.
		/// </summary>
		/// <param name="xObjectID">The name of XObject to locate.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject GetXObjectResource(PdfCosName xObjectID)
		{
			return DeleteDialog(contentStreamContainer, PdfNames.XObject, xObjectID);
		}

		/// <summary>
		/// Gets font dictionary from the page or form resources by specified name.
		/// </summary>
		/// <param name="fontID">The name of the font to locate.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetFontResource(PdfCosName fontID)
		{
			return DeleteDialog(contentStreamContainer, PdfNames.Font, fontID) as PdfCosDictionary;
		}

		/// <summary>
		/// Gets color space from page or form resources by specified name.
		/// </summary>
		/// <param name="colorSpaceID">The name of color space to locate.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
		{
			return DeleteDialog(contentStreamContainer, PdfNames.ColorSpace, colorSpaceID);
		}

		/// <summary>
		/// Gets pattern dictionary from the page or form resources by specified name.
		/// </summary>
		/// <param name="patternID">The name of pattern to locate.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetPatternResource(PdfCosName patternID)
		{
			return DeleteDialog(contentStreamContainer, PdfNames.Pattern, patternID) as PdfCosDictionary;
		}

		/// <summary>
		/// Gets shading dictionary from the page or form resources by specified name.
		/// </summary>
		/// <param name="shadingID">The name of the shading dictionary.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
		{
			return DeleteDialog(contentStreamContainer, PdfNames.Shading, shadingID) as PdfCosDictionary;
		}

		/// <summary>
		/// Gets property list dictionary from page or form resources by specified name.
		/// </summary>
		/// <param name="propertyID">The name of the property list dictionary to locate.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetPropertyResource(PdfCosName propertyID)
		{
			return DeleteDialog(contentStreamContainer, PdfNames.Properties, propertyID) as PdfCosDictionary;
		}

		/// <summary>
		/// Maps a marked content section identifier to a structure element.
		/// </summary>
		/// <param name="markedContentIdentifier">A marked content identifier.</param>
		/// <param name="structureElement">An element that is part of the logical structure hierarchy and corresponds to a marked content section identified in MCID.</param>
		public void MapMarkedContentIdentifierToStructureElement(int markedContentIdentifier, PdfStructureElement structureElement)
		{
			// Negative identifiers are rejected before anything is written, so a failed call
			// leaves the container unchanged.
			if (markedContentIdentifier < 0)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(12523));
			}
			if (structureElement == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(12610));
			}
			// Each call appends one identifier/element pair to an array under a custom key, giving
			// a flat list that alternates number, dictionary.
			PdfCosArray pdfCosArray = contentStreamContainer[PdfCustomNames.handlerHeader] as PdfCosArray;
			if (pdfCosArray == null)
			{
				pdfCosArray = new PdfCosArray();
				contentStreamContainer[PdfCustomNames.handlerHeader] = pdfCosArray;
			}
			// Nothing checks for an earlier entry, so mapping the same identifier twice adds a
			// second pair rather than replacing the first.
			pdfCosArray.Add(new PdfCosNumber(markedContentIdentifier));
			pdfCosArray.Add(structureElement.CosDictionary);
		}

		/// <summary>
		/// The base container returns null; derived containers can override this virtual method to
		/// return an array built from the four values.
		/// </summary>
		internal virtual double[] ConnectClient(double first, double second, double third, double fourth)
		{
			return null;
		}
	}
}
