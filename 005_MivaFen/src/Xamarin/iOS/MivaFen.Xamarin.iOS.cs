/*
 * Two unrelated jobs live here. ComponentAttribute draws a self-contained form XObject showing a
 * line of text inside a rounded, gradient-filled border, and measures such a box. The
 * LogicalStructure types are thin wrappers that keep a low-level COS object (array, dictionary,
 * name or number) in step with a friendlier public view. Writes go through the wrapper to the COS
 * object. Names written to COS are normalized by trimming, adding the prefix from
 * SelectionResolver.NavigateProcess(131) when missing, and passing through
 * ImageSettings.DeleteAddin. Reads strip the first character of each key.
 */
namespace MivaFen.Xamarin.iOS {
    using MivaFen.Graphics;
    using System;
    using System.Text;
    
    /// <summary>
    /// Static helper that builds and measures text boxes from fixed font size, padding and margin
    /// values shared by both methods.
    /// </summary>
    internal class ComponentAttribute
    {
		public ComponentAttribute()
		{
		}
		static double fontSize = 24;
		static double padding = 10;
		static double margin = 1;
		/// <summary>
		/// Order matters: measure the text, size the form, set transparency, draw the border, fill
		/// the clipped gradient, flip coordinates, then write the text and close the graphics.
		/// </summary>
		internal static PdfFormXObject ResolveServer(string text, PdfRgbColor color, double opacity)
		{
			TemplateLayout layout = new PathSettings();
            double width = layout.CheckToolbar(text, ComponentAttribute.fontSize);
            // For a text width w the form is w + 22 wide and 46 high: fontSize 24 plus 2 *
            // (padding 10 + margin 1) on each axis.
            PdfFormXObject form = new PdfFormXObject(width + 2 * (ComponentAttribute.padding + ComponentAttribute.margin), ComponentAttribute.fontSize + 2 * (ComponentAttribute.padding + ComponentAttribute.margin));
			// Transparency is applied only below full opacity; at 1 or more no extended graphics
			// state is added.
			if (opacity < 1)
			{
				PdfExtendedGraphicState extGState = new PdfExtendedGraphicState();
				extGState.StrokeAlpha = opacity;
				extGState.FillAlpha = opacity;
				form.Graphics.SetExtendedGraphicState(extGState);
			}
            PdfPen borderPen = new PdfPen(color, 2);
			PdfPath roundedRectangle = new PdfPath();
            // The rectangle is inset by the margin plus half the 2-unit pen width, so the stroke
            // stays inside the form. For a form 46 high it starts at (2, 2), is 42 high, and has
            // corner radii of 20.
            roundedRectangle.AddRoundRectangle(ComponentAttribute.margin + borderPen.Width / 2, ComponentAttribute.margin + borderPen.Width / 2, form.Width - borderPen.Width - 2 * ComponentAttribute.margin, form.Height - borderPen.Width - 2 * ComponentAttribute.margin, ComponentAttribute.padding * 2, ComponentAttribute.padding * 2);
            form.Graphics.DrawPath(borderPen, roundedRectangle);
            // The save/restore pair limits the clip to the gradient. Without it, the clip and the
            // shading state would carry into the text drawing.
            form.Graphics.SaveGraphicsState();
            form.Graphics.SetClip(roundedRectangle);
			PdfAxialShading shading = new PdfAxialShading();
			shading.StartPoint = new PdfPoint(0, 0);
			// The axial gradient runs diagonally from the bottom-left corner to the top-right
			// corner of the whole form. The clip keeps it inside the rounded border.
			shading.EndPoint = new PdfPoint(form.Width, form.Height);
            shading.StartColor = color.NavigateForm(0.9);
            shading.EndColor = color.NavigateForm(0.7);
            form.Graphics.DrawShading(shading);
            form.Graphics.RestoreGraphicsState();
            // Translating by the form height and scaling y by -1 flips the vertical axis for
            // everything drawn after the restore.
            form.Graphics.TranslateTransform(0, form.Height);
            form.Graphics.ScaleTransform(1, -1);
			PdfContentStream stream = new PdfContentStream(form.Graphics);
			// The first three entries of the colour array are used as RGB components for the text
			// fill.
			double[] colors = color.ViewTreeNode;
            string content = layout.ConnectStub(text, ComponentAttribute.fontSize, SelectionResolver.NavigateProcess(14903));
			stream.SetRgbFillColor(colors[0],colors[1],colors[2]);
			// The matrix centres the text: horizontally by the measured width, vertically by a
			// height derived from layout.BatchBuildImage scaled by the constant and the font size.
			stream.ConcatenateMatrix(1, 0, 0, 1, (form.Width - width) / 2, (form.Height - layout.BatchBuildImage * 0.000488 * ComponentAttribute.fontSize) / 2);
			stream.WriteBytes(Encoding.Default.GetBytes(content));
			// Must be the last graphics call; nothing is drawn into the form after it.
			form.Graphics.CompressAndClose();
			return form;
		}
		/// <summary>
		/// Unlike ResolveServer, this adds only the padding and not the margin. Text of width w
		/// gives a size of w + 20 by 44, which is 2 units smaller on each axis than the form.
		/// </summary>
		internal static PdfSize EditAspect(string text)
		{
			PathSettings layout = new PathSettings();
			return new PdfSize(layout.CheckToolbar(text, ComponentAttribute.fontSize) + 2 * padding, ComponentAttribute.fontSize + 2 * padding);
		}
    }
}
namespace MivaFen.LogicalStructure
{
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using MivaFen.Xamarin.iOS;
	
	/// <summary>
	/// Public list of class names backed either by a single COS name (cosName) or by a COS array
	/// (cosArray). At most one of the two is in use at a time.
	/// </summary>
	public class PdfAttributeClassCollection : Collection<string>
	{
		PdfCosArray cosArray;
		PdfCosName cosName;
		public PdfAttributeClassCollection()
		{
			// A new collection always starts in array form, so later edits go straight to
			// cosArray.
			cosArray = new PdfCosArray();
		}
		internal PdfAttributeClassCollection(PdfCosArray cosArray)
		{
			this.cosArray = cosArray;
			// Calls base.InsertItem directly, so the overridden checks and COS writes are skipped.
			// Entries that are not names appear as null items without touching the array.
			for (int i = 0; i < cosArray.Length; i++)
			{
				PdfCosName name = cosArray[i] as PdfCosName;
				if (name != null)
				{
					base.InsertItem(i, name.Value);
				}
				else
				{
					base.InsertItem(i, null);
				}
			}
		}
		/// <summary>
		/// Single-name form: cosArray stays null until an insert, remove or clear switches to an
		/// array.
		/// </summary>
		internal PdfAttributeClassCollection(PdfCosName cosName)
		{
			this.cosName = cosName;
			base.InsertItem(0, cosName.Value);
		}
		/// <summary>
		/// Returns whichever COS object currently backs the list: the single name while no array
		/// exists, otherwise the array.
		/// </summary>
		internal PdfCosObject DisconnectForm
		{
			get
			{
				if (cosArray == null)
				{
					return cosName;
				}
				return cosArray;
			}
		}
		/// <summary>
		/// Null or empty names throw. The .NET list keeps the trimmed text without the prefix,
		/// while the COS array receives the prefixed, DeleteAddin-processed name at the same index.
		/// </summary>
		protected override void InsertItem(int index, string newItem)
		{
			if (string.IsNullOrEmpty(newItem))
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(14906));
			}
			// Promotes the single-name form to an array holding the old name before inserting. For
			// example, a list built from name A, then Insert(1, "B"), gives an array of [A, B].
			if (cosArray == null & cosName != null)
			{
				cosArray = new PdfCosArray();
				cosArray.Add(cosName);
				cosName = null;
			}
			newItem = newItem.Trim();
			base.InsertItem(index, newItem);
            if (!newItem.StartsWith(SelectionResolver.NavigateProcess(131)))
            {
                newItem = SelectionResolver.NavigateProcess(131) + newItem;
            }
            newItem = ImageSettings.DeleteAddin(newItem, true);
			cosArray.Insert(index, new PdfCosName(newItem));
		}
		protected override void SetItem(int index, string newItem)
		{
			if (string.IsNullOrEmpty(newItem))
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(14906));
			}
			newItem = newItem.Trim();
			base.SetItem(index, newItem);
            if (!newItem.StartsWith(SelectionResolver.NavigateProcess(131)))
            {
                newItem = SelectionResolver.NavigateProcess(131) + newItem;
            }
            newItem = ImageSettings.DeleteAddin(newItem, true);
			// In single-name form, replacing the item replaces the backing name instead of an
			// array slot.
			if (cosArray == null)
			{
				cosName = new PdfCosName(newItem);
			}
			else
			{
				cosArray[index] = new PdfCosName(newItem);
			}
		}
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			// In single-name form the list held one item, so after removal it is empty. The
			// backing switches to an empty array and the name is dropped.
			if (cosArray == null)
			{
				cosArray = new PdfCosArray();
				cosName = null;
			}
			else
			{
				cosArray.RemoveAt(index);
			}
		}
		protected override void ClearItems()
		{
			base.ClearItems();
			// Clearing a single-name list leaves an empty array as the backing object, the same as
			// RemoveItem.
			if (cosArray == null)
			{
				cosArray = new PdfCosArray();
				cosName = null;
			}
			else
			{
				cosArray.Clear();
			}
		}
    }
	/// <summary>
	/// Maps class names to attribute dictionaries or attribute collections. Keys are normalized the
	/// same way as in PdfAttributeClassCollection.
	/// </summary>
	public class PdfAttributeClassMap
	{
		PdfCosDictionary dictionary;
		public PdfAttributeClassMap()
		{
			dictionary = new PdfCosDictionaryContainer();
		}
		internal PdfAttributeClassMap(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return dictionary;
			}
		}
		/// <summary>
		/// Null or empty names and null attributes throw. An existing mapping with the same
		/// normalized key is overwritten.
		/// </summary>
		public void CreateMapping(string name, PdfStructureElementAttribute attribute)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(14997));
			}
			if (attribute == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(15006));
			}
			name = name.Trim();
            if (!name.StartsWith(SelectionResolver.NavigateProcess(131)))
            {
                name = SelectionResolver.NavigateProcess(131) + name;
            }
            name = ImageSettings.DeleteAddin(name, true);
			dictionary[name] = attribute.CosDictionary;
		}
		public void CreateMapping(string name, PdfStructureElementAttributeCollection attributes)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(14997));
			}
			if (attributes == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(15006));
			}
			name = name.Trim();
            if (!name.StartsWith(SelectionResolver.NavigateProcess(131)))
            {
                name = SelectionResolver.NavigateProcess(131) + name;
            }
            name = ImageSettings.DeleteAddin(name, true);
			// The collection overload stores the collection's NavigateProcess object instead of a
			// single attribute dictionary.
			dictionary[name] = attributes.NavigateProcess;
		}
		public void RemoveMapping(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(14997));
			}
			name = name.Trim();
            if (!name.StartsWith(SelectionResolver.NavigateProcess(131)))
            {
                name = SelectionResolver.NavigateProcess(131) + name;
            }
            name = ImageSettings.DeleteAddin(name, true);
			// The name goes through the same normalization as CreateMapping, so a name passed to
			// both resolves to the same key.
			dictionary.RegisterLine(name);
		}
		public string[] GetNames()
		{
			string[] names = dictionary.Keys;
			for (int i = 0; i < names.Length; i++)
			{
				// Removes only the first character of each key. DeleteAddin is not reversed, so
				// returned names keep its processing.
				names[i] = names[i].Substring(1);
			}
            return names;
		}
	}
	/// <summary>
	/// Maps identifiers to structure elements. idTree holds the COS side, and elements caches the
	/// objects set through this instance.
	/// </summary>
	public class PdfIdMap
	{
		Dictionary<string, PdfStructureElement> elements = null;
		ComponentList idTree = null;
		public PdfIdMap()
		{
			idTree = new ComponentList();
            elements = new Dictionary<string, PdfStructureElement>();
		}
		internal PdfIdMap(PdfCosDictionary dictionary)
		{
			// Only the COS tree is loaded; the element cache starts empty.
			idTree = new ComponentList(dictionary);
			elements = new Dictionary<string, PdfStructureElement>();
		}
		internal PdfCosObject DisconnectForm
		{
			get
			{
				return idTree.NavigateProcess;
			}
		}
		/// <summary>
		/// Gets or sets structure element with the specified identifier.
		/// </summary>
		public PdfStructureElement this[string identifier]
		{
			get
			{
				if (identifier == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(15025));
				}
				PdfStructureElement element = null;
				// Looks only in the local cache. In a map loaded from a dictionary, an identifier
				// present only in the COS tree returns null until it is set here.
				if (elements.ContainsKey(identifier))
				{
					element = elements[identifier];
				}
				return element;
			}
			set
			{
				if (identifier == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(15025));
				}
				// A non-null value updates both the cache and the tree. Null removes the
				// identifier from both, so setting null acts as delete.
				if (value != null)
				{
					elements[identifier] = value;
					idTree.DisconnectForm(identifier, value.CosDictionary);
				}
				else
				{
					bool removed = elements.Remove(identifier);
					idTree.ResolveServer(identifier);
				}
			}
		}
	}
	public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
	{
		PdfCosNumber number;
		public PdfMarkedContentSequenceIdentifier()
		{
			number = new PdfCosNumber();
		}
		/// <summary>
		/// Create new instance of PdfMarkedContentSequenceIdentifier class.
		/// </summary>
		/// <param name="id">Marked content sequence identifier.</param>
		public PdfMarkedContentSequenceIdentifier(int id)
		{
			number = new PdfCosNumber(id);
		}
		internal PdfMarkedContentSequenceIdentifier(PdfCosNumber number)
		{
			this.number = number;
		}
		/// <summary>
		/// Gets underlying PDF cos content object.
		/// </summary>
		public PdfCosObject CosContent
		{
			get
			{
				return number;
			}
		}
		/// <summary>
		/// Gets or sets marked content sequence identifier.
		/// </summary>
		public int Identifier
		{
			get
			{
				// The stored COS number is cast to int on every read; writes store the int
				// directly.
				return (int)number.Value;
			}
			set
			{
				number.Value = value;
			}
		}
	}
	public class PdfMarkedContentReference : IPdfStructureElementContent
	{
		PdfCosDictionary dictionary;
		PdfPage page;
		PdfFormXObject stream;
		public PdfMarkedContentReference()
		{
			dictionary = new PdfCosDictionaryContainer();
			dictionary[(PdfCosName)PdfNames.Type] = (PdfCosName)PdfNames.MCR;
		}
		/// <summary>
		/// Only the Pg entry is resolved here. Its page dictionary is looked up in the document's
		/// pages, and an index of -1 leaves page null. The stream field stays null until the Stream
		/// setter runs.
		/// </summary>
		internal PdfMarkedContentReference(PdfCosDictionary dictionary, PdfFixedDocument document)
		{
			this.dictionary = dictionary;
			PdfCosDictionary dict = dictionary[(PdfCosName)PdfNames.Pg] as PdfCosDictionary;
            if (dict != null)
            {
                int pageIndex = document.Pages.ResolveServer(dict);
                if (pageIndex != -1)
                {
                    page = document.Pages[pageIndex];
                }
            }
		}
		/// <summary>
		/// Gets underlying PDF cos content object.
		/// </summary>
		public PdfCosObject CosContent
		{
			get
			{
				return dictionary;
			}
		}
		/// <summary>
		/// Gets or sets referenced page.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
                // Keeps the cached page and the Pg entry in step. Assigning null writes null for
                // the entry.
                dictionary[(PdfCosName)PdfNames.Pg] = value != null ? (PdfCosObject)value.CosDictionary : null;
			}
		}
		/// <summary>
		/// Gets or sets PDF form XObject containing page content.
		/// </summary>
		public PdfFormXObject Stream
		{
			get
			{
				return stream;
			}
			set
			{
				stream = value;
                dictionary[(PdfCosName)PdfNames.Stm] = value != null ? (PdfCosObject)value.CosDictionary : null;
			}
		}
		/// <summary>
		/// Gets or sets marked content sequence identifier.
		/// </summary>
		public int Identifier
		{
			get
			{
				return dictionary.ListActivator(PdfNames.MCID, 0);
			}
			set
			{
				dictionary[(PdfCosName)PdfNames.MCID] = (PdfCosObject)new PdfCosNumber(value);
			}
		}
	}
	/// <summary>
	/// The three flags are read from the wrapped dictionary and default to false when their entries
	/// are absent.
	/// </summary>
	public class PdfMarkInformation
	{
		PdfCosDictionary dictionary;
		/// <summary>
		/// Create new instance of PdfMarkInformation class.
		/// </summary>
		public PdfMarkInformation()
		{
			dictionary = new PdfCosDictionary();
		}
		internal PdfMarkInformation(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		internal PdfCosDictionary NavigateProcess
		{
			get
			{
				return dictionary;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the document conforms to the tagged PDF convention.
		/// </summary>
		public bool IsTaggedPdf
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.Marked, false);
			}
			set
			{
				dictionary[(PdfCosName)PdfNames.Marked] = (PdfCosObject)new PdfCosBoolean(value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether a structure tree element contains user properties.
		/// </summary>
		public bool HasUserProperties
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.UserProperties, false);
			}
			set
			{
				dictionary[(PdfCosName)PdfNames.UserProperties] = (PdfCosObject)new PdfCosBoolean(value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether a document may contain tagging problems.
		/// </summary>
		public bool HasTagSuspects
		{
			get
			{
				return dictionary.GetKeyValueAsBool(PdfNames.Suspects, false);
			}
			set
			{
				dictionary[(PdfCosName)PdfNames.Suspects] = (PdfCosObject)new PdfCosBoolean(value);
			}
		}
	}
	/// <summary>
	/// Object reference with type OBJR. The loading constructor does not resolve Pg, so Page
	/// returns null until it is set.
	/// </summary>
	public class PdfObjectReference : IPdfStructureElementContent
	{
		PdfCosDictionary dictionary;
		PdfPage page;
		public PdfObjectReference()
		{
			dictionary = new PdfCosDictionaryContainer();
			dictionary[(PdfCosName)PdfNames.Type] = (PdfCosName)PdfNames.OBJR;
		}
		internal PdfObjectReference(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		/// <summary>
		/// Gets underlying PDF cos content object.
		/// </summary>
		public PdfCosObject CosContent
		{
			get
			{
				return dictionary;
			}
		}
		/// <summary>
		/// Gets or sets referenced page.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
			set
			{
				page = value;
                dictionary[(PdfCosName)PdfNames.Pg] = value != null ? (PdfCosObject)value.CosDictionary : null;
			}
		}
		/// <summary>
		/// Gets or sets referenced PdfCosDictionary object.
		/// </summary>
		public PdfCosDictionaryContainer Stream
		{
			get
			{
				// Returns null when the Obj entry is missing or is not a dictionary container.
				return dictionary[(PdfCosName)PdfNames.Obj] as PdfCosDictionaryContainer;
			}
			set
			{
				dictionary[(PdfCosName)PdfNames.Obj] = value;
			}
		}
	}
	/// <summary>
	/// Maps custom structure type names to other type names. Keys and values are stored as COS
	/// names carrying the prefix.
	/// </summary>
	public class PdfRoleMap
	{
		PdfCosDictionary dictionary;
		/// <summary>
		/// Create new instance of PdfRoleMap class.
		/// </summary>
		public PdfRoleMap()
		{
			dictionary = new PdfCosDictionaryContainer();
		}
		internal PdfRoleMap(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}
		internal PdfCosDictionary NavigateProcess
		{
			get
			{
				return dictionary;
			}
		}
		/// <summary>
		/// Gets or sets mapping between element and standard structure type.
		/// </summary>
		public string this[string structureType]
		{
			get
			{
				if (structureType == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(15078));
				}
                // The getter always adds the prefix, while the setter adds it only when missing.
                // The stored name loses its first character and goes through
                // ImageSettings.BuildPage before being returned.
                string name = dictionary.ReplaceContext(SelectionResolver.NavigateProcess(131) + structureType, null);
				if (name != null)
				{
					name = name.Substring(1);
                    name = ImageSettings.BuildPage(name);
				}
				return name;
			}
			set
			{
				if (structureType == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(15078));
				}
                if (!structureType.StartsWith(SelectionResolver.NavigateProcess(131)))
                {
                    structureType = SelectionResolver.NavigateProcess(131) + structureType;
                }
				// A value that already starts with the prefix is passed to DeleteAddin with
				// isPrefix true, and no second prefix is added. Otherwise the prefix is added
				// outside DeleteAddin, for example prefix + DeleteAddin("Heading", false).
				string prefix = SelectionResolver.NavigateProcess(131);
				bool isPrefix = false;
				if (value != null && value.StartsWith(SelectionResolver.NavigateProcess(131)))
				{
					prefix = "";
					isPrefix = true;
				}
				if (value != null)
				{
                    dictionary[structureType] = (PdfCosObject)new PdfCosName(prefix + ImageSettings.DeleteAddin(value, isPrefix));
				}
				else
				{
					// Null writes null for the key instead of storing a name.
					dictionary[structureType] = null;
				}
			}
		}
		/// <summary>
		/// Gets all keys.
		/// </summary>
		public string[] Keys
		{
			get
			{
				string[] keys = dictionary.Keys;
				for (int i = 0; i < keys.Length; i++)
				{
					// Each key loses its first character, which the setter ensures is the prefix
					// for keys written through this class.
					keys[i] = keys[i].Substring(1);
				}
                return keys;
			}
		}
	}
	/// <summary>
	/// Attribute dictionary whose O entry is set to Artifact on construction, so every instance is
	/// marked as an artifact attribute.
	/// </summary>
	public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
	{
		/// <summary>
		/// Create new instance of PdfStandardArtifactAttribute class.
		/// </summary>
		public PdfStandardArtifactAttribute()
		{
			CosDictionary[(PdfCosName)PdfNames.O] = (PdfCosName)PdfNames.Artifact;
		}
		/// <summary>
		/// Gets or sets type of artifact.
		/// </summary>
		public PdfStandardArtifactType Type
		{
			get
			{
				// The Type string is converted by ImageSettings.UpdateOptions, with Layout as the
				// fallback. The Subtype getter does the same with Unknown.
				return ImageSettings.UpdateOptions<PdfStandardArtifactType>((string)CosDictionary.GetKeyValueAsString(PdfNames.Type, ""), PdfStandardArtifactType.Layout);
			}
			set
			{
                // The enum member name is written with the prefix in front, as a COS name.
                CosDictionary[(PdfCosName)PdfNames.Type] = (PdfCosObject)new PdfCosName(SelectionResolver.NavigateProcess(131) + value.ToString());
			}
		}
		/// <summary>
		/// Optional. Gets or sets subtype of artifact
		/// </summary>
		public PdfStandardArtifactSubtype Subtype
		{
			get
			{
                return ImageSettings.UpdateOptions<PdfStandardArtifactSubtype>(((string)CosDictionary.GetKeyValueAsString(PdfNames.Subtype, "")), PdfStandardArtifactSubtype.Unknown);
			}
			set
			{
                CosDictionary[(PdfCosName)PdfNames.Subtype] = (PdfCosObject)new PdfCosName(SelectionResolver.NavigateProcess(131) + value.ToString());
			}
		}
		/// <summary>
		/// Gets or sets artifact rectangle.
		/// </summary>
		public PdfStandardRectangle BoundingBox
		{
			get
			{
				PdfStandardRectangle rect = null;
				PdfCosArray arr = CosDictionary[(PdfCosName)PdfNames.BBox] as PdfCosArray;
				// Only a BBox array of exactly four entries produces a rectangle; a missing entry
				// or any other length gives null.
				if (arr != null && arr.Length == 4)
				{
					double[] values = arr.PublishToolbox();
                    rect = new PdfStandardRectangle(arr.PublishToolbox());
				}
				return rect;
			}
			set
			{
                // Stores the rectangle's NavigateProcess object, or null when the value is null.
                CosDictionary[(PdfCosName)PdfNames.BBox] = value != null ? (PdfCosObject)value.NavigateProcess : null;
			}
		}
	}
}
