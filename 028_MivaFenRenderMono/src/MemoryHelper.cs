/*
 * Draws vector paths, images and tiling patterns onto a PdfRenderingSurface while keeping a stack
 * of graphics states, each with a clip rectangle, an optional mask, a name and a blend mode.
 * Callers set a base matrix with SaveSymbol and combine it with a per-object matrix through
 * DisableMenu; the resulting current transform drives stroke scaling, path flattening and image
 * mapping. Stroke, fill and image draws take the same route: prepare the shared helpers, flatten
 * the path, pass the top state's clip to activeGenerator, choose a paint and the blend table entry
 * for the top state, attach the top mask if there is one, and hand everything to the
 * DialogConverter. ReplaceContext pushes a named copy of the top state and UpdateCondition pops
 * back to it, releasing the popped state's surface to rootGenerator. CleanMenuItem asks
 * rootGenerator for such a surface before creating a new one. Pattern fills draw tiles into a
 * scratch surface through a nested MemoryHelper and composite the result once.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class MemoryHelper 
	{
		/// <summary>
		/// Binds the helper to a target surface and creates one instance of each helper that every
		/// draw reuses. Several helpers take an earlier one as a constructor argument, so lineCount
		/// must exist before valuesInstance, valuesInstance before activeGenerator, and
		/// previousWrapper before optionsSet. defaultValue goes only to the DialogConverter.
		/// </summary>
		internal MemoryHelper(PdfRenderingSurface acceptsFiles, int pdfOption, int writePort, int[] defaultValue)
		{
			categoryCount=acceptsFiles;
			this.fontMap=pdfOption;
			this.logToken=writePort;
			this.colorDisposed=new PdfMatrix();
			this.optionsAvailable=new PdfMatrix();
			this.uriList=new PdfMatrix();
			this.nextWindow=new OutlineFactory();
			this.lineCount=new BuilderType();
			this.valuesInstance=new ProjectOptions(lineCount);
			this.previousWrapper=new ActionProvider();
			this.optionsMap=new AssemblyResolver();
			this.optionsSet=new ConditionStream(1D, previousWrapper);
			this.activeGenerator=new EmulatorSet(valuesInstance);
			this.wrapperEnabled=new DialogConverter(defaultValue);
			this.currentContainer=new ClientConverter();
			this.rootGenerator=new DockingPaneResolver();
			this.dataLength=new Stack<ConnectionDictionary>();
			// The target is prepared with writePort; CleanMenuItem calls FindControl with the same
			// stored value on each mask surface it creates.
			acceptsFiles.FindControl(writePort);
			// The bottom state starts with both of its boxes equal to the target bounds;
			// UpdateCondition never pops it.
			DialogAttribute templateDisposed=new DialogAttribute();
			templateDisposed.colorDisposed=new BoundingBox(acceptsFiles.Bounds);
			templateDisposed.fontMap=new BoundingBox(acceptsFiles.Bounds);
			ConnectionDictionary contextAction=new ConnectionDictionary();
			contextAction.logToken=templateDisposed;
			dataLength.Push(contextAction);
			// Blend table indexed by the top state's PdfBlendMode cast to int, so the mode must
			// lie in 0 to 15. Entries 0 and 12 to 15 are separate DialogEditor instances.
			this.messageInitialized=new XmlFileTable[16];
			messageInitialized[0]=new DialogEditor();
			messageInitialized[1]=new DirectoryType();
			messageInitialized[2]=new BookmarkTable();
			messageInitialized[3]=new TemplateQueue();
			messageInitialized[4]=new DomainSite();
			messageInitialized[5]=new ToolbarLayout();
			messageInitialized[6]=new DirectorySerializer();
			messageInitialized[7]=new DirectoryQueue();
			messageInitialized[8]=new IconConverter();
			messageInitialized[9]=new StubFactory();
			messageInitialized[10]=new ToolbarResolver();
			messageInitialized[11]=new TextFileQueue();
			messageInitialized[12]=new DialogEditor();
			messageInitialized[13]=new DialogEditor();
			messageInitialized[14]=new DialogEditor();
			messageInitialized[15]=new DialogEditor();
		}
		/// <summary>
		/// Holds an arbitrary object for callers; only this property reads or writes it.
		/// </summary>
		internal object UncheckDrive
		{
			set
			{
				sessionToken=value;
			}
			get
			{
				return sessionToken;
			}
		}
		/// <summary>
		/// Passed to categoryCount.CloseNetwork to obtain the target's renderer, and copied into
		/// the nested helpers that pattern fills create.
		/// </summary>
		private int fontMap;
		/// <summary>
		/// Passed to FindControl on the target and on each mask surface that CleanMenuItem creates.
		/// </summary>
		private int logToken;
		
		private object sessionToken;
		/// <summary>
		/// Current transform: a copy of optionsAvailable multiplied by the matrix last given to
		/// DisableMenu. Stroke scaling, path flattening, image mapping and QuoteTeltanex read it.
		/// </summary>
		private PdfMatrix colorDisposed; 
		/// <summary>
		/// Base matrix set by SaveSymbol. Changing it leaves colorDisposed as it was until
		/// DisableMenu runs again.
		/// </summary>
		private PdfMatrix optionsAvailable; 
		/// <summary>
		/// Base matrix for tiling patterns, set by JoinBookmark and combined with each pattern's
		/// own matrix.
		/// </summary>
		private PdfMatrix uriList;
		/// <summary>
		/// Graphics state stack. The top entry supplies clip, mask and blend mode to every draw,
		/// and the stack always keeps the entry pushed by the constructor.
		/// </summary>
		private Stack<ConnectionDictionary> dataLength;
		private XmlFileTable[] messageInitialized;
		/// <summary>
		/// The helpers below are shared by all draw calls and prepared again at the start of each;
		/// nextWindow carries paint, mask and fill flag into the DialogConverter, so its fields
		/// must be set or cleared on every draw.
		/// </summary>
		OutlineFactory nextWindow;
		ClientConverter currentContainer;
		BuilderType lineCount;
		ProjectOptions valuesInstance;
		ActionProvider previousWrapper;
		AssemblyResolver optionsMap;
		ConditionStream optionsSet;
		EmulatorSet activeGenerator;
		DialogConverter wrapperEnabled;
		DockingPaneResolver rootGenerator;
		PdfRenderingSurface categoryCount;
		internal PdfMatrix SelectPane
		{
			get{return optionsAvailable;}
		}
		internal PdfRenderingSurface DeleteNetwork
		{
			get{return categoryCount;}
		}
		/// <summary>
		/// Returns the mask surface held by the top state.
		/// </summary>
		internal IMaskRenderingSurface Uncheck()
		{
			return dataLength.Peek().logToken.logToken;
		}
		/// <summary>
		/// Rebuilds the current transform from the base matrix, so repeated calls replace the
		/// per-object matrix rather than accumulate it.
		/// </summary>
		internal void DisableMenu(PdfMatrix A)
		{
			colorDisposed.UpdateFrom(optionsAvailable);
			colorDisposed.Multiply(A);
		}
		internal void SaveSymbol(PdfMatrix A)
		{
			optionsAvailable=new PdfMatrix(A);
		}
		internal void JoinBookmark(PdfMatrix A)
		{
			uriList=new PdfMatrix(A);
		}
		/// <summary>
		/// Writes the top state's clip rectangle as origin and size.
		/// </summary>
		internal void ReplaceStream(ref int A,ref int B,ref int C,ref int D)
		{
			ConnectionDictionary top = dataLength.Peek();
			A = top.logToken.fontMap.X1;
			B = top.logToken.fontMap.Y1;
			C = top.logToken.fontMap.Width;
			D = top.logToken.fontMap.Height;
		}
		/// <summary>
		/// Clears the whole target; the meaning of the four bytes is decided by
		/// PdfRenderingSurface.Clear.
		/// </summary>
		internal void TestView(byte A,byte B, byte C, byte D)
		
		{
			categoryCount.Clear(A, B, C, D);
		}
		/// <summary>
		/// Pushes a ConnectionDictionary built from the top state and tagged with the given name,
		/// so UpdateCondition can later pop back to it.
		/// </summary>
		internal void ReplaceContext(string A)
		{
			ConnectionDictionary clone=new ConnectionDictionary(dataLength.Peek());
			clone.fontMap=A;
			dataLength.Push(clone);
		}
		/// <summary>
		/// Changes the blend mode of the top state only; the states below keep theirs, so the
		/// change ends when this state is popped.
		/// </summary>
		internal void DeleteCommand(PdfBlendMode A)
		{
			dataLength.Peek().sessionToken=A;
		}
		internal PdfBlendMode UpdateBuilder()
		{
			return dataLength.Peek().sessionToken;
		}
		/// <summary>
		/// Pops graphics states but never the bottom one. With a name, it pops until a state with
		/// that name has been removed or only the bottom remains; with null, it pops exactly one.
		/// Example: stack [bottom, "a", "b"] with name "a" pops "b", then "a", leaving bottom.
		/// </summary>
		internal void UpdateCondition(string A)
		{
			if(dataLength.Count > 1)
			{
				ConnectionDictionary pop;
				
				if(A != null)
				{
					pop=dataLength.Pop();
					while(pop.fontMap != A)
					
					{
					
						if(dataLength.Count == 1)
							break;
							
						pop=dataLength.Pop();
					}
				}
				else
				pop=dataLength.Pop();
				
				// Only the state popped last is examined. Its surface is compared by reference
				// with the new top's, and when they differ it is cleared and handed to
				// rootGenerator, whose DisposeToolbox can return it to CleanMenuItem.
				if(pop.logToken.sessionToken != null)
				{
					if((object) pop.logToken.sessionToken != (object) dataLength.Peek().logToken.sessionToken)
					{
						((PdfRenderingSurface) pop.logToken.sessionToken).Clear(0);
						rootGenerator.UpdateConfig(pop.logToken.sessionToken);
					}
				}
			}
		}
		/// <summary>
		/// Strokes a path using the top state's clip, mask and blend mode. D holds color bytes in
		/// red, green, blue, alpha order, as the packing below shows, and needs at least four
		/// entries.
		/// </summary>
		internal void CopyMenuItem(GraphicPath A, StrokeContext B,bool C,byte[] D)
		{
			// The shared helpers are prepared in the same order at the start of every draw.
			lineCount.SelectEmulator();
			previousWrapper.SelectEmulator();
			optionsMap.SelectEmulator();
			
			activeGenerator.DeleteNetwork();
			
			// Stroke scale follows the transform's expansion but never drops below 1; an expansion
			// of 0.25 is raised to 1, while 2.5 stays 2.5.
			double lineScale=colorDisposed.Expansion;
			
			if(lineScale < 1D)
				lineScale=1D;
				
			optionsSet.UnregisterSolution(lineScale);
			optionsSet.SaveSymbol(A,false,optionsMap);
			
			ConnectionDictionary top=dataLength.Peek();
			
			// Passes the top state's clip rectangle to activeGenerator as two corners.
			activeGenerator.Uncheck(top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.X2,top.logToken.fontMap.Y2);
			activeGenerator.QuoteTeltanex(optionsSet,B,colorDisposed,1D,false,C);
			
			// Packs alpha into the top byte, followed by red, green and blue; for example
			// {255,0,0,128} gives 0x80FF0000.
			int argb=(D[3] << 24) + (D[0] << 16) + (D[1] << 8) + D[2];
			
			AssemblySerializer renderer=categoryCount.CloseNetwork(fontMap);
			
			nextWindow.valuesInstance=renderer.PublishMenuItem(argb);
			// Blend table lookup; the top state's mode must lie in 0 to 15, or the index is out of
			// range.
			renderer.uriList=messageInitialized[(int)top.sessionToken];
			
			// With a mask, currentContainer is set to that mask plus the clip origin and size.
			// Otherwise nextWindow must be set to null, because it still holds whatever the
			// previous draw gave it.
			if(top.logToken.logToken != null)
			{
				currentContainer.InsertStore(top.logToken.logToken,top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.Width,top.logToken.fontMap.Height);
				nextWindow.nextWindow=currentContainer;
			}
			else
			
			nextWindow.nextWindow=null;
			
			wrapperEnabled.DisposeToolbox(activeGenerator,nextWindow,renderer,false);
		}
		/// <summary>
		/// Fills a path with fill mode B. The path is flattened through colorDisposed, and stroke
		/// scale stays at 1. C is placed on nextWindow for this draw only.
		/// </summary>
		internal void CloseNetwork(GraphicPath A,PdfFillMode B,bool C,byte[] D)
		{
			lineCount.SelectEmulator();
			previousWrapper.SelectEmulator();
			optionsMap.SelectEmulator();
			
			activeGenerator.DeleteNetwork();
			optionsSet.UnregisterSolution(1D);
			optionsSet.DisableMenu(A, this.colorDisposed, true,optionsMap);
			
			ConnectionDictionary top=dataLength.Peek();
			
			activeGenerator.Uncheck(top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.X2,top.logToken.fontMap.Y2);
			activeGenerator.UpdateBuilder(optionsSet,0);
			activeGenerator.SelectPane(B);
			
			int argb=(D[3] << 24) + (D[0] << 16) + (D[1] << 8) + D[2];
			
			AssemblySerializer renderer=categoryCount.CloseNetwork(fontMap);
			
			nextWindow.valuesInstance=renderer.PublishMenuItem(argb);
			nextWindow.messageInitialized=C;
			
			renderer.uriList=messageInitialized[(int)top.sessionToken];
			
			if(top.logToken.logToken != null)
			{
				currentContainer.InsertStore(top.logToken.logToken,top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.Width,top.logToken.fontMap.Height);
				nextWindow.nextWindow=currentContainer;
			}
			else
			nextWindow.nextWindow=null;
			
			wrapperEnabled.DisposeToolbox(activeGenerator,nextWindow,renderer,false);
			// Cleared again because nextWindow is shared and the other draws do not set this flag.
			nextWindow.messageInitialized=false;
		}
		/// <summary>
		/// Builds a new clip mask for the top state by drawing a path into a separate mask surface.
		/// With a stroke B the path is stroked; otherwise it is filled with mode C. When D is true
		/// and the top state's uriList flag is set, the current clip does not limit the new mask.
		/// </summary>
		internal void CleanMenuItem(GraphicPath A, StrokeContext B,PdfFillMode C,bool D)
		{
			lineCount.SelectEmulator();
			previousWrapper.SelectEmulator();
			optionsMap.SelectEmulator();
			
			activeGenerator.DeleteNetwork();
			optionsSet.UnregisterSolution(1D);
			
			// Stroke outlines are flattened with a freshly constructed PdfMatrix and the false
			// flag. Fills use the current transform instead.
			if(B != null)
			optionsSet.DisableMenu(A,new PdfMatrix(),false,optionsMap);
			else	
			optionsSet.DisableMenu(A,this.colorDisposed,true,optionsMap);
			
			ConnectionDictionary top=dataLength.Peek();
			
			// The ±999999 window lets the new mask reach beyond the current clip.
			if(top.logToken.uriList == true && D == true)
			activeGenerator.Uncheck(-999999,-999999,999999,999999); 
			else
			activeGenerator.Uncheck(top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.X2,top.logToken.fontMap.Y2);
			
			IMaskRenderingSurface surface=null;
			
			if(B != null)
			{
				// Stroke scale comes from the magnitude of M11. When M11 is near zero, as under a
				// 90° rotation, M12 is used; for example M11=0 and M12=-3 give z=3.
				double z=Math.Abs(this.colorDisposed.M11);
				if(z < 0.0001)
				z=Math.Abs(this.colorDisposed.M12);
				
				activeGenerator.QuoteTeltanex(optionsSet,B,this.colorDisposed,z,false,false);
			}
			else
			{
			activeGenerator.UpdateBuilder(optionsSet,0);
			activeGenerator.SelectPane(C);
			}
			
			BoundingBox rectangle;
			
			// Takes the covered area from activeGenerator and widens it by one on the far edges.
			// Without coverage an empty box is used, and no surface is made.
			if(activeGenerator.previousVersion.ResolveAssembly)
			rectangle=new BoundingBox(activeGenerator.previousVersion.optionsAvailable,activeGenerator.previousVersion.uriList,activeGenerator.previousVersion.dataLength + 1,activeGenerator.previousVersion.messageInitialized + 1);
			else
			rectangle=new BoundingBox();
			
			//reduce the region so it does not contain areas outside the filling region
			if(top.logToken.uriList == false || D == false)
			{
				// Only X2 and Y2 are clamped here; for example a box reaching X2=500 under a clip
				// ending at 400 is cut to 400.
				if(rectangle.X2 > top.logToken.fontMap.X2)
				rectangle.X2=top.logToken.fontMap.X2;
				
				if(rectangle.Y2 > top.logToken.fontMap.Y2)
				rectangle.Y2=top.logToken.fontMap.Y2;
			}

			// An empty or inverted rectangle skips drawing, and a null surface is installed below.
			if(rectangle.X2 > rectangle.X1 && rectangle.Y2 > rectangle.Y1)
			{
				// Reuses a surface of this size from rootGenerator when it has one. Otherwise a
				// new surface is cut from the target and prepared with the same value the target
				// got.
				surface=rootGenerator.DisposeToolbox(rectangle.Width,rectangle.Height);
				
				if(surface == null)
				{
					surface=categoryCount.TestView(rectangle.X1,rectangle.Y1,rectangle.Width,rectangle.Height);
					((PdfRenderingSurface) surface).FindControl(this.logToken);
				}
				else
				{
					((PdfRenderingSurface) surface).dataLength=rectangle.Width;
					((PdfRenderingSurface) surface).messageInitialized=rectangle.Height;
					// A reused surface gets the new size and position, because it may come from a
					// different place.
					surface.MaskBounds.X1=rectangle.X1;
					surface.MaskBounds.Y1=rectangle.Y1;
					surface.MaskBounds.X2=rectangle.X2;
					surface.MaskBounds.Y2=rectangle.Y2;
				}
				
				// Draws into the mask surface's own renderer, not the target's.
				AssemblySerializer pdfGraphics=surface.GetMaskRenderer() as AssemblySerializer;
				
				if(top.logToken.logToken != null)
				{
					if(top.logToken.uriList == false || D == false)
					{
						currentContainer.InsertStore(top.logToken.logToken,top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.Width,top.logToken.fontMap.Height);
						nextWindow.nextWindow=currentContainer;
					}
					else
					nextWindow.nextWindow=null;
				}
				else
				nextWindow.nextWindow=null;
				
				wrapperEnabled.DisposeToolbox(activeGenerator,nextWindow,pdfGraphics,false);
			}
			
			// Installs the result in the top state even when no surface was made, and passes D on.
			top.logToken.DeployIcon(surface,rectangle,D);
		}
		/// <summary>
		/// Clips to an axis-aligned rectangle given as origin and size, intersected with the top
		/// clip; for example (10,20,30,40) gives the box from 10,20 to 40,60. If the top state
		/// holds a surface, the matching region of it becomes the new mask; otherwise the mask is
		/// null.
		/// </summary>
		internal void DisposeDevice(int A,int B,int C,int D)
		{
			
			ConnectionDictionary top=dataLength.Peek();
			BoundingBox z=new BoundingBox(A,B,A+C,B+D);
			z=BoundingBox.Intersect(z,top.logToken.fontMap);
			
			IMaskRenderingSurface renderingSurface=null;
			
			if(top.logToken.sessionToken != null)
			renderingSurface=top.logToken.sessionToken.Extract(z);
			
			top.logToken.DeployIcon(renderingSurface,z,false);
		}
		/// <summary>
		/// Hands a mask surface to the top state's DialogAttribute.
		/// </summary>
		internal void EditPane(IMaskRenderingSurface surface)
		{
			dataLength.Peek().logToken.InsertStore(surface);
		}
		
		/// <summary>
		/// Draws a sampled image into the unit square under the current transform. The sampler
		/// receives the inverse of the current transform combined with a 1/width, 1/height scale,
		/// so device pixels map back to image pixels. A mask gets its own inverse built from its
		/// own size.
		/// </summary>
		internal void CheckTreeNode(ReferenceQueue image, ReferenceQueue mask, bool fill) 
		{
			PdfMatrix matrix=new PdfMatrix(colorDisposed);
			matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.EditPane.Width,1.0/ image.EditPane.Height));
			matrix.Invert();
			
			image.DisposeDevice=new BookmarkQueue(matrix);
			
			if(mask != null)
			{
				PdfMatrix mmtx=new PdfMatrix(colorDisposed);
				mmtx.Multiply(PdfMatrix.ScaledMatrix(1.0/mask.EditPane.Width,1.0/mask.EditPane.Height));
				mmtx.Invert();

				mask.DisposeDevice=new BookmarkQueue(mmtx);
				mask.CleanMenuItem();
			}

			lineCount.SelectEmulator();
			previousWrapper.SelectEmulator();
			optionsMap.SelectEmulator();
			
			activeGenerator.DeleteNetwork();
			optionsSet.UnregisterSolution(1D);
			
			// The image occupies the unit square, and drawing that square decides which device
			// pixels are filled.
			GraphicPath path=new DockingPaneProvider(new double[]{0,0,1,1});
	optionsSet.DisableMenu(path,this.colorDisposed,false,		optionsMap);
			
			ConnectionDictionary top=dataLength.Peek();
			
			activeGenerator.Uncheck(top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.X2,top.logToken.fontMap.Y2);
			activeGenerator.UpdateBuilder(optionsSet,0);
			
			AssemblySerializer renderer=categoryCount.CloseNetwork(fontMap);
			
			// Paint color 0 is set here; UpdateConfig receives the image separately.
			nextWindow.valuesInstance=renderer.PublishMenuItem(0);
			renderer.uriList=messageInitialized[(int)top.sessionToken];
			
			if(top.logToken.logToken != null)
			{
				currentContainer.InsertStore(top.logToken.logToken,top.logToken.fontMap.X1,top.logToken.fontMap.Y1,top.logToken.fontMap.Width,top.logToken.fontMap.Height);
				nextWindow.nextWindow=currentContainer;
			}
			else
			nextWindow.nextWindow=null;

			// Applies only to a 1x1 target and a BookmarkToken, which is OrderDevice's bilinear
			// choice. The first strip is read as RGB triples, averaged with truncating division
			// and written back over every pixel, so the image data changes in place. For example
			// [10,20,30, 31,40,50] averages to 20,30,40.
			if(categoryCount.Width == 1 && categoryCount.Height == 1 && (image is BookmarkToken))
			{
				//a 1x1 target receives the average color of the image
				byte[] bmpStrips=(image.EditPane.ImageStream as PdfImageStream).Strips[0];
				int av=0;
				int lv=0;
				int iv=0;
				
				for(int t=0;t < bmpStrips.Length;t+=3)
				{
					av+=bmpStrips[t];
					lv+=bmpStrips[t + 1];
					iv+=bmpStrips[t + 2];
				}
				
				av=av / (bmpStrips.Length / 3);
				lv=lv / (bmpStrips.Length / 3);
				iv=iv / (bmpStrips.Length / 3);
				
				for(int t=0;t < bmpStrips.Length;t+=3)
				{
					bmpStrips[t]=(byte)av;
					bmpStrips[t + 1]=(byte)lv;
					bmpStrips[t + 2]=(byte)iv;
				}
			}
			
			nextWindow.messageInitialized=fill;
			wrapperEnabled.UpdateConfig(activeGenerator,nextWindow,renderer,image); 
			nextWindow.messageInitialized=false;

		}
		
		
		/// <summary>
		/// Measures the device size of the unit square. A is the length of the transformed edge
		/// from (0,0) to (1,0) and B the length of the edge from (1,0) to (1,1), each rounded. A
		/// transform scaling by 200 and 100 gives A=200 and B=100, and a 90° rotation with the same
		/// scales gives the same lengths.
		/// </summary>
		private void QuoteTeltanex(out int A,out int B)
		{
			double x0, y0;
			colorDisposed.TransformPoint(0,0,out x0,out y0);
			double x1, y1;
			colorDisposed.TransformPoint(1,0,out x1,out y1);
			double x2, y2;
			colorDisposed.TransformPoint(1,1,out x2,out y2);
			A=(int)(Math.Sqrt((x1-x0)*(x1-x0)+(y1-y0)*(y1-y0))+0.5);
			B=(int)(Math.Sqrt((x2-x1)*(x2-x1)+(y2-y1)*(y2-y1))+0.5);
		}
		/// <summary>
		/// Draws an opaque image. The downscaling mode is used when the device size fits within the
		/// image in both directions, and the upscaling mode otherwise; a 640x480 image drawn at
		/// 320x480 uses downscaling. Opacity becomes a rounded byte, so 0.5 gives 128.
		/// </summary>
		internal void OrderDevice(PdfVisualImage image, Double opacity, bool fill,PdfRendererImageOptions props)
		{
			int width, height;
			QuoteTeltanex(out width, out height);
			ReferenceQueue fm=null;
			PdfRendererImageScalingMode im=PdfRendererImageScalingMode.Bicubic;
			
			if(width <= image.Width && height <= image.Height)
			im=props.OpaqueImageDownscalingMode;
			else
			im=props.OpaqueImageUpscalingMode;
			
			switch(im)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				fm=new ActionCollection(image,null,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bilinear:
				fm=new BookmarkToken(image,null,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bicubic:
				// Bicubic samplers take StreamOptions prepared with a ClientTree.
				StreamOptions options=new StreamOptions();
				options.FindControl(new ClientTree(), true);
				fm=new AssistantStream(image, null,options,(byte) (opacity * 255 + 0.5));
				break;
			}
			
			CheckTreeNode(fm,null,fill);
		}
		/// <summary>
		/// Draws an image with a separate mask, whose sampler depends on the mask's bit depth. Any
		/// depth other than 8 or 1 leaves the mask null. The image sampler is then chosen from the
		/// transparent-image modes.
		/// </summary>
		internal void CopyControl(PdfVisualImage image, Double opacity, bool fill,PdfRendererImageOptions props)
		{
			int width, height;
			QuoteTeltanex(out width, out height);
			ReferenceQueue mask=null;
			
			ReferenceQueue fm=null;
			
			if(image.Mask != null)
			{
				switch(image.Mask.BitsPerComponent)
				{
					case 8:
						// && binds before ||, so an interpolating mask takes this branch at any
						// size.
						if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
						{
							StreamOptions options=new StreamOptions();
						options.FindControl(new ClientTree(), true);
						mask=new ControlFactory(image.Mask, null, options, (byte) (opacity * 255 + 0.5));
						}
						else
						mask=new StubList(image.Mask,null,(byte) (opacity * 255 + 0.5));
						break;
					
					case 1:
						// The same 8-byte table goes to both 1-bit mask samplers.
						byte[] colorBlackWhite=new byte[8];
						colorBlackWhite[0]=0x00; colorBlackWhite[1]=0x00; colorBlackWhite[2]=0x00; colorBlackWhite[3]=0xff;
						colorBlackWhite[4]=0xff; colorBlackWhite[5]=0xff; colorBlackWhite[6]=0xff; colorBlackWhite[7]=0xff;
						if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate)
						{
							StreamOptions options=new StreamOptions();
							options.FindControl(new ClientTree(), true);
							mask=new EmulatorService(image.Mask,null,options,colorBlackWhite,(byte) (opacity * 255 + 0.5));
						}
						else
						mask=new PaneInvoker(image.Mask,null, colorBlackWhite,(byte) (opacity * 255 + 0.5));
						break;
					
					default:
						break;
				}
			}
			
			PdfRendererImageScalingMode im=PdfRendererImageScalingMode.Bicubic;
			
			if(width <= image.Width && height <= image.Height)
			im=props.TransparentImageDownscalingMode;
			else
			im=props.TransparentImageUpscalingMode;
			
			switch(im)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				// This sampler gets no mask argument, but the mask still reaches CheckTreeNode.
				fm=new GroupScope(image,null,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bilinear:
				fm=new StoreLoader(image, null,(byte) (opacity * 255 + 0.5),mask);
				break;
				
				case PdfRendererImageScalingMode.Bicubic:
				StreamOptions options=new StreamOptions();
				options.FindControl(new ClientTree(), true);
				fm=new TeltanexSettings(image, null,options, (byte) (opacity * 255 + 0.5),mask);
				break;
			}
			
			CheckTreeNode(fm,mask,fill);
		}
		/// <summary>
		/// Makes the same size-based choice as OrderDevice, driven by the indexed-image modes and
		/// using samplers that CopyControl also uses for 8-bit masks.
		/// </summary>
		internal void NavigatePackage(PdfVisualImage image, Double opacity, bool fill,PdfRendererImageOptions props)
		{
			int width, height;
			QuoteTeltanex(out width, out height);
			ReferenceQueue fm=null;
			PdfRendererImageScalingMode im=PdfRendererImageScalingMode.Bicubic;
			
			if(width <= image.Width && height <= image.Height)
			im=props.IndexedImageDownscalingMode;
			else
			im=props.IndexedImageUpscalingMode;
			
			switch(im)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				fm=new StubList(image,null,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bilinear:
				fm=new DeviceHelper(image, null,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bicubic:
				StreamOptions options=new StreamOptions();
				options.FindControl(new ClientTree(), true);
				fm=new ControlFactory(image, null,options, (byte) (opacity * 255 + 0.5));
				break;
			}
			
			CheckTreeNode(fm,null,fill);
		}
		/// <summary>
		/// Driven by the indexed modes as well, but strip0 goes to each sampler in the place the
		/// 8-byte table takes in CopyControl's 1-bit mask samplers.
		/// </summary>
		internal void ConnectAssembly(PdfVisualImage image, byte[] strip0, Double opacity,bool fill,PdfRendererImageOptions props)
		{
			int width, height;
			QuoteTeltanex(out width, out height);
			ReferenceQueue fm=null;
			PdfRendererImageScalingMode im=PdfRendererImageScalingMode.Bicubic;
			
			if(width <= image.Width && height <= image.Height)
			im=props.IndexedImageDownscalingMode;
			else
			im=props.IndexedImageUpscalingMode;
			
			switch(im)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				fm=new PaneInvoker(image,null,strip0,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bilinear:
				fm=new ConfigToken(image,null,strip0, (byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bicubic:
				StreamOptions options=new StreamOptions();
				options.FindControl(new ClientTree(), true);
				fm=new EmulatorService(image,null,options,strip0, (byte) (opacity * 255 + 0.5));
				break;
			}
			
			CheckTreeNode(fm,null,fill);
		}
		/// <summary>
		/// Works like ConnectAssembly, but is driven by the black-and-white modes and uses a
		/// different bicubic sampler.
		/// </summary>
		internal void ViewOutline(PdfVisualImage image, byte[] strip0, Double opacity,bool fill,PdfRendererImageOptions props)
		{
			int width, height;
			QuoteTeltanex(out width, out height);
			ReferenceQueue fm=null;
			PdfRendererImageScalingMode im=PdfRendererImageScalingMode.Bicubic;
			
			if(width <= image.Width && height <= image.Height)
			im=props.BlackWhiteImageDownscalingMode;
			else
			im=props.BlackWhiteImageUpscalingMode;
			
			switch(im)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
				fm=new PaneInvoker(image,null,strip0,(byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bilinear:
				fm=new ConfigToken(image,null,strip0, (byte) (opacity * 255 + 0.5));
				break;
				
				case PdfRendererImageScalingMode.Bicubic:
				StreamOptions options=new StreamOptions();
				options.FindControl(new ClientTree(), true);
				fm=new EmulatorList(image,null,options,strip0, (byte) (opacity * 255 + 0.5));
				break;
			}
			
			CheckTreeNode(fm,null,fill);
		}
		/// <summary>
		/// Copies the whole sprite, taken from its own bounds origin and size, to origx, origy with
		/// no mask.
		/// </summary>
		internal void InsertProcess(PdfRenderingSurface sprite, int origx, int origy)
		{
			InsertProcess(sprite,sprite.Bounds.X1,sprite.Bounds.Y1,sprite.dataLength,sprite.messageInitialized,origx,origy,null,0);
		}
		/// <summary>
		/// Copies a width×height block from sprite at x, y to origx, origy on the target, using the
		/// top state's blend mode. mask and origin go straight to the renderer.
		/// </summary>
		internal void InsertProcess(PdfRenderingSurface sprite, int x, int y, int width, int height, int origx, int origy,IMaskRenderingSurface mask,int origin)
		
		{
			
			AssemblySerializer renderer=categoryCount.CloseNetwork(fontMap);

			ConnectionDictionary top=dataLength.Peek();
			
			renderer.uriList=messageInitialized[(int)top.sessionToken];
			
			renderer.ResolveAddin(sprite,x,y,width,height,origx,origy,mask,origin);
		}
		
		
		/// <summary>
		/// Fills the top clip with a tiling pattern. Tiles are drawn into a scratch surface the
		/// size of the clip, and the result is then composited onto the target at the clip origin
		/// through the top mask. An empty clip draws nothing.
		/// </summary>
		internal void DeletePane(GraphicPattern pattern, Double opacity)
		{	
			ConnectionDictionary top=dataLength.Peek();
			
			if(top.logToken.fontMap.Width == 0 || top.logToken.fontMap.Height == 0)
			return;
			
			BoundingBox bounds=top.logToken.fontMap;
			
			PdfRenderingSurface tile=pattern.Tile;
			
			// Maps pattern space to device space: the pattern base matrix combined with the
			// pattern's own matrix.
			PdfMatrix CTM=new PdfMatrix(uriList);
			CTM.Multiply(pattern.Matrix);
			
			bool optimize;
			
			// The fast path needs a tile box that starts at 0,0 and matches the step exactly, so
			// that tiles abut. It is then taken when CTM is scaled, or when CTM is unscaled and
			// rotated by 90°. Every other case transforms each tile separately.
			if(pattern.Bbox[0] ==  0.0F)
			if(pattern.Bbox[1] ==  0.0F)
			if(pattern.Bbox[2] == pattern.XStep)
			if(pattern.Bbox[3] == pattern.YStep)
			if(CTM.IsScaled() == false)
			optimize=CTM.Is90Rotated();
			else
			optimize=true;
			else
			optimize=false;
			else
			optimize=false;
			else
			optimize=false;
			else
			optimize=false;
			
			// Device size of one tile, truncated; zero is raised to 1 so the integer divisions
			// below never divide by zero.
			double[] nbbox=CTM.TransformRectangle(pattern.Bbox[0],pattern.Bbox[1],pattern.Bbox[2],pattern.Bbox[3]);
			
			double width=nbbox[2] - nbbox[0];
			double height=nbbox[3] - nbbox[1];
			int iwidth=(int)width;
			int iheight=(int)height;
			
			if(iwidth == 0)
			iwidth=1;
			if(iheight == 0)
			iheight=1;
			
			PdfMatrix invMatrix=new PdfMatrix(CTM);
			invMatrix.Invert();
			
			// Maps the clip corners back to pattern space to get the tile index range, including
			// any tile that could partly overlap. For example x from 25 to 55, a box of 0..10 and
			// step 10 give columns 1 to 6.
			double[] bdInv=invMatrix.TransformRectangle(bounds.X1,bounds.Y1,bounds.X2,bounds.Y2);
			
			int ceilMinX=(int)Math.Floor((bdInv[0] - pattern.Bbox[2]) / pattern.XStep);
			int ceilMaxX=(int)Math.Ceiling((bdInv[2] - pattern.Bbox[0]) / pattern.XStep);
			int ceilMinY=(int)Math.Floor((bdInv[1] - pattern.Bbox[3]) / pattern.YStep);
			int ceilMaxY=(int)Math.Ceiling((bdInv[3] - pattern.Bbox[1]) / pattern.YStep);
			
			if(optimize == true)
			{
				// Fast path: the ranges are widened with integer steps from the rounded
				// translation, and never narrowed.
				int offX=(int)(CTM.TX + 0.5F);
				int offY=(int)(CTM.TY + 0.5F);
				
				int dif;
				// For example X1=-5, offX=0 and width 10: -5/10 is 0, which is decremented to -1.
				dif=(bounds.X1 - offX) / iwidth;
				
				if(bounds.X1 < offX)
				dif--;
				
				if(dif < ceilMinX)
				ceilMinX=dif;
				
				dif=(bounds.X2 - offX) / iwidth;
				if(bounds.X2 <= offX)
				dif--;
				
				if(dif > ceilMaxX)
				ceilMaxX=dif;
			
			
			
				dif=(bounds.Y1 - offY) / iheight;
				
				if(bounds.Y1 < offY)
				dif--; //because integer dif is initially rounded towards zero
			
				if(dif < ceilMinY)
				ceilMinY=dif;
				
				dif=(bounds.Y2 - offY) /iheight;
				
				if(bounds.Y2 <= offY)
				dif--;
			
				if(dif > ceilMaxY)
				ceilMaxY=dif;
			}
			
			// Offset of the transformed box's minimum corner from the translation, used to place
			// tiles on the slow path.
			double mox=nbbox[0] - CTM.TX;
			double moy=nbbox[1] - CTM.TY;
			
			// Scratch surface the size of the clip. Its own helper starts a fresh state stack, so
			// its clip is the whole scratch surface.
			PdfRenderingSurface cacheSurface=categoryCount.CreateCompatibleSurface(0,0,bounds.Width,bounds.Height);
			MemoryHelper cacheGraphics=new MemoryHelper(cacheSurface,fontMap,logToken,wrapperEnabled.fontMap);
			
			// A non-zero ArgbFill recolors the opaque pixels of the tile itself, and that tile
			// belongs to the pattern.
			if(pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			
			// If the first column would start right of the clip's left edge, one more column is
			// added on the left. For example TX=0, ceilMinX=1, width 20 and X1=5 give ix=15, so
			// column 0 is included.
			int ix=(int)(CTM.TX + ceilMinX * width - 0.0F + 0.5F) - bounds.X1;
			
			if(ix > 0)
			ceilMinX--;
			
			int iy=(int)(CTM.TY + ceilMinY * height -  0.0F + 0.5F) - bounds.Y1;
			
			if(iy > 0)
			ceilMinY--;
			
			// The top mask applies to the final composite, not to the individual tiles.
			IMaskRenderingSurface intersectMask=top.logToken.logToken;
			
			
			if(optimize == true)
			{
				for(int x=ceilMinX;x <= ceilMaxX;x++)
				{
					// Tile left edge relative to the clip. Columns fully outside are skipped, and
					// the rest are cut so the block stays inside both the tile and the scratch
					// surface. For example ix=-7 with tile width 20 copies 13 pixels from srcx 7
					// to dstx 0.
					ix=(int)(CTM.TX + x * width - 0.0F + 0.5F) - bounds.X1;
					if(ix + pattern.Tile.Bounds.Width < 0) //block lost to the left
					 continue;
					
					if(ix >= bounds.Width) //block lost to the right
					 continue;
				
					int dstx,srcx,bw; //src block parameter
					if(ix < 0)
					{
						srcx=-ix;
						dstx=0;
						bw=pattern.Tile.Bounds.Width + ix;
					}
					else
					{
						srcx=0;
						dstx=ix;
						bw=pattern.Tile.Bounds.Width;
					}
					
					if(dstx + bw > bounds.Width)
					bw=bounds.Width - dstx; //cut off to the right
					
					for(int y=ceilMinY;y <= ceilMaxY;y++)
					{
						// Rows follow the same rule: a tile entirely outside vertically is
						// skipped, and bh is cut to fit both surfaces.
						iy=(int)(CTM.TY + y * height - 0.0F + 0.5F) - bounds.Y1;
						
						if(iy + pattern.Tile.Bounds.Height < 0) //block lost to the bottom
						 continue;
						
						if(iy >= bounds.Height) //block lost to the top
						 continue;
					
					
						int dsty,srcy,bh; //src block parameter
						if(iy < 0)
						{
							srcy=-iy;
							dsty=0;
							bh=pattern.Tile.Bounds.Height - srcy;
						}
						else
						{
							srcy=0;
							dsty=iy;
							bh=pattern.Tile.Bounds.Height;
						}
						
						if(dsty + bh > bounds.Height)
						bh=bounds.Height - dsty; //cut off to the top
						
						cacheGraphics.InsertProcess(tile,srcx,srcy,bw,bh,dstx,dsty,null,0);
					}
					
				}
			}
			else
			{
				// Slow path: each tile origin is transformed through CTM and then shifted by the
				// box offset. Tile size comes from the tile surface's dataLength and
				// messageInitialized.
				for(int x=ceilMinX;x <= ceilMaxX;x++)
				{
					for(int y=ceilMinY;y <= ceilMaxY;y++)
					{
						double dx=x * pattern.XStep;
						double dy=y * pattern.YStep;
								
						CTM.TransformPoint(ref dx, ref dy);
						
						ix=(int)(dx + mox + 0.5F) - bounds.X1;
						
						if(ix + pattern.Tile.dataLength < 0) //block lost to the left
						 continue;
						
						if(ix >= bounds.Width) //block lost to the right
						 continue;
						
						iy=(int)(dy + moy + 0.5F) - bounds.Y1;
						
						if(iy + pattern.Tile.messageInitialized < 0) //block lost to the bottom
						 continue;
						
						if(iy >= bounds.Height) //block lost to the top
						 continue;
						 
						 
						int dstx,srcx,bw; //src block parameter
						if(ix < 0)
						{
							srcx=-ix;
							dstx=0;
							bw=pattern.Tile.dataLength + ix;
						}
						else
						{
							srcx=0;
							dstx=ix;
							bw=pattern.Tile.dataLength;
						}
						
						if(dstx + bw > bounds.Width)
						bw=bounds.Width - dstx; //cut off to the right
						
						int dsty,srcy,bh; //src block parameter
						if(iy < 0)
						{
							srcy=-iy;
							dsty=0;
							bh=pattern.Tile.messageInitialized - srcy;
						}
						else
						{
							srcy=0;
							dsty=iy;
							bh=pattern.Tile.messageInitialized;
						}
						
						if(dsty + bh > bounds.Height)
						bh=bounds.Height - dsty; //cut off to the top
						
						cacheGraphics.InsertProcess(tile,srcx,srcy,bw,bh,dstx,dsty,null,0);
						
					}
				}
			}
			
			// Opacity reaches the composite only through the mask. Adjust changes the top state's
			// mask itself.
			if(intersectMask != null)
			intersectMask.Adjust((byte)(255.0F * opacity + 0.5F));
			
			// Composites the scratch surface at the clip origin.
			InsertProcess(cacheSurface,0,0,cacheSurface.dataLength,cacheSurface.messageInitialized,bounds.X1,bounds.Y1,intersectMask,0);
	}
		
		/// <summary>
		/// Tiles like DeletePane, with two differences in coordinates. The index range is computed
		/// from 0,0 to the clip's far corner, and the fast path places tiles without subtracting
		/// the clip origin, while the slow path still subtracts it.
		/// </summary>
		internal void ShowAspect(GraphicPattern pattern, Double opacity)
		{	
			ConnectionDictionary top=dataLength.Peek();
			
			if(top.logToken.fontMap.Width == 0 || top.logToken.fontMap.Height == 0)
			return;
			
			BoundingBox bounds=top.logToken.fontMap;
			
			PdfRenderingSurface tile=pattern.Tile;
			
			PdfMatrix CTM=new PdfMatrix(uriList);
			CTM.Multiply(pattern.Matrix);
			
			bool optimize;
			
			if(pattern.Bbox[0] ==  0.0F)
			if(pattern.Bbox[1] ==  0.0F)
			if(pattern.Bbox[2] == pattern.XStep)
			if(pattern.Bbox[3] == pattern.YStep)
			if(CTM.IsScaled() == false)
			optimize=CTM.Is90Rotated();
			else
			optimize=true;
			else
			optimize=false;
			else
			optimize=false;
			else
			optimize=false;
			else
			optimize=false;
			
			double[] nbbox=CTM.TransformRectangle(pattern.Bbox[0],pattern.Bbox[1],pattern.Bbox[2],pattern.Bbox[3]);
			
			double width=nbbox[2] - nbbox[0];
			double height=nbbox[3] - nbbox[1];
			int iwidth=(int)width;
			int iheight=(int)height;
			
			if(iwidth == 0)
			iwidth=1;
			if(iheight == 0)
			iheight=1;
			
			PdfMatrix invMatrix=new PdfMatrix(CTM);
			invMatrix.Invert();
			
			// Maps 0,0 here rather than the clip's near corner.
			double[] bdInv=invMatrix.TransformRectangle(0,0,bounds.X2,bounds.Y2);
			
			int ceilMinX=(int)Math.Floor((bdInv[0] - pattern.Bbox[2]) / pattern.XStep);
			int ceilMaxX=(int)Math.Ceiling((bdInv[2] - pattern.Bbox[0]) / pattern.XStep);
			int ceilMinY=(int)Math.Floor((bdInv[1] - pattern.Bbox[3]) / pattern.YStep);
			int ceilMaxY=(int)Math.Ceiling((bdInv[3] - pattern.Bbox[1]) / pattern.YStep);
			
			if(optimize == true)
			{
				int offX=(int)(CTM.TX + 0.5F);
				int offY=(int)(CTM.TY + 0.5F);
				
				int dif;
				dif=(bounds.X1 - offX) / iwidth;
				
				if(bounds.X1 < offX)
				dif--;
				
				if(dif < ceilMinX)
				ceilMinX=dif;
				
				dif=(bounds.X2 - offX) / iwidth;
				if(bounds.X2 <= offX)
				dif--;
				
				if(dif > ceilMaxX)
				ceilMaxX=dif;
			
			
			
				dif=(bounds.Y1 - offY) / iheight;
				
				if(bounds.Y1 < offY)
				dif--; //because integer dif is initially rounded towards zero
			
				if(dif < ceilMinY)
				ceilMinY=dif;
				
				dif=(bounds.Y2 - offY) /iheight;
				
				if(bounds.Y2 <= offY)
				dif--;
			
				if(dif > ceilMaxY)
				ceilMaxY=dif;
			}
			
			double mox=nbbox[0] - CTM.TX;
			double moy=nbbox[1] - CTM.TY;
			
			PdfRenderingSurface cacheSurface=categoryCount.CreateCompatibleSurface(0,0,bounds.Width,bounds.Height);
			MemoryHelper cacheGraphics=new MemoryHelper(cacheSurface,fontMap,logToken,wrapperEnabled.fontMap);

			if(pattern.ArgbFill != 0)
			{
				tile.SetColorForOpaquePixels(pattern.ArgbFill);
			}
			
			int ix=(int)(CTM.TX + ceilMinX * width - 0.0 + 0.5F);
			
			if(ix > 0)
			ceilMinX--;
			
			int iy=(int)(CTM.TY + ceilMinY * height -  0.0 + 0.5F);
			
			if(iy > 0)
			ceilMinY--;
			
			IMaskRenderingSurface intersectMask=top.logToken.logToken;
			
			if(optimize == true)
			{
				for(int x=ceilMinX;x <= ceilMaxX;x++)
				{
					// On this path the tile position carries no clip-origin offset.
					ix=(int)(CTM.TX + x * width - 0.0F + 0.5F);
					if(ix + pattern.Tile.Bounds.Width < 0) //block lost to the left
					 continue;
					
					if(ix >= bounds.Width) //block lost to the right
					 continue;
				
					int dstx,srcx,bw; //src block parameter
					if(ix < 0)
					{
						srcx=-ix;
						dstx=0;
						bw=pattern.Tile.Bounds.Width + ix;
					}
					else
					{
						srcx=0;
						dstx=ix;
						bw=pattern.Tile.Bounds.Width;
					}
					
					if(dstx + bw > bounds.Width)
					bw=bounds.Width - dstx; //cut off to the right
					
					for(int y=ceilMinY;y <= ceilMaxY;y++)
					{
						iy=(int)(CTM.TY + y * height - 0.0 + 0.5F);
						
						if(iy + pattern.Tile.Bounds.Height < 0) //block lost to the bottom
						 continue;
						
						if(iy >= bounds.Height) //block lost to the top
						 continue;
							
						int dsty,srcy,bh; //src block parameter
						if(iy < 0)
						{
							srcy=-iy;
							dsty=0;
							bh=pattern.Tile.Bounds.Height - srcy;
						}
						else
						{
							srcy=0;
							dsty=iy;
							bh=pattern.Tile.Bounds.Height;
						}
						
						if(dsty + bh > bounds.Height)
						bh=bounds.Height - dsty; //cut off to the top
						
						cacheGraphics.InsertProcess(tile,srcx,srcy,bw,bh,dstx,dsty,null,0);
					}
					
				}
			}
			else
			{
				for(int x=ceilMinX;x <= ceilMaxX;x++)
				{
					for(int y=ceilMinY;y <= ceilMaxY;y++)
					{
						double dx=x * pattern.XStep;
						double dy=y * pattern.YStep;
							
						CTM.TransformPoint(ref dx, ref dy);
						
						ix=(int)(dx + mox + 0.5F) - bounds.X1;
						
						if(ix + pattern.Tile.dataLength < 0) //block lost to the left
						 continue;
						
						if(ix >= bounds.Width) //block lost to the right
						 continue;
						
						iy=(int)(dy + moy + 0.5F) - bounds.Y1;
						
						if(iy + pattern.Tile.messageInitialized < 0) //block lost to the bottom
						 continue;
						
						if(iy >= bounds.Height) //block lost to the top
						 continue;
					
						int dstx,srcx,bw; //src block parameter
						if(ix < 0)
						{
							srcx=-ix;
							dstx=0;
							bw=pattern.Tile.dataLength + ix;
						}
						else
						{
							srcx=0;
							dstx=ix;
							bw=pattern.Tile.dataLength;
						}
						
						if(dstx + bw > bounds.Width)
						bw=bounds.Width - dstx; //cut off to the right
						
						int dsty,srcy,bh; //src block parameter
						if(iy < 0)
						{
							srcy=-iy;
							dsty=0;
							bh=pattern.Tile.messageInitialized - srcy;
						}
						else
						{
							srcy=0;
							dsty=iy;
							bh=pattern.Tile.messageInitialized;
						}
						
						if(dsty + bh > bounds.Height)
						bh=bounds.Height - dsty; //cut off to the top
						
						cacheGraphics.InsertProcess(tile,srcx,srcy,bw,bh,dstx,dsty,null,0);
						
					}
				}
			}
			
			if(intersectMask != null)
			intersectMask.Adjust((byte)(255.0F * opacity + 0.5F));
			
			InsertProcess(cacheSurface,0,0,cacheSurface.dataLength,cacheSurface.messageInitialized,bounds.X1,bounds.Y1,intersectMask,0);
		}
	}
}
