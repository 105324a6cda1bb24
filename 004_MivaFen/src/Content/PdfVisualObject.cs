/*
 * Base for every object read from a content stream, holding its owning container, type, CTM,
 * graphics state, marked-content identifier and optional content group. StructureElement is
 * resolved lazily: it walks up to the top container and, if that is a page, uses the owner's
 * struct-parent key and the marked-content identifier to look up the document's structure tree.
 * Derived types override VisualBounds, and this base returns an empty rectangle.
 */
namespace MivaFen.Content
{
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.LogicalStructure;
	using MivaFen.Graphics.OptionalContent;

	public abstract class PdfVisualObject
	{
		protected PdfContentStreamContainer owner;

		protected PdfVisualObjectType type;

		protected PdfMatrix ctm;

		private PdfVisualObjectGraphicsState m_GraphicsState;

		private int m_MarkedContentIdentifier;

		private PdfStructureElement m_StructureElement;

		private PdfOptionalContentBase m_OptionalContentGroup;

		internal PdfVisualObject(PdfContentStreamContainer owner)
		{
			this.owner = owner;
			// -1 means no marked-content identifier; StructureElement then skips indexing into a
			// parent-tree array.
			this.m_MarkedContentIdentifier = -1;
		}

		public PdfVisualObjectType Type
		{
			get { return type; }
		}

		public PdfMatrix CTM
		{
			get { return ctm; }
			internal set { ctm = value; }
		}

		public virtual PdfVisualRectangle VisualBounds
		{
			get
			{
				// Default for object kinds that have no computed extent.
				return new PdfVisualRectangle();
			}
		}

		public PdfVisualObjectGraphicsState GraphicsState
		{
			get { return m_GraphicsState; }
			internal set { m_GraphicsState = value; }
		}

		public int MarkedContentIdentifier
		{
			get { return m_MarkedContentIdentifier; }
			internal set { m_MarkedContentIdentifier = value; }
		}

		public PdfStructureElement StructureElement
		{
			get
			{
				// A found element is cached; a null result is looked up again on each access.
				if (m_StructureElement == null)
				{
					PdfContentStreamContainer pdfContentStreamContainer = owner;

					// Climb to the outermost container; only when it is a PdfPage can the
					// document's structure tree be reached.
					while (pdfContentStreamContainer.ParentContainer != null)
					{
						pdfContentStreamContainer = pdfContentStreamContainer.ParentContainer;
					}

					PdfPage page = pdfContentStreamContainer as PdfPage;

					PdfStructureTree structTree = page != null ? page.Document.StructureTree : null;

					if (structTree != null)
					{
						// -1 means the owner has no struct-parent entry, and then no lookup is
						// made.
						int parentTreeKey = owner.m_StructParent;
						PdfNumberTree parentTree = structTree.ParentTree;

						if (parentTree != null && parentTreeKey != -1)
						{
							PdfCosObject parentEntry = parentTree.GetValue(parentTreeKey);
							PdfCosDictionary parentEntryDict = parentEntry as PdfCosDictionary;
							PdfCosArray parentEntryArray = parentEntry as PdfCosArray;

							// An array entry is indexed by the marked-content identifier, so
							// identifier 2 picks the third element; an out-of-range index leaves
							// the dictionary null and no element is found.
							if (parentEntryArray != null && m_MarkedContentIdentifier >= 0 && m_MarkedContentIdentifier < parentEntryArray.Length)
							{
								parentEntryDict = parentEntryArray[m_MarkedContentIdentifier] as PdfCosDictionary;
							}

							if (parentEntryDict != null)
							{
								PdfStructureElement structureElement;
								// Maps the parent-tree dictionary to its structure element; a
								// missing key leaves the result null.
								page.Document.m_DicToStrElementDic.TryGetValue(parentEntryDict, out structureElement);
								m_StructureElement = structureElement;
							}
						}
					}
				}

				return m_StructureElement;
			}
		}

		public PdfOptionalContentBase OptionalContentGroup
		{
			get { return m_OptionalContentGroup; }
			internal set { m_OptionalContentGroup = value; }
		}
	}
}
