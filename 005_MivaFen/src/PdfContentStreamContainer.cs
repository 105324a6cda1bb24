/*
 * Manages the resource dictionary of a PDF content-stream owner. It registers XObjects, color
 * spaces, fonts, graphics states, patterns, shadings and property lists under generated names, and
 * looks resources up again by name. Registration methods first locate the resources through
 * UncheckGroup, which climbs the Parent chain. If no Resources dictionary exists anywhere in that
 * chain, they create one on the wrapped container. They then reuse the name of an object already
 * registered by reference, or pick the first unused indexed name. Lookups go through
 * CheckFunction, which applies the same inheritance walk, and a few virtual members do nothing
 * here so subclasses can override them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
	/// <summary>
	/// Represents pdf contents for containing pdf pages.
	/// </summary>
	public class PdfContentStreamContainer
	{
		/// <summary>
		/// Computed once in the constructor and inserted into every graphics-state name that
		/// JoinQueue builds, between the fixed prefix and the counter.
		/// </summary>
		private string resourcePrefix;
		/// <summary>
		/// Per-instance counter appended to graphics-state names; it only grows, so successive
		/// JoinQueue calls on one instance get different numbers.
		/// </summary>
		private int graphicsStateCounter;
		/// <summary>
		/// The wrapped COS dictionary whose Resources, StructParent(s) and mapping-array entries
		/// all members read or write; it can be swapped through ContentStreamContainer.
		/// </summary>
		protected PdfCosDictionaryContainer contentStreamContainer;
		/// <summary>
		/// Stored and returned only through DisconnectSolution; nothing else in this class reads
		/// it.
		/// </summary>
		private PdfContentStreamContainer parentContainer;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentStreamContainer(PdfCosDictionaryContainer contentStreamContainer)
		{
			this.contentStreamContainer = contentStreamContainer;
			// The prefix stays fixed for the life of the instance, so all graphics-state names
			// from one container share it.
			resourcePrefix = ImageSettings.BatchBuildTreeNode(5);
			graphicsStateCounter = 0;
		}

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

		internal PdfContentStreamContainer DisconnectSolution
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

		/// <summary>
		/// Returns the StructParent entry if present, otherwise StructParents, and -1 when neither
		/// yields a value, because -1 is passed as the default and then tested as the not-found
		/// marker.
		/// </summary>
		internal int Deploy
		{
			get
			{
				// look for logical structure reference.
				int structParent = -1;
				structParent = contentStreamContainer.ListActivator(MivaFen.Core.PdfNames.StructParent, -1);
				if (structParent == -1)
				{
					// array for multiple references.
					structParent = contentStreamContainer.ListActivator(MivaFen.Core.PdfNames.StructParents, -1);
				}
				return structParent;
			}
		}

		/// <summary>
		/// Does nothing here; being virtual, a subclass can override it.
		/// </summary>
		internal virtual void BatchBuildImage()
		{
		}

		/// <summary>
		/// Does nothing here; being virtual, a subclass can override it.
		/// </summary>
		internal virtual void ConnectStub()
		{
		}

		/// <summary>
		/// Returns the name under which xObject is listed in the XObject subdictionary, adding it
		/// if absent; the font, color space, pattern, shading and property methods below follow the
		/// same steps.
		/// </summary>
		internal string IncreaseProcess(PdfCosDictionary xObject)
		{
			PdfCosDictionary resources = UncheckGroup();
			// Null means neither the container nor any ancestor reached through Parent has
			// Resources, and only then is a new dictionary attached to the container itself; when
			// an ancestor's Resources was found, new entries go into that inherited dictionary.
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary xObjects = resources[MivaFen.Core.PdfNames.XObject] as PdfCosDictionary;
			if (xObjects == null)
			{
				xObjects = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.XObject] = xObjects;
			}
			// check if objects exist in page resources.
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in xObjects.UpdateVector)
			{
				// Casting both sides to object forces reference equality, so only the very same
				// instance is reused, and an equal but distinct dictionary gets a new name.
				if ((object)entry.Value == (object)xObject)
				{
					name = entry.Key.Value;
					break;
				}
			}
			// An empty name means the search found no matching entry.
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12255), index);
				// Probe indexes upward until a free key appears: if the names for 0 and 1 are
				// taken, the loop stops at 2; the index restarts at 0 on every call.
				while (xObjects[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12255), index);
				}
				xObjects[name] = xObject;
			}
			return name;
		}

		internal string FreeToolbar(PdfColorSpace colorSpace)
		{
			// Device RGB, CMYK and gray spaces return the name from ConnectDeployment and are
			// never added to the resources; every other type is registered through its EnableForm
			// object.
			if (colorSpace.Type == PdfColorSpaceType.Rgb || colorSpace.Type == PdfColorSpaceType.Cmyk ||
				colorSpace.Type == PdfColorSpaceType.Gray)
				return colorSpace.ConnectDeployment;
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary colorSpaces = resources[MivaFen.Core.PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorSpaces == null)
			{
				colorSpaces = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.ColorSpace] = colorSpaces;
			}
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in colorSpaces.UpdateVector)
			{
				// Identity is checked against EnableForm, the same object stored below, so a
				// second call with this color space finds the earlier entry.
				if ((object)entry.Value == (object)colorSpace.EnableForm)
				{
					name = entry.Key.Value;
					break;
				}
			}
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12268), index);
				while (colorSpaces[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12268), index);
				}
				colorSpaces[name] = colorSpace.EnableForm;
			}
			return name;
		}

		internal string FindLine(PdfFont font)
		{
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary fonts = resources[MivaFen.Core.PdfNames.Font] as PdfCosDictionary;
			if (fonts == null)
			{
				fonts = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.Font] = fonts;
			}
			// check if objects exist in page resources.
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in fonts.UpdateVector)
			{
				// Fonts are matched and stored by their CosFont object rather than the PdfFont
				// wrapper, so two wrappers over one CosFont share a name.
				if ((object)entry.Value == (object)font.CosFont)
				{
					name = entry.Key.Value;
					break;
				}
			}
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12281), index);
				while (fonts[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12281), index);
				}
				fonts[name] = font.CosFont;
			}
			return name;
		}

		internal string JoinQueue(PdfExtendedGraphicState graphicState)
		{
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary graphicStates = resources[MivaFen.Core.PdfNames.ExtGState] as PdfCosDictionary;
			if (graphicStates == null)
			{
				graphicStates = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.ExtGState] = graphicStates;
			}
			// Unlike the other registration methods, there is no search for an existing entry and
			// no probing for a free key; each call builds the fixed prefix plus resourcePrefix
			// plus the counter, so registering one state twice yields two names.
			string name = SelectionResolver.NavigateProcess(12292) + resourcePrefix + graphicsStateCounter.ToString();
			graphicStates[name] = graphicState.NavigateProcess;
			// Incremented after the store, so the first call uses 0, the second 1, and so on.
			graphicsStateCounter++;
			return name;
		}

		internal string SplitCommand(PdfPattern pattern)
		{
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary patterns = resources[MivaFen.Core.PdfNames.Pattern] as PdfCosDictionary;
			if (patterns == null)
			{
				patterns = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.Pattern] = patterns;
			}
			// check if objects exist in page resources.
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in patterns.UpdateVector)
			{
				// Patterns are matched and stored by their DisconnectForm object.
				if ((object)entry.Value == (object)pattern.DisconnectForm)
				{
					name = entry.Key.Value;
					break;
				}
			}
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12299), index);
				while (patterns[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12299), index);
				}
				patterns[name] = pattern.DisconnectForm;
			}
			return name;
		}

		internal string SortCondition(PdfShading shading)
		{
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary shadings = resources[MivaFen.Core.PdfNames.Shading] as PdfCosDictionary;
			if (shadings == null)
			{
				shadings = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.Shading] = shadings;
			}
			// check if objects exist in page resources.
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in shadings.UpdateVector)
			{
				// Shadings are matched and stored by their BuildPage object.
				if ((object)entry.Value == (object)shading.BuildPage)
				{
					name = entry.Key.Value;
					break;
				}
			}
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12314), index);
				while (shadings[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12314), index);
				}
				shadings[name] = shading.BuildPage;
			}
			return name;
		}

		/// <summary>
		/// Writes to the same Properties subdictionary as ExtractDirectory; new names use a
		/// different format string, but the identity search scans every entry, so an object
		/// registered by either method is found by both.
		/// </summary>
		internal string OpenNetwork(PdfCosDictionary property)
		{
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary properties = resources[MivaFen.Core.PdfNames.Properties] as PdfCosDictionary;
			if (properties == null)
			{
				properties = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.Properties] = properties;
			}
			// check if objects exist in page resources
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in properties.UpdateVector)
			{
				if ((object)entry.Value == (object)property)
				{
					name = entry.Key.Value;
					break;
				}
			}
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12327), index);
				while (properties[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12327), index);
				}
				properties[name] = property;
			}
			return name;
		}

		internal string ExtractDirectory(MivaFen.Graphics.OptionalContent.PdfOptionalContentBase optionalContent)
		{
			PdfCosDictionary resources = UncheckGroup();
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				contentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
			}
			PdfCosDictionary properties = resources[MivaFen.Core.PdfNames.Properties] as PdfCosDictionary;
			if (properties == null)
			{
				properties = new PdfCosDictionary();
				resources[MivaFen.Core.PdfNames.Properties] = properties;
			}
			// check if objects exist in page resources
			string name = "";
			foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in properties.UpdateVector)
			{
				// Optional content is matched and stored by its DisconnectForm object.
				if ((object)entry.Value == (object)optionalContent.DisconnectForm)
				{
					name = entry.Key.Value;
					break;
				}
			}
			if (name.Length == 0)
			{
				int index = 0;
				name = string.Format(SelectionResolver.NavigateProcess(12344), index);
				while (properties[name] != null)
				{
					index++;
					name = string.Format(SelectionResolver.NavigateProcess(12344), index);
				}
				properties[name] = optionalContent.DisconnectForm;
			}
			return name;
		}

		/// <summary>
		/// Returns null here; being virtual, a subclass can resolve the name.
		/// </summary>
		internal virtual MivaFen.Graphics.OptionalContent.PdfOptionalContentBase CheckToolbar(string name)
		{
			return null;
		}

		/// <summary>
		/// Get resources dictionary for contents. 
		/// </summary>
		internal PdfCosDictionary UncheckGroup()
		{
			// look for resource dictionary in page dictionary.
			PdfCosDictionary resources = contentStreamContainer[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
			// Walks up Parent links until some level has Resources or the chain ends, so the
			// result is null only when no dictionary in the chain has one.
			PdfCosDictionary current = contentStreamContainer;
			while (resources == null)
			{
				current = current[MivaFen.Core.PdfNames.Parent] as PdfCosDictionary;
				if (current == null)
					break;
				resources = current[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
			}
			return resources;
		}

		/// <summary>
		/// Retrieves resource object from contents resource dictionary or from parent resource dictionary.
		/// </summary>
		/// <param name="dictionary">Dictionary whose resources are searched.</param>
		/// <param name="resourceType">Resource category name.</param>
		/// <param name="resourceName">Resource name.</param>
		/// <returns>The resource object or null.</returns>
		internal static PdfCosObject CheckFunction(PdfCosDictionary dictionary, PdfCosName resourceType, PdfCosName resourceName)
		{
			// The search climbs Parent links only while a level lacks the requested category.
			// Example: a page without Resources, whose parent has a Font subdictionary holding the
			// name, returns that entry. If the parent's Font lacks the name, null comes back
			// without checking the grandparent.
			PdfCosObject resource = null;
			PdfCosDictionary typeResources = null;
			PdfCosDictionary resources = dictionary[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
			PdfCosDictionary current = dictionary;
			while (resource == null)
			{
				if (resources != null)
				{
					typeResources = resources[resourceType] as PdfCosDictionary;
					if (typeResources != null)
						resource = typeResources[resourceName];
				}
				if (resource == null)
				{
					// A category subdictionary existed at this level but did not contain the name,
					// so the search stops rather than consulting ancestors.
					if (typeResources != null)
						break;
					PdfCosDictionary parent = current[MivaFen.Core.PdfNames.Parent] as PdfCosDictionary;
					// Ends at the root and also stops when a dictionary lists itself as Parent.
					if (parent == null || (object)parent == (object)current)
						break;
					current = parent;
					resources = current[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;
				}
			}
			return resource;
		}

		/// <summary>
		/// Get graphics state resource dictionary with specified identificator.
		/// </summary>
		/// <param name="gsID">Graphics state identificator.</param>
		/// <returns>The graphics state dictionary or null.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetGraphicsStateResource(PdfCosName gsID)
		{
			// The as-cast yields null both when nothing is found and when the found entry is not a
			// dictionary.
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.ExtGState, gsID) as PdfCosDictionary;
		}

		/// <summary>
		/// Get XObject resource with specified identificator.
		/// </summary>
		/// <param name="xObjectID">XObject identificator.</param>
		/// <returns>The XObject or null.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject GetXObjectResource(PdfCosName xObjectID)
		{
			// Returned uncast, since an XObject entry need not be cast to a dictionary here.
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.XObject, xObjectID);
		}

		/// <summary>
		/// Get font resource dictionary with specified identificator.
		/// </summary>
		/// <param name="fontID">Font identificator.</param>
		/// <returns>The font dictionary or null.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetFontResource(PdfCosName fontID)
		{
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.Font, fontID) as PdfCosDictionary;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosObject GetColorSpaceResource(PdfCosName colorSpaceID)
		{
			// Returned uncast because a PDF color space resource may be a name or an array rather
			// than a dictionary.
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.ColorSpace, colorSpaceID);
		}

		/// <summary>
		/// Get pattern resource dictionary with specified identificator.
		/// </summary>
		/// <param name="patternID">Pattern identificator.</param>
		/// <returns>The pattern dictionary or null.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetPatternResource(PdfCosName patternID)
		{
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.Pattern, patternID) as PdfCosDictionary;
		}

		/// <summary>
		/// Get shading resource dictionary with specified identificator.
		/// </summary>
		/// <param name="shadingID">Shading identificator.</param>
		/// <returns>The shading dictionary or null.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetShadingResource(PdfCosName shadingID)
		{
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.Shading, shadingID) as PdfCosDictionary;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfCosDictionary GetPropertyResource(PdfCosName propertyID)
		{
			return CheckFunction(contentStreamContainer, MivaFen.Core.PdfNames.Properties, propertyID) as PdfCosDictionary;
		}

		/// <summary>
		/// Create mapping of marked content sequence in content stream to a structure element that owns this marked content sequence.
		/// </summary>
		/// <param name="markedContentIdentifier">Integer marked content identifier that identifies marked content in this content stream.</param>
		/// <param name="structureElement">Structure element that owns the specified marked content.</param>
		public void MapMarkedContentIdentifierToStructureElement(int markedContentIdentifier, PdfStructureElement structureElement)
		{
			// Both checks run before anything is written, so invalid input leaves the container
			// unchanged.
			if (markedContentIdentifier < 0)
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(12357));
			if (structureElement == null)
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(12444));
			// The array under this custom key holds flat pairs of identifier then structure
			// element; duplicates are not checked, so mapping one identifier twice appends a
			// second pair.
			PdfCosArray mappings = contentStreamContainer[PdfCustomNames.nodeInitialized] as PdfCosArray;
			if (mappings == null)
			{
				mappings = new PdfCosArray();
				contentStreamContainer[PdfCustomNames.nodeInitialized] = mappings;
			}
			// The number goes in before the dictionary so each pair keeps that order.
			mappings.Add(new PdfCosNumber(markedContentIdentifier));
			mappings.Add(structureElement.CosDictionary);
		}

		/// <summary>
		/// Returns null here; being virtual, a subclass can compute a result from the four values.
		/// </summary>
		internal virtual double[] ExtractDockingPane(double first, double second, double third, double fourth)
		{
			return null;
		}
	}
}
