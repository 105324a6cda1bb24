/*
 * Two internal helpers. LineDictionary is an AddinLoader that holds a font matrix, a bounding box,
 * a one-slot encoding table array and a map from index to decoded embedded streams, which
 * DisconnectWindow fills from an encoding dictionary. RegistryContext tracks a clip surface and
 * box (rootPath, nameSet) and a mask (handlerPosition). DeleteCommand and PrintXmlFile change
 * these, and UpdateMask then rebuilds the combined surface in fontAvailable and its bounds in
 * messageAvailable.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Fdc;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Rasterizer;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class LineDictionary : AddinLoader
	{
		Dictionary<int, PdfStream> embeddedFonts;
		Graphics.PdfMatrix fontMatrix;
		double[] fontBBox;

		internal LineDictionary()
			:base()
		{
			captionHeader = TemplateHelper.handlerPosition;
			fontMatrix = new Graphics.PdfMatrix();
			// Defaults to the unit box (0,0)-(1,1) until AllocateCondition replaces it.
			fontBBox = new double[]{0, 0, 1, 1};
			embeddedFonts = new Dictionary<int, PdfStream>();
			// The array has one slot, which stays null here.
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal override int BuildVector(int cid)
		{
			// Only 0xF000 is remapped, to 0; any other value is returned as is, so 0x41 stays
			// 0x41.
			if (cid == 0xF000)
				cid = 0;

			return cid;
		}

		protected override GlyphDefinition ExtractContext(int id, double fontSize, ExtensibleGraphicPath rootPath)
		{
			return null;
		}

		internal override int TestServer(string name)
		{
			// Every name gives -1.
			return -1;
		}

		internal void DisconnectWindow(PdfCosDictionary encoding)
		{
			// Null entries are skipped. Each lookup key is ExitOptions(1) joined to the entry.
			// Values that are not PdfCosStream leave their index unset, and a repeat call
			// overwrites indexes already filled.
			for (int index = 0; index < syncObjectEnabled.Length; index++)
			{
				if (syncObjectEnabled[index] == null)
					continue;

				var ff = encoding[WindowQueue.ExitOptions(1) + syncObjectEnabled[index]] as PdfCosStream;
				if (ff != null)
					embeddedFonts[index] = ff.DecodedStream;
			}
		}

		internal PdfStream CloneComponent(int cid)
		{
			PdfStream embFontStream = null;
			// Gives null when nothing was stored under this index.
			if (embeddedFonts.ContainsKey(cid))
			{
				embFontStream = embeddedFonts[cid];
			}
			return embFontStream;
		}

		internal Graphics.PdfMatrix SearchBookmark	{ get { return fontMatrix; } set { fontMatrix = value; } }
		internal double[] AllocateCondition					{ get { return fontBBox; } set { fontBBox = value; } }

		OtfEncodingRecordTable[] encodingTables;
		internal override OtfEncodingRecordTable[] UnregisterPage { get {return encodingTables; } }

	}

	internal class RegistryContext 
	{
		internal BoundingBox 			messageAvailable;
		internal IMaskRenderingSurface 	fontAvailable;
		internal IMaskRenderingSurface 	rootPath;
		internal BoundingBox 			nameSet;
		internal IMaskRenderingSurface 	handlerPosition;
		internal bool 			variableCount;

		internal RegistryContext() 
		{
		}

		internal RegistryContext(RegistryContext other) 
		{
			this.messageAvailable 	= other.messageAvailable;
			fontAvailable 			= other.fontAvailable;
			rootPath 				= other.rootPath;
			nameSet 				= other.nameSet;
			handlerPosition 			= other.handlerPosition;
			variableCount 			= other.variableCount;
		}

		internal void DeleteCommand(IMaskRenderingSurface surface, BoundingBox clip, bool merge) 
		{
			bool cb = true;
			// Only a merge following a previous merge unions the surface; any other call
			// intersects the clip box instead.
			if (variableCount && merge) 
			{
				NavigateComponent(surface);
			} 
			else 
			{
				nameSet = BoundingBox.Intersect(nameSet, clip);

				// The surface is kept only when the intersected box has positive width and height.
				if (nameSet.X2 > nameSet.X1 && nameSet.Y2 > nameSet.Y1)
				{
					this.rootPath = surface;
				}
				else
				{
					this.rootPath = null;
				}

				// With no clip surface but an existing result, that result is cropped to the new
				// box and UpdateMask is skipped, so the mask is not reapplied.
				if (this.rootPath == null && this.fontAvailable != null) 
				{
					this.fontAvailable = this.fontAvailable.Extract(nameSet);
					this.messageAvailable = nameSet;
					cb = false;
				}
			}

			// Remembered so that the next call with merge true takes the union path.
			variableCount = merge;

			if (cb)
			{
				UpdateMask();
			}
		}

		internal void PrintXmlFile(IMaskRenderingSurface mask) 
		{
			// A refresh happens only if a mask was set before or is set now, so clearing an absent
			// mask does nothing.
			bool cb = handlerPosition != null || mask != null;
			handlerPosition = mask;

			if (cb)
			{
				UpdateMask();
			}
		}

		internal void NavigateComponent(IMaskRenderingSurface surface) 
		{
			if (rootPath != null)
			{
				rootPath = rootPath.Union(rootPath, surface);
				// The box is replaced by the bounds of the union result.
				nameSet = (rootPath as Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds;
			}
		}

		private void UpdateMask() 
		{
			if (rootPath != null && handlerPosition != null) 
			{
				BoundingBox bb = BoundingBox.Intersect(nameSet, (handlerPosition as Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds);
				
				// With positive overlap, the mask is merged only within the overlap; otherwise the
				// clip surface is used alone.
				if (bb.Width > 0 && bb.Height > 0)
				{
					fontAvailable = rootPath.Merge(handlerPosition, bb);
				}
				else
				{
					fontAvailable = rootPath;
				}

				messageAvailable = nameSet;
			}
			else if (rootPath != null)
			{
				fontAvailable = rootPath;
				messageAvailable = nameSet;
			}
			else if (handlerPosition != null)
			{
				messageAvailable = nameSet;
				// With only a mask, the result is the mask expanded to the clip box.
				fontAvailable = handlerPosition.Expand(messageAvailable);
			}
			else 
			{
				messageAvailable = nameSet;
				fontAvailable = null;
			}
		}
	}
}
