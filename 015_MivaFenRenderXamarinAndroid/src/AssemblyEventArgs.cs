/*
 * Keeps the drawing state for one PdfRenderingSurface and turns path, image, copy and pattern
 * requests into calls on a fixed set of helper objects created in the constructor. A stack of
 * ContextSettings holds the current clip bounds, optional mask surface and blend mode. Every
 * drawing method reads the top entry with Peek, and ReplaceContext and ProcessGroup push and pop
 * entries without ever emptying the stack. Path and image methods share one sequence: call
 * PrintTeltanex on three helpers, load the path into optionsAvailable, bound idAvailable by the
 * clip, pick a LineSettings from the surface, set the blend object and mask, then hand everything
 * to lineAvailable. The current matrix nameHandle is rebuilt by FindSelection from lineID, so
 * AddOutline only takes effect once FindSelection runs again; pattern tiling starts from
 * lastSession instead.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Content;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.Android
{
	#region Internal classes
	
	/// <summary>
	/// Event arguments.
	/// </summary>
	internal class AssemblyEventArgs
	{
		/// <summary>
		/// Target surface for all drawing; FindPartition on it supplies the LineSettings used by
		/// the path, image and copy methods.
		/// </summary>
		private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface uriHandle;
		/// <summary>
		/// Passed to uriHandle.FindPartition on every draw and handed on to the nested instances
		/// built for pattern tiles.
		/// </summary>
		private int logCount;
		/// <summary>
		/// Passed to CloneTeltanex for the main surface and for each newly allocated mask surface
		/// in FormatComponent.
		/// </summary>
		private int activeCaption;
		/// <summary>
		/// Held only for RegisterAddin; no drawing method reads it.
		/// </summary>
		private object keywordsInitialized;
		/// <summary>
		/// Current matrix: FindSelection sets it to lineID combined with a given matrix, and it is
		/// then used for paths, stroke widths, image mapping and ReduceTemplate.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix nameHandle;
		/// <summary>
		/// Base matrix, replaced by AddOutline and exposed through ClearDevice.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix lineID;
		/// <summary>
		/// Base matrix for pattern placement; QuoteReference and ShowIcon combine a copy of it with
		/// each pattern's matrix.
		/// </summary>
		private MivaFen.Graphics.PdfMatrix lastSession;
		/// <summary>
		/// Context stack; the constructor pushes one base entry and ProcessGroup never pops below
		/// it, so Peek always has an entry.
		/// </summary>
		private System.Collections.Generic.Stack<ContextSettings> generatorID;
		/// <summary>
		/// Sixteen blend objects, indexed by the integer value of the top context's blend mode and
		/// assigned to the chosen LineSettings before drawing.
		/// </summary>
		private OptionsInfo[] managerToken;
		/// <summary>
		/// Shared settings object whose fields (colour result, mask, clip flag) are overwritten for
		/// each draw before lineAvailable receives it.
		/// </summary>
		private PackageSet idLength;
		/// <summary>
		/// Reused for the current mask: DisableQueue loads it with the top context's mask surface
		/// and clip rectangle before it is attached to idLength.
		/// </summary>
		private IconEditor nextLock;
		private ProcessType previousVariable;
		private DriveStream activeGenerator;
		private AssemblyScope currentData;
		private AssistantEditor lastContainer;
		private NodeQueue optionsAvailable;
		private PaneInvoker idAvailable;
		private CommandCollection lineAvailable;
		/// <summary>
		/// Source of reusable mask surfaces for FormatComponent; ProcessGroup returns surfaces to
		/// it.
		/// </summary>
		private FunctionTable parentData;

		/// <summary>
		/// Initializes a new AssemblyEventArgs object.
		/// </summary>
		internal AssemblyEventArgs(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int mode, int format, int[] options)
		{
			// The helpers are built in dependency order: activeGenerator wraps previousVariable,
			// idAvailable wraps activeGenerator, and optionsAvailable wraps currentData. The
			// instances that PrintTeltanex acts on in each drawing method are therefore the same
			// ones the wrappers hold.
			uriHandle = surface;
			this.logCount = mode;
			this.activeCaption = format;
			nameHandle = new MivaFen.Graphics.PdfMatrix();
			lineID = new MivaFen.Graphics.PdfMatrix();
			lastSession = new MivaFen.Graphics.PdfMatrix();
			idLength = new PackageSet();
			previousVariable = new ProcessType();
			activeGenerator = new DriveStream(previousVariable);
			currentData = new AssemblyScope();
			lastContainer = new AssistantEditor();
			optionsAvailable = new NodeQueue(1.0d, currentData);
			idAvailable = new PaneInvoker(activeGenerator);
			lineAvailable = new CommandCollection(options);
			nextLock = new IconEditor();
			parentData = new FunctionTable();
			generatorID = new System.Collections.Generic.Stack<ContextSettings>();
			surface.CloneTeltanex(format);
			StreamQueue renderTarget = new StreamQueue();
			// The base render target gets both of its bounds from surface.Bounds, so the initial
			// clip covers the whole surface.
			renderTarget.nameHandle = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
			renderTarget.logCount = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
			ContextSettings context = new ContextSettings();
			context.activeCaption = renderTarget;
			generatorID.Push(context);
			// Indices 0, 13, 14 and 15 each get their own RegistryDictionary instance; a blend
			// mode whose integer value is outside 0 to 15 would throw IndexOutOfRangeException
			// when used as an index.
			managerToken = new OptionsInfo[16];
			managerToken[0] = new RegistryDictionary();
			managerToken[1] = new EmulatorProvider();
			managerToken[2] = new LineDictionary();
			managerToken[3] = new ContextLayout();
			managerToken[4] = new StubConverter();
			managerToken[5] = new AssistantTable();
			managerToken[6] = new OptionsStack();
			managerToken[7] = new MenuSerializer();
			managerToken[8] = new DiskAttribute();
			managerToken[9] = new FileType();
			managerToken[10] = new DiskDesigner();
			managerToken[11] = new ComponentLoader();
			managerToken[12] = new DialogCollection();
			managerToken[13] = new RegistryDictionary();
			managerToken[14] = new RegistryDictionary();
			managerToken[15] = new RegistryDictionary();
		}
		
		/// <summary>
		/// Opaque value stored for callers; nothing in this class reads it.
		/// </summary>
		internal object RegisterAddin
		{
			get
			{
				return this.keywordsInitialized;
			}
			set
			{
				this.keywordsInitialized = value;
			}
		}
		
		/// <summary>
		/// Read-only views of the base matrix and of the target surface.
		/// </summary>
		internal MivaFen.Graphics.PdfMatrix ClearDevice { get {return this.lineID;} }
		internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface AttachMethod { get {return this.uriHandle;} }
		
		/// <summary>
		/// Returns the mask surface of the top context's render target, which the drawing methods
		/// treat as possibly null.
		/// </summary>
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface DisposeDevice()
		{
			ContextSettings crc = this.generatorID.Peek();
			return crc.activeCaption.activeCaption;
		}

		/// <summary>
		/// Rebuilds nameHandle as lineID combined with byteArray, through UpdateFrom and then
		/// Multiply, so repeated calls do not accumulate.
		/// </summary>
		internal void FindSelection(MivaFen.Graphics.PdfMatrix byteArray)
		{
			nameHandle.UpdateFrom(lineID);
			nameHandle.Multiply(byteArray);
		}

		/// <summary>
		/// Replaces the base matrix; nameHandle keeps its old value until the next FindSelection.
		/// </summary>
		internal void AddOutline(MivaFen.Graphics.PdfMatrix byteArray)
		{
			lineID = new MivaFen.Graphics.PdfMatrix(byteArray);
		}

		/// <summary>
		/// Replaces the matrix that patterns are placed against; nameHandle is not touched.
		/// </summary>
		internal void FreeComponent(MivaFen.Graphics.PdfMatrix byteArray)
		{
			lastSession = new MivaFen.Graphics.PdfMatrix(byteArray);
		}

		/// <summary>
		/// Returns the top context's clip rectangle through the four ref parameters.
		/// </summary>
		internal void SortRegistry(ref int startX, ref int startY, ref int width, ref int height)
		{
			ContextSettings crc = this.generatorID.Peek();
			startX = crc.activeCaption.logCount.X1;
			startY = crc.activeCaption.logCount.Y1;
			width = crc.activeCaption.logCount.Width;
			height = crc.activeCaption.logCount.Height;
		}

		/// <summary>
		/// Passes the four bytes straight to the surface's Clear, without applying clip, mask or
		/// blend mode.
		/// </summary>
		internal void AllocateIcon(byte num1, byte num2, byte num3, byte num4)
		{
			uriHandle.Clear(num1, num2, num3, num4);
		}

		/// <summary>
		/// Pushes a copy of the top context labelled with str, so ProcessGroup can later pop back
		/// to it by that label.
		/// </summary>
		internal void ReplaceContext(string str)
		{
			ContextSettings src = new ContextSettings(this.generatorID.Peek());
			src.logCount = str;
			this.generatorID.Push(src);
		}

		/// <summary>
		/// Sets the blend mode on the top context; TestConfig, FindPartition, JoinPackage and
		/// ShowServer cast it to int to index managerToken.
		/// </summary>
		internal void ExitSymbol(MivaFen.Graphics.PdfBlendMode blendMode)
		{
			ContextSettings crc = this.generatorID.Peek();
			crc.keywordsInitialized = blendMode;
		}

		internal MivaFen.Graphics.PdfBlendMode ResolvePackage()
		{
			ContextSettings crc = this.generatorID.Peek();
			return crc.keywordsInitialized;
		}

		/// <summary>
		/// Pops contexts but always leaves the base one. A null str pops exactly one entry.
		/// Otherwise entries are popped until one labelled str has been removed or only the base
		/// remains, so an unknown label unwinds the stack to the base.
		/// </summary>
		internal void ProcessGroup(string str)
		{
			if (this.generatorID.Count > 1)
			{
				ContextSettings ctx;
				if (str != null)
				{
					ctx = this.generatorID.Pop();
					while (ctx.logCount != str && this.generatorID.Count > 1)
					{
						ctx = this.generatorID.Pop();
					}
				}
				else
				{
					ctx = this.generatorID.Pop();
				}

				// A popped context's surface is cleared and returned to parentData only when just
				// the base is left, or when the new top does not use the same surface; otherwise
				// the outer context is still using it.
				if (ctx.activeCaption.keywordsInitialized != null)
				{
					if (this.generatorID.Count == 1 || ctx.activeCaption.keywordsInitialized != this.generatorID.Peek().activeCaption.keywordsInitialized)
					{
						(ctx.activeCaption.keywordsInitialized as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Clear(0);
						this.parentData.UpdateForm(ctx.activeCaption.keywordsInitialized);
					}
				}
			}
		}

		/// <summary>
		/// Strokes path with pen. nameHandle.Expansion is passed to CopyImage but raised to at
		/// least 1.0, so an Expansion of 0.25 still passes 1.0; isFill goes to ReduceTemplate.
		/// </summary>
		internal void TestConfig(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext pen, bool isFill, byte[] color)
		{
			this.previousVariable.PrintTeltanex();
			this.currentData.PrintTeltanex();
			this.lastContainer.PrintTeltanex();
			this.idAvailable.AttachMethod();
			
			double size = nameHandle.Expansion;
			if (size < 1.0)
				size = 1.0;
			this.optionsAvailable.CopyImage(size);
			this.optionsAvailable.AddOutline(path, false, this.lastContainer);
			
			ContextSettings drw = generatorID.Peek();
			
			this.idAvailable.DisposeDevice(drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.X2, drw.activeCaption.logCount.Y2);
			this.idAvailable.ReduceTemplate(this.optionsAvailable, pen, nameHandle, 1.0d, false, isFill);
			
			// Packs the RGBA bytes as ARGB with color[3] in the top byte: {255, 0, 0, 128} gives
			// the bit pattern 0x80FF0000, which is a negative int whenever alpha is 128 or more.
			int clrAlpha = (color[3]<<24) + (color[0]<<16) + (color[1]<<8) + color[2];
			
			LineSettings dri = uriHandle.FindPartition(logCount);
			this.idLength.activeGenerator = dri.ReduceAssistant(clrAlpha);
			// The blend object comes from the top context's blend mode. The mask is attached only
			// when the top render target has one; otherwise it is set to null so a previous draw's
			// mask does not carry over.
			dri.lastSession = managerToken[(int)drw.keywordsInitialized];
			if (drw.activeCaption.activeCaption != null)
			{
				nextLock.DisableQueue(drw.activeCaption.activeCaption, drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.Width, drw.activeCaption.logCount.Height);
				this.idLength.idLength = nextLock;
			}
			else
			{
				this.idLength.idLength = null;
			}
			this.lineAvailable.AttachSelection(this.idAvailable, this.idLength, dri, false);
		}
		
		/// <summary>
		/// Fills path with color. Unlike TestConfig, the path is loaded with nameHandle directly
		/// and the fill rule goes to idAvailable.ClearDevice.
		/// </summary>
		internal void FindPartition(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfFillMode fillMode, bool isClipped, byte[] color)
		{
			this.previousVariable.PrintTeltanex();
			this.currentData.PrintTeltanex();
			this.lastContainer.PrintTeltanex();
			this.idAvailable.AttachMethod();
			
			this.optionsAvailable.CopyImage(1.0d);
			this.optionsAvailable.FindSelection(path, this.nameHandle, true, this.lastContainer);
			
			ContextSettings drw = generatorID.Peek();
			
			this.idAvailable.DisposeDevice(drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.X2, drw.activeCaption.logCount.Y2);
			this.idAvailable.ResolvePackage(this.optionsAvailable, 0);
			this.idAvailable.ClearDevice(fillMode);
			
			int clrAlpha = (color[3]<<24) + (color[0]<<16) + (color[1]<<8) + color[2];
			
			LineSettings dri = uriHandle.FindPartition(logCount);
			this.idLength.activeGenerator = dri.ReduceAssistant(clrAlpha);
			
			// isClipped is placed on the shared idLength only for this call and reset to false
			// after AttachSelection, so later draws see it cleared.
			this.idLength.managerToken = isClipped;
			dri.lastSession = managerToken[(int)drw.keywordsInitialized];
			if (drw.activeCaption.activeCaption != null)
			{
				nextLock.DisableQueue(drw.activeCaption.activeCaption, drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.Width, drw.activeCaption.logCount.Height);
				this.idLength.idLength = nextLock;
			}
			else
			{
				this.idLength.idLength = null;
			}
			
			this.lineAvailable.AttachSelection(this.idAvailable, this.idLength, dri, false);
			this.idLength.managerToken = false;
		}
		
		/// <summary>
		/// Renders a clip path into a mask surface and records it on the top render target through
		/// DisableQueue. A stroked clip (pen set) loads the path with a new PdfMatrix and leaves
		/// nameHandle to the stroke step; a filled clip loads it with nameHandle and uses fillMode.
		/// </summary>
		internal void FormatComponent(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext pen, MivaFen.Graphics.PdfFillMode fillMode, bool isClipped)
		{
			this.previousVariable.PrintTeltanex();
			this.currentData.PrintTeltanex();
			this.lastContainer.PrintTeltanex();
			
			this.idAvailable.AttachMethod();
			
			this.optionsAvailable.CopyImage(1.0d);
			if (pen != null)
			{
				this.optionsAvailable.FindSelection(path, new MivaFen.Graphics.PdfMatrix(), false, this.lastContainer);
			}
			else
			{
				this.optionsAvailable.FindSelection(path, this.nameHandle, true, this.lastContainer);
			}
			
			ContextSettings drw = generatorID.Peek();
			
			// When the render target's lastSession flag and isClipped are both true, the bounds
			// given to idAvailable are ±999999, and the pixel bounds below are not clamped to the
			// current clip.
			if (drw.activeCaption.lastSession && isClipped)
			{
				this.idAvailable.DisposeDevice(-999999d, -999999d, 999999d, 999999d);
			}
			else
			{
				this.idAvailable.DisposeDevice(drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.X2, drw.activeCaption.logCount.Y2);
			}
			
			if (pen != null)
			{
				// The line width scale is M11, or M12 when M11 is below 0.0001; a 90-degree
				// rotation has M11 near 0, so M12 is used in that case.
				double lw = this.nameHandle.M11;
				if (lw < 0.0001)
					lw = this.nameHandle.M12;
				this.idAvailable.ReduceTemplate(this.optionsAvailable, pen, this.nameHandle, lw, false, false);
			}
			else
			{
				this.idAvailable.ResolvePackage(this.optionsAvailable, 0);
				this.idAvailable.ClearDevice(fillMode);
			}

			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface maskSurf = null;
			
			// When valuesList.SortResource is true, the box comes from its fields, with 1 added to
			// generatorID and managerToken for the far edges; otherwise an empty BoundingBox is
			// used.
			MivaFen.Rendering.Core.BoundingBox pixelBounds = this.idAvailable.valuesList.SortResource ? new MivaFen.Rendering.Core.BoundingBox(this.idAvailable.valuesList.lineID, this.idAvailable.valuesList.lastSession, this.idAvailable.valuesList.generatorID+1, this.idAvailable.valuesList.managerToken+1) : new MivaFen.Rendering.Core.BoundingBox();
			if (!(drw.activeCaption.lastSession && isClipped))
			{
				if (pixelBounds.X2 > drw.activeCaption.logCount.X2)
					pixelBounds.X2 = drw.activeCaption.logCount.X2;
				if (pixelBounds.Y2 > drw.activeCaption.logCount.Y2)
					pixelBounds.Y2 = drw.activeCaption.logCount.Y2;
			}
			
			// Only a non-empty box gets a mask surface. Otherwise maskSurf stays null and
			// DisableQueue still records the empty bounds.
			if (pixelBounds.X2 > pixelBounds.X1 && pixelBounds.Y2 > pixelBounds.Y1)
			{
				// A surface from parentData is reused with its size fields and MaskBounds
				// rewritten. When parentData returns none, a new surface is allocated from the
				// target surface and given the same activeCaption value as the main surface.
				maskSurf = this.parentData.AttachSelection(pixelBounds.Width, pixelBounds.Height);
				if (maskSurf == null)
				{
					maskSurf = uriHandle.AllocateIcon(pixelBounds.X1, pixelBounds.Y1, pixelBounds.Width, pixelBounds.Height);
					(maskSurf as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).CloneTeltanex(this.activeCaption);
				}
				else
				{
					(maskSurf as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).generatorID = pixelBounds.Width;
					(maskSurf as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).managerToken = pixelBounds.Height;
					maskSurf.MaskBounds.X1 = pixelBounds.X1;
					maskSurf.MaskBounds.Y1 = pixelBounds.Y1;
					maskSurf.MaskBounds.X2 = pixelBounds.X2;
					maskSurf.MaskBounds.Y2 = pixelBounds.Y2;
				}
				
				LineSettings rgs = maskSurf.GetMaskRenderer() as LineSettings;
				
				// The outer mask is applied while drawing into the new mask, except when
				// lastSession and isClipped are both true.
				if (drw.activeCaption.activeCaption != null)
				{
					if (!drw.activeCaption.lastSession || !isClipped)
					{
						this.nextLock.DisableQueue(drw.activeCaption.activeCaption, drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.Width, drw.activeCaption.logCount.Height);
						this.idLength.idLength = this.nextLock;
					}
					else
					{
						this.idLength.idLength = null;
					}
				}
				else
				{
					this.idLength.idLength = null;
				}
				this.lineAvailable.AttachSelection(this.idAvailable, this.idLength, rgs, false);
			}
			
			drw.activeCaption.DisableQueue(maskSurf, pixelBounds, isClipped);
		}
		
		/// <summary>
		/// Sets the top context's clip to the given rectangle intersected with the current clip.
		/// Left 10, top 20, width 30 and height 40 become the box 10,20 to 40,60 before the
		/// intersection. If the render target holds a surface, the matching region is extracted
		/// from it and recorded with the new bounds.
		/// </summary>
		internal void ConnectAction(int left, int top, int width, int height)
		{
			ContextSettings drw = this.generatorID.Peek();
			
			MivaFen.Rendering.Core.BoundingBox newBounds = new MivaFen.Rendering.Core.BoundingBox(left, top, left+width, top+height);
			newBounds = MivaFen.Rendering.Core.BoundingBox.Intersect(newBounds, drw.activeCaption.logCount);
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface background = null;
			if (drw.activeCaption.keywordsInitialized != null)
				background = drw.activeCaption.keywordsInitialized.Extract(newBounds);
			
			drw.activeCaption.DisableQueue(background, newBounds, false);
		}

		/// <summary>
		/// Passes bmpU to the top render target's UpdateStream.
		/// </summary>
		internal void ToggleAssistant(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface bmpU)
		{
			ContextSettings drw = this.generatorID.Peek();
			drw.activeCaption.UpdateStream(bmpU);
		}

		/// <summary>
		/// Draws image, and mask when given, over the unit square mapped by nameHandle. Each one
		/// gets a BookmarkSite built from nameHandle combined with a 1/Width by 1/Height scaling
		/// and then inverted; for a 200 by 100 image the factors are 0.005 and 0.01.
		/// </summary>
		internal void JoinPackage(ContextType image, ContextType mask, bool isClipped)
		{
			MivaFen.Graphics.PdfMatrix tMat = new MivaFen.Graphics.PdfMatrix(this.nameHandle);
			tMat.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0d/image.ToggleAssistant.Width, 1.0d/image.ToggleAssistant.Height));
			tMat.Invert();
			
			image.ConnectAction = new BookmarkSite(tMat);
			
			if (mask != null)
			{
				MivaFen.Graphics.PdfMatrix mMat = new MivaFen.Graphics.PdfMatrix(this.nameHandle);
				mMat.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0d/mask.ToggleAssistant.Width, 1.0d/mask.ToggleAssistant.Height));
				mMat.Invert();
				
				mask.ConnectAction = new BookmarkSite(mMat);
				
				mask.FormatComponent();
			}
			
			this.previousVariable.PrintTeltanex();
			this.currentData.PrintTeltanex();
			this.lastContainer.PrintTeltanex();
			this.idAvailable.AttachMethod();
			
			this.optionsAvailable.CopyImage(1.0d);
			// The drawn path is the unit square from 0,0 to 1,1, mapped to the device by
			// nameHandle.
			MivaFen.Rendering.Core.GraphicPath imagePath = new AspectInvoker(new double[]{0d, 0d, 1d, 1d});
			this.optionsAvailable.FindSelection(imagePath, this.nameHandle, false, this.lastContainer);
			
			ContextSettings drw = this.generatorID.Peek();
			
			this.idAvailable.DisposeDevice(drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.X2, drw.activeCaption.logCount.Y2);
			this.idAvailable.ResolvePackage(this.optionsAvailable, 0);
			
			LineSettings dri = this.uriHandle.FindPartition(logCount);
			// The colour is fixed at 0 here; pixel data comes from image through UpdateForm.
			this.idLength.activeGenerator = dri.ReduceAssistant(0);
			dri.lastSession = this.managerToken[(int)drw.keywordsInitialized];
			if (drw.activeCaption.activeCaption != null)
			{
				this.nextLock.DisableQueue(drw.activeCaption.activeCaption, drw.activeCaption.logCount.X1, drw.activeCaption.logCount.Y1, drw.activeCaption.logCount.Width, drw.activeCaption.logCount.Height);
				this.idLength.idLength = this.nextLock;
			}
			else
			{
				this.idLength.idLength = null;
			}
			
			// For a 1x1 target drawn with an OptionsService image, the RGB triples of the first
			// strip are replaced by their integer average, written back into the same array. For
			// example, triples 10,20,30 and 30,40,50 both become 20,30,40.
			if (uriHandle.Width == 1)
			{
				if (uriHandle.Height == 1 && image is OptionsService) // if to 1x1 up-scale avg image color
				{
					MivaFen.Content.PdfVisualImage rimg = image.ToggleAssistant;
					byte[] stripBytes = (rimg.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
					int r = 0; int g = 0; int b = 0;
					for (int i = 0; i < stripBytes.Length; i+= 3)
					{
						r += stripBytes[i];
						g += stripBytes[i+1];
						b += stripBytes[i+2];
					}
					r /= stripBytes.Length/3;
					g /= stripBytes.Length/3;
					b /= stripBytes.Length/3;
					for (int i = 0; i < stripBytes.Length; i+= 3)
					{
						stripBytes[i] = (byte)r;
						stripBytes[i+1] = (byte)g;
						stripBytes[i+2] = (byte)b;
					}
				}
			}
			
			// isClipped is set on idLength only for the UpdateForm call.
			this.idLength.managerToken = isClipped;
			
			this.lineAvailable.UpdateForm(this.idAvailable, this.idLength, dri, image);
			this.idLength.managerToken = false;
		}

		/// <summary>
		/// Estimates the device size of the unit square under nameHandle. w is the distance between
		/// the images of (0,0) and (1,0), h the distance between those of (1,0) and (1,1), each
		/// rounded to the nearest integer. A matrix scaling by 200 and 100 gives w 200 and h 100,
		/// and a 90-degree rotation of it gives the same lengths.
		/// </summary>
		private void ReduceTemplate(out int w, out int h)
		{
			double xx1 = 0; double yy1 = 0;
			this.nameHandle.TransformPoint(0, 0, ref xx1, ref yy1);
			
			double xx2 = 0; double yy2 = 0;
			this.nameHandle.TransformPoint(1, 0, ref xx2, ref yy2);
			
			double xx3 = 0; double yy3 = 0;
			this.nameHandle.TransformPoint(1, 1, ref xx3, ref yy3);
			
			w = (int)(System.Math.Sqrt((xx2 - xx1) * (xx2 - xx1) + (yy2-yy1)*(yy2-yy1)) + 0.5);
			h = (int)(System.Math.Sqrt((xx3 - xx2) * (xx3 - xx2) + (yy3-yy2)*(yy3-yy2)) + 0.5);
		}

		/// <summary>
		/// Draws an opaque image. The downscaling mode is used only when both w and h fit within
		/// the image; one larger side selects the upscaling mode. Alpha becomes a byte, so 0.5
		/// gives 128. The mode picks which ContextType wraps the image, and only the Bicubic
		/// variant takes a DomainProvider prepared with CloneTeltanex.
		/// </summary>
		internal void ClosePartition(MivaFen.Content.PdfVisualImage img, double alpha, bool isMask, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			int w; int h;
			this.ReduceTemplate(out w, out h);
			
			ContextType bmpImage = null;
			
			MivaFen.Rendering.PdfRendererImageScalingMode scaling = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
			if (w <= img.Width && h <= img.Height)
			{
				scaling = imageOptions.OpaqueImageDownscalingMode;
			}
			else
			{
				scaling = imageOptions.OpaqueImageUpscalingMode;
			}
			switch (scaling)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					bmpImage = new ClientType(img, null, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					bmpImage = new OptionsService(img, null, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					DomainProvider rsrc = new DomainProvider();
					rsrc.CloneTeltanex(new ConditionStack(), true);
					bmpImage = new DeviceInfo(img, null, rsrc, (byte)(alpha*255.0d + 0.5d));
					break;
			}

			this.JoinPackage(bmpImage, null, isMask);
		}

		/// <summary>
		/// Draws an image that carries its own mask. Only BitsPerComponent 1 and 8 build a mask
		/// object; any other value leaves bmpMask null. The mask's Interpolate flag selects the
		/// DomainProvider variant even when upscaling.
		/// </summary>
		internal void FreeMenu(MivaFen.Content.PdfVisualImage img, double alpha, bool isMask, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			int w; int h;
			this.ReduceTemplate(out w, out h);
			
			ContextType bmpImage = null; ContextType bmpMask = null;
			
			if (img.Mask != null)
			{
				switch (img.Mask.BitsPerComponent)
				{
					case 1:
						// Table passed unchanged to the 1-bit mask type.
						byte[] indx = new byte[]{0, 0, 0, 255, 255, 255, 255, 255};
						if ((w <= img.Mask.Width && h <= img.Mask.Height) || img.Mask.Interpolate)
						{
							DomainProvider rsrc = new DomainProvider();
							rsrc.CloneTeltanex(new ConditionStack(), true);
							bmpMask = new AssemblyTree(img.Mask, null, rsrc, indx, (byte)(alpha*255.0d + 0.5d));
						}
						else
						{
							bmpMask = new QueueOptions(img.Mask, null, indx, (byte)(alpha*255.0d + 0.5d));
						}
						break;
					case 8:
						if ((w <= img.Mask.Width && h <= img.Mask.Height) || img.Mask.Interpolate)
						{
							DomainProvider rsrc = new DomainProvider();
							rsrc.CloneTeltanex(new ConditionStack(), true);
							bmpMask = new XmlFileResolver(img.Mask, null, rsrc, (byte)(alpha*255.0d + 0.5d));
						}
						else
						{
							bmpMask = new VectorInvoker(img.Mask, null, (byte)(alpha*255.0d + 0.5d));
						}
						break;
				}
			}
			// Uses the transparent-image modes. The NearestNeighbour type is not given bmpMask,
			// but JoinPackage still receives it.
			MivaFen.Rendering.PdfRendererImageScalingMode scaling = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
			if (w <= img.Width && h <= img.Height)
			{
				scaling = imageOptions.TransparentImageDownscalingMode;
			}
			else
			{
				scaling = imageOptions.TransparentImageUpscalingMode;
			}
			switch (scaling)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					bmpImage = new DockingPaneManager(img, null, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					bmpImage = new GroupLoader(img, null, (byte)(alpha*255.0d + 0.5d), bmpMask);
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					DomainProvider rsrc = new DomainProvider();
					rsrc.CloneTeltanex(new ConditionStack(), true);
					bmpImage = new DatabaseOptions(img, null, rsrc, (byte)(alpha*255.0d + 0.5d), bmpMask);
					break;
			}

			this.JoinPackage(bmpImage, bmpMask, isMask);
		}

		/// <summary>
		/// Same size test and mode switch as ClosePartition, using the indexed-image modes and
		/// indexed wrapper types.
		/// </summary>
		internal void ExtractActivity(MivaFen.Content.PdfVisualImage img, double alpha, bool isMask, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			int w; int h;
			this.ReduceTemplate(out w, out h);
			
			ContextType bmpImage = null;
			
			MivaFen.Rendering.PdfRendererImageScalingMode scaling = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
			if (w <= img.Width && h <= img.Height)
			{
				scaling = imageOptions.IndexedImageDownscalingMode;
			}
			else
			{
				scaling = imageOptions.IndexedImageUpscalingMode;
			}
			switch (scaling)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					bmpImage = new VectorInvoker(img, null, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					bmpImage = new ToolbarFactory(img, null, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					DomainProvider rsrc = new DomainProvider();
					rsrc.CloneTeltanex(new ConditionStack(), true);
					bmpImage = new XmlFileResolver(img, null, rsrc, (byte)(alpha*255.0d + 0.5d));
					break;
			}

			this.JoinPackage(bmpImage, null, isMask);
		}

		/// <summary>
		/// Uses the same indexed-image modes as ExtractActivity, but passes color to each wrapper
		/// type.
		/// </summary>
		internal void ChangePlugin(MivaFen.Content.PdfVisualImage img, byte[] color, double alpha, bool isMask, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			int w; int h;
			this.ReduceTemplate(out w, out h);
			
			ContextType bmpImage = null;
			
			MivaFen.Rendering.PdfRendererImageScalingMode scaling = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
			if (w <= img.Width && h <= img.Height)
			{
				scaling = imageOptions.IndexedImageDownscalingMode;
			}
			else
			{
				scaling = imageOptions.IndexedImageUpscalingMode;
			}
			switch (scaling)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					bmpImage = new QueueOptions(img, null, color, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					bmpImage = new TreeNodeList(img, null, color, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					DomainProvider rsrc = new DomainProvider();
					rsrc.CloneTeltanex(new ConditionStack(), true);
					bmpImage = new AssemblyTree(img, null, rsrc, color, (byte)(alpha*255.0d + 0.5d));
					break;
			}

			this.JoinPackage(bmpImage, null, isMask);
		}

		/// <summary>
		/// Uses the black-and-white modes and passes color to each wrapper type.
		/// </summary>
		internal void BatchBuildTemplate(MivaFen.Content.PdfVisualImage img, byte[] color, double alpha, bool isMask, MivaFen.Rendering.PdfRendererImageOptions imageOptions)
		{
			int w; int h;
			this.ReduceTemplate(out w, out h);
			
			ContextType bmpImage = null;
			
			MivaFen.Rendering.PdfRendererImageScalingMode scaling = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
			if (w <= img.Width && h <= img.Height)
			{
				scaling = imageOptions.BlackWhiteImageDownscalingMode;
			}
			else
			{
				scaling = imageOptions.BlackWhiteImageUpscalingMode;
			}
			switch (scaling)
			{
				case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
					bmpImage = new QueueOptions(img, null, color, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
					bmpImage = new TreeNodeList(img, null, color, (byte)(alpha*255.0d + 0.5d));
					break;
				case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
					DomainProvider rsrc = new DomainProvider();
					rsrc.CloneTeltanex(new ConditionStack(), true);
					bmpImage = new ControlHelper(img, null, rsrc, color, (byte)(alpha*255.0d + 0.5d));
					break;
			}

			this.JoinPackage(bmpImage, null, isMask);
		}

		/// <summary>
		/// Copies the whole of src to topx,topy without a mask: the copy starts at its Bounds
		/// origin and uses generatorID and managerToken as width and height.
		/// </summary>
		internal void ShowServer(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface src, int topx, int topy)
		{
			this.ShowServer(src, src.Bounds.X1, src.Bounds.Y1, src.generatorID, src.managerToken, topx, topy, null, 0);
		}

		/// <summary>
		/// Picks the LineSettings and blend object as the drawing methods do, but passes neither
		/// the clip nor the top context's mask; only aMask reaches SaveView.
		/// </summary>
		internal void ShowServer(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface src, int xSrc, int ySrc, int width, int height, int xDest, int yDest, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface aMask, int maskIndex)
		{
			LineSettings dri = this.uriHandle.FindPartition(this.logCount);
			ContextSettings drw = this.generatorID.Peek();
			dri.lastSession = this.managerToken[(int)drw.keywordsInitialized];
			dri.SaveView(src, xSrc, ySrc, width, height, xDest, yDest, aMask, maskIndex);
		}

		/// <summary>
		/// Fills the current clip with a tiled pattern. Tiles are copied onto a temporary surface
		/// the size of the clip through a nested AssemblyEventArgs, and that surface is then
		/// composited at the clip origin through the top context's mask, scaled by alpha. Returns
		/// at once when the clip has zero width or height.
		/// </summary>
		internal void QuoteReference(MivaFen.Rendering.Core.GraphicPattern pattern, double alpha)
		{
			ContextSettings context = this.generatorID.Peek();
			
			if (context.activeCaption.logCount.Width == 0 || context.activeCaption.logCount.Height == 0)
				return;
			
			MivaFen.Rendering.Core.BoundingBox curBounds = context.activeCaption.logCount;
			
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface patternBitmap = pattern.Tile;
			
			MivaFen.Graphics.PdfMatrix combMat = new MivaFen.Graphics.PdfMatrix(this.lastSession);
			combMat.Multiply(pattern.Matrix);
			
			// hasRotation is true when the combined matrix IsScaled, or when the bbox starts at
			// the origin, its size equals the steps, and the matrix is unscaled but Is90Rotated.
			// Those cases place tiles at integer multiples of patDx and patDy from the
			// translation; the others transform each tile origin.
			bool hasRotation = (pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && !combMat.IsScaled() && combMat.Is90Rotated()) || combMat.IsScaled();
			
			double[] patUl = combMat.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double patDx = patUl[2]-patUl[0];
			double patDy = patUl[3]-patUl[1];
			// The integer tile extents are forced to at least 1 because they are used as divisors
			// below.
			int sdx = (int)patDx; int sdy = (int)patDy;
			if (sdx == 0) sdx = 1;
			if (sdy == 0) sdy = 1;
			
			MivaFen.Graphics.PdfMatrix iO = new MivaFen.Graphics.PdfMatrix(combMat);
			iO.Invert();
			double[] rcPat = iO.TransformRectangle(curBounds.X1, curBounds.Y1, curBounds.X2, curBounds.Y2);
			// The clip is mapped back into pattern space and turned into an inclusive range of
			// tile indices that also covers tiles whose bbox only overlaps an edge. With x from 0
			// to 100, bbox x from 0 to 10 and XStep 10, the range is floor(-10/10) = -1 to
			// ceil(100/10) = 10.
			int patXms = (int)Math.Floor((rcPat[0] - pattern.Bbox[2]) / pattern.XStep);
			int patXme = (int)Math.Ceiling((rcPat[2] - pattern.Bbox[0]) / pattern.XStep);
			int patYms = (int)Math.Floor((rcPat[1] - pattern.Bbox[3]) / pattern.YStep);
			int patYme = (int)Math.Ceiling((rcPat[3] - pattern.Bbox[1]) / pattern.YStep);
			
			if (hasRotation)
			{
				int ppx = (int)(combMat.TX + 0.5);
				int ppy = (int)(combMat.TY + 0.5);
				
				// Integer division truncates toward zero, so the quotient is lowered by one when
				// the edge lies before the translation: X1 -7, ppx 0 and sdx 5 give -7/5 = -1,
				// then -2. These steps only widen the range.
				int mldx = (curBounds.X1 - ppx)/sdx;
				if (curBounds.X1 < ppx)
					mldx--;
				if (mldx < patXms)
					patXms = mldx;
				
				int mldx2 = (curBounds.X2 - ppx)/sdx;
				if (curBounds.X2 <= ppx)
					mldx2--;
				if (mldx2 > patXme)
					patXme = mldx2;
				
				int mldy = (curBounds.Y1 - ppy)/sdy;
				if (curBounds.Y1 < ppy)
					mldy--;
				if (mldy < patYms)
					patYms = mldy;
				
				int mldy2 = (curBounds.Y2 - ppy)/sdy;
				if (curBounds.Y2 <= ppy)
					mldy2--;
				if (mldy2 > patYme)
					patYme = mldy2;
			}
			
			// Offset from the translation to the transformed bbox corner, added to each
			// transformed tile origin in the non-rotation branch.
			double fddx = patUl[0] - combMat.TX;
			double fddy = patUl[1] - combMat.TY;
			
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface = this.uriHandle.CreateCompatibleSurface(0, 0, curBounds.Width, curBounds.Height);
			
			// The nested instance shares logCount, activeCaption and lineAvailable.logCount, but
			// has its own context stack and blend objects, so tiles are copied with its base
			// context's blend.
			AssemblyEventArgs rargs = new AssemblyEventArgs(surface, this.logCount, this.activeCaption, this.lineAvailable.logCount);
			
			// A non-zero ArgbFill recolours the opaque pixels of the pattern's own tile surface
			// before any copy.
			if (pattern.ArgbFill != 0)
			{
				patternBitmap.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			
			// If the first tile starts inside the clip's left or top edge, one more tile is added
			// before it.
			int dsX = (int)(combMat.TX + patXms*patDx + 0.5d) - curBounds.X1;
			if (dsX > 0)
				patXms--;
			int dsY = (int)(combMat.TY + patYms*patDy + 0.5d) - curBounds.Y1;
			if (dsY > 0)
				patYms--;
			
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface iMask = context.activeCaption.activeCaption;
			
			if (hasRotation)
			{
				// Here x positions grow with ix, so the loop breaks once past the right edge; the
				// other branch uses continue because transformed positions need not be ordered.
				for (int ix = patXms; ix <= patXme; ix++)
				{
					dsX = (int)(combMat.TX + ix*patDx + 0.5d) - curBounds.X1;
					if (dsX + pattern.Tile.Bounds.Width < 0)
						continue;
					if (dsX >= curBounds.Width)
						break;
					int x1 = 0; int x2 = 0; int cLen = pattern.Tile.Bounds.Width;
					// A tile that starts left of the clip is cropped: dsX -3 with width 10 gives
					// source start 3, destination 0 and length 7, and the length is then cut to
					// what fits within curBounds.Width.
					if (dsX < 0)
					{
						x1 = -dsX;x2 = 0;cLen += dsX;
					}
					else
					{
						x1 = 0;x2 = dsX;
					}
					if (x2 + cLen > curBounds.Width)
						cLen = curBounds.Width - x2;
					for (int iy = patYms; iy <= patYme; iy++)
					{
						dsY = (int)(combMat.TY + iy*patDy + 0.5d) - curBounds.Y1;
						if (dsY + pattern.Tile.Bounds.Height < 0)
							continue;
						if (dsY >= curBounds.Height)
							break;
						int y1 = 0; int y2 = 0; int rLen = pattern.Tile.Bounds.Height;
						if (dsY < 0)
						{
							y1 = -dsY;y2 = 0;rLen -= y1;
						}
						else
						{
							y1 = 0;y2 = dsY;
						}
						if (y2 + rLen > curBounds.Height)
							rLen = curBounds.Height - y2;
						rargs.ShowServer(patternBitmap, x1, y1, cLen, rLen, x2, y2, null, 0);
					}
				}
			}
			else
			{
				double ix; double iy;
				for (int ix_ = patXms; ix_ <= patXme; ix_++)
				{
					for (int iy_ = patYms; iy_ <= patYme; iy_++)
					{
						// Each tile origin is a step multiple in pattern space transformed by
						// combMat; fddx and fddy then shift it to the bbox corner.
						ix = ix_*pattern.XStep; iy = iy_*pattern.YStep;
						combMat.TransformPoint(ref ix, ref iy);
						
						dsX = (int)(ix + fddx + 0.5d) - curBounds.X1;
						if (dsX + pattern.Tile.generatorID < 0)
							continue;
						if (dsX >= curBounds.Width)
							continue;
						
						dsY = (int)(iy + fddy + 0.5d) - curBounds.Y1;
						if (dsY + pattern.Tile.managerToken < 0)
							continue;
						if (dsY >= curBounds.Height)
							continue;
						
						int x1 = 0; int x2 = 0; int cLen = pattern.Tile.generatorID;
						if (dsX < 0)
						{
							x1 = -dsX;x2 = 0;cLen += dsX;
						}
						else
						{
							x1 = 0;x2 = dsX;
						}
						if (x2 + cLen > curBounds.Width)
							cLen = curBounds.Width - x2;
						
						int y1 = 0; int y2 = 0; int rLen = pattern.Tile.managerToken;
						if (dsY < 0)
						{
							y1 = -dsY;y2 = 0;rLen -= y1;
						}
						else
						{
							y1 = 0;y2 = dsY;
						}
						if (y2 + rLen > curBounds.Height)
							rLen = curBounds.Height - y2;
						rargs.ShowServer(patternBitmap, x1, y1, cLen, rLen, x2, y2, null, 0);
						
					}
				}
			}
			
			// The top context's mask is adjusted by alpha as a byte (0.5 gives 128) before
			// compositing.
			if (iMask != null)
			{
				iMask.Adjust((byte)(255.0d * alpha + 0.5d));
			}
			
			// Composites the tiled surface at the clip origin through the top context's mask.
			this.ShowServer(surface, 0, 0, surface.generatorID, surface.managerToken, curBounds.X1, curBounds.Y1, iMask, 0);
		}
		
		/// <summary>
		/// Same tiling as QuoteReference, except that the tile range is computed from the rectangle
		/// 0,0 to the clip's X2,Y2 rather than from the clip's own corners.
		/// </summary>
		internal void ShowIcon(MivaFen.Rendering.Core.GraphicPattern pattern, double alpha)
		{
			ContextSettings context = this.generatorID.Peek();
			
			if (context.activeCaption.logCount.Width == 0 || context.activeCaption.logCount.Height == 0)
				return;
			
			MivaFen.Rendering.Core.BoundingBox curBounds = context.activeCaption.logCount;
			
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface patternBitmap = pattern.Tile;
			
			MivaFen.Graphics.PdfMatrix combMat = new MivaFen.Graphics.PdfMatrix(this.lastSession);
			combMat.Multiply(pattern.Matrix);
			
			bool hasRotation = (pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && !combMat.IsScaled() && combMat.Is90Rotated()) || combMat.IsScaled();
			
			double[] patUl = combMat.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
			double patDx = patUl[2]-patUl[0];
			double patDy = patUl[3]-patUl[1];
			int sdx = (int)patDx; int sdy = (int)patDy;
			if (sdx == 0) sdx = 1;
			if (sdy == 0) sdy = 1;
			
			MivaFen.Graphics.PdfMatrix iO = new MivaFen.Graphics.PdfMatrix(combMat);
			iO.Invert();
			// Starting from 0,0 instead of X1,Y1 makes the mapped rectangle cover the area from
			// the origin to the clip's far corner.
			double[] rcPat = iO.TransformRectangle(0, 0, curBounds.X2, curBounds.Y2);
			int patXms = (int)Math.Floor((rcPat[0] - pattern.Bbox[2]) / pattern.XStep);
			int patXme = (int)Math.Ceiling((rcPat[2] - pattern.Bbox[0]) / pattern.XStep);
			int patYms = (int)Math.Floor((rcPat[1] - pattern.Bbox[3]) / pattern.YStep);
			int patYme = (int)Math.Ceiling((rcPat[3] - pattern.Bbox[1]) / pattern.YStep);
			
			if (hasRotation)
			{
				int ppx = (int)(combMat.TX + 0.5);
				int ppy = (int)(combMat.TY + 0.5);
				
				int mldx = (curBounds.X1 - ppx)/sdx;
				if (curBounds.X1 < ppx)
					mldx--;
				if (mldx < patXms)
					patXms = mldx;
				
				int mldx2 = (curBounds.X2 - ppx)/sdx;
				if (curBounds.X2 <= ppx)
					mldx2--;
				if (mldx2 > patXme)
					patXme = mldx2;
				
				int mldy = (curBounds.Y1 - ppy)/sdy;
				if (curBounds.Y1 < ppy)
					mldy--;
				if (mldy < patYms)
					patYms = mldy;
				
				int mldy2 = (curBounds.Y2 - ppy)/sdy;
				if (curBounds.Y2 <= ppy)
					mldy2--;
				if (mldy2 > patYme)
					patYme = mldy2;
			}
			
			double fddx = patUl[0] - combMat.TX;
			double fddy = patUl[1] - combMat.TY;
			
			// Temporary surface the size of the clip; it is composited back at X1,Y1 at the end.
			MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface = this.uriHandle.CreateCompatibleSurface(0, 0, curBounds.Width, curBounds.Height);
			
			AssemblyEventArgs rargs = new AssemblyEventArgs(surface, this.logCount, this.activeCaption, this.lineAvailable.logCount);
			
			if (pattern.ArgbFill != 0)
			{
				patternBitmap.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			
			int dsX = (int)(combMat.TX + patXms*patDx + 0.5d) - curBounds.X1;
			if (dsX > 0)
				patXms--;
			int dsY = (int)(combMat.TY + patYms*patDy + 0.5d) - curBounds.Y1;
			if (dsY > 0)
				patYms--;
			
			MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface iMask = context.activeCaption.activeCaption;
			
			if (hasRotation)
			{
				for (int ix = patXms; ix <= patXme; ix++)
				{
					dsX = (int)(combMat.TX + ix*patDx + 0.5d) - curBounds.X1;
					if (dsX + pattern.Tile.Bounds.Width < 0)
						continue;
					if (dsX >= curBounds.Width)
						break;
					int x1 = 0; int x2 = 0; int cLen = pattern.Tile.Bounds.Width;
					if (dsX < 0)
					{
						x1 = -dsX;x2 = 0;cLen += dsX;
					}
					else
					{
						x1 = 0;x2 = dsX;
					}
					if (x2 + cLen > curBounds.Width)
						cLen = curBounds.Width - x2;
					for (int iy = patYms; iy <= patYme; iy++)
					{
						dsY = (int)(combMat.TY + iy*patDy + 0.5d) - curBounds.Y1;
						if (dsY + pattern.Tile.Bounds.Height < 0)
							continue;
						if (dsY >= curBounds.Height)
							break;
						int y1 = 0; int y2 = 0; int rLen = pattern.Tile.Bounds.Height;
						if (dsY < 0)
						{
							y1 = -dsY;y2 = 0;rLen -= y1;
						}
						else
						{
							y1 = 0;y2 = dsY;
						}
						if (y2 + rLen > curBounds.Height)
							rLen = curBounds.Height - y2;
						rargs.ShowServer(patternBitmap, x1, y1, cLen, rLen, x2, y2, null, 0);
					}
				}
			}
			else
			{
				double ix; double iy;
				for (int ix_ = patXms; ix_ <= patXme; ix_++)
				{
					for (int iy_ = patYms; iy_ <= patYme; iy_++)
					{
						ix = ix_*pattern.XStep; iy = iy_*pattern.YStep;
						combMat.TransformPoint(ref ix, ref iy);
						
						dsX = (int)(ix + fddx + 0.5d) - curBounds.X1;
						if (dsX + pattern.Tile.generatorID < 0)
							continue;
						if (dsX >= curBounds.Width)
							continue;
						
						dsY = (int)(iy + fddy + 0.5d) - curBounds.Y1;
						if (dsY + pattern.Tile.managerToken < 0)
							continue;
						if (dsY >= curBounds.Height)
							continue;
						
						int x1 = 0; int x2 = 0; int cLen = pattern.Tile.generatorID;
						if (dsX < 0)
						{
							x1 = -dsX;x2 = 0;cLen += dsX;
						}
						else
						{
							x1 = 0;x2 = dsX;
						}
						if (x2 + cLen > curBounds.Width)
							cLen = curBounds.Width - x2;
						
						int y1 = 0; int y2 = 0; int rLen = pattern.Tile.managerToken;
						if (dsY < 0)
						{
							y1 = -dsY;y2 = 0;rLen -= y1;
						}
						else
						{
							y1 = 0;y2 = dsY;
						}
						if (y2 + rLen > curBounds.Height)
							rLen = curBounds.Height - y2;
						rargs.ShowServer(patternBitmap, x1, y1, cLen, rLen, x2, y2, null, 0);
						
					}
				}
			}
			
			if (iMask != null)
			{
				iMask.Adjust((byte)(255.0d * alpha + 0.5d));
			}
			
			// Composites the tiled surface at the clip origin through the top context's mask.
			this.ShowServer(surface, 0, 0, surface.generatorID, surface.managerToken, curBounds.X1, curBounds.Y1, iMask, 0);
		}
	}

	#endregion
}
