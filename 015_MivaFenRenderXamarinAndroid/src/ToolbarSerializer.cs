/*
 * Keeps a stack of drawing states over one target surface and turns stroke, fill, image and
 * pattern requests into calls on helper objects that rasterise onto that surface. The constructor
 * seeds the stack with a base state whose boxes cover the whole surface. ChangeMemory pushes
 * tagged copies, and FindCommand pops back to a tag, clearing a popped group surface and handing
 * it to optionsID when it differs from the one beneath. The stroke, fill and image methods first
 * reset the shared helpers childUrl, lockToken, fontMap and addressSet, then rebuild a path in
 * activeLine and set addressSet's clip from the top state's box. They hand the work to
 * versionInstance, and most of them pick a blend entry from rootQuery by the state's blend mode.
 * The pattern methods draw tiles into a temporary surface through a nested instance and composite
 * the result back with CheckAspect.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolbarSerializer
	{
		/// <summary>
		/// Passed to lastSyncObject.FindCommand to get the renderer for each draw, and forwarded
		/// unchanged to nested instances built for patterns.
		/// </summary>
		private int rootSyncObject;

		/// <summary>
		/// Passed to ReduceTreeNode on the target surface and on each mask surface that
		/// CheckMenuItem creates.
		/// </summary>
		private int childReason;

		/// <summary>
		/// Only read and written through EditNetwork; nothing else in the class uses it.
		/// </summary>
		private object uriLength;

		/// <summary>
		/// Current transform used by every draw; ResolveImage rebuilds it from colorToken and the
		/// matrix it is given.
		/// </summary>
		private PdfMatrix timerList;

		/// <summary>
		/// Base matrix that BatchBuildSelection replaces and ResolveImage starts from; exposed
		/// read-only as ListServer.
		/// </summary>
		private PdfMatrix colorToken;

		/// <summary>
		/// Matrix set by InsertProcess and placed in front of each pattern's own matrix in
		/// RegisterClient and AddAction.
		/// </summary>
		private PdfMatrix categoryID;

		/// <summary>
		/// State stack; FindCommand pops only while more than one entry remains, so Peek always
		/// finds at least the base state pushed by the constructor.
		/// </summary>
		private Stack<OutlineSite> logDisposed;

		/// <summary>
		/// Sixteen blend entries indexed by the integer value of a state's blend mode; slots 0, 13,
		/// 14 and 15 each get their own ConditionCollection instance.
		/// </summary>
		private RegistryTree[] rootQuery;

		/// <summary>
		/// Options object reused by every draw: windowMap gets the AttachControl result, idPosition
		/// gets filterSet or null, and rootQuery is a flag that is set only around a single call.
		/// </summary>
		private ViewOptions idPosition;

		/// <summary>
		/// Reused for each draw and refilled from the top state's mask and clip box before it is
		/// attached to idPosition.
		/// </summary>
		private FunctionStream filterSet;

		/// <summary>
		/// windowMap wraps this object and addressSet wraps windowMap, so clearing these three at
		/// the start of a draw resets one chain of shared state.
		/// </summary>
		private EmulatorConverter childUrl;

		private OptionsList windowMap;

		private PageInfo lockToken;

		private ResourceEventArgs fontMap;

		/// <summary>
		/// Built over lockToken with a starting value of 1.0; each draw resets it with
		/// ClearMenuItem before loading a new path.
		/// </summary>
		private ConditionProvider activeLine;

		private QueueTree addressSet;

		/// <summary>
		/// Built from the int array given to the constructor; its rootSyncObject is passed on when
		/// nested instances are created for pattern tiles.
		/// </summary>
		private AspectType versionInstance;

		/// <summary>
		/// Receives group surfaces discarded by FindCommand, and CheckMenuItem asks it for a mask
		/// surface of a given size before it creates a new one.
		/// </summary>
		private GroupToken optionsID;

		private PdfRenderingSurface lastSyncObject;

		/// <summary>
		/// The parameter names shift by one field: the surface goes to lastSyncObject, the second
		/// argument to the rootSyncObject field and the third to the childReason field.
		/// </summary>
		internal ToolbarSerializer(PdfRenderingSurface rootSyncObject, int childReason, int uriLength, int[] timerList)
		{
			lastSyncObject = rootSyncObject;
			this.rootSyncObject = childReason;
			this.childReason = uriLength;

			this.timerList = new PdfMatrix();
			colorToken = new PdfMatrix();
			categoryID = new PdfMatrix();

			idPosition = new ViewOptions();
			childUrl = new EmulatorConverter();
			windowMap = new OptionsList(childUrl);
			lockToken = new PageInfo();
			fontMap = new ResourceEventArgs();
			activeLine = new ConditionProvider(1.0, lockToken);
			addressSet = new QueueTree(windowMap);
			versionInstance = new AspectType(timerList);
			filterSet = new FunctionStream();
			optionsID = new GroupToken();
			logDisposed = new Stack<OutlineSite>();

			// The surface is given the same value that later goes to new mask surfaces, before any
			// state refers to it.
			rootSyncObject.ReduceTreeNode(uriLength);

			OutlineSite featureSet = new OutlineSite();
			// Both boxes of the base state start as the full surface bounds, so the first clip and
			// the group box both cover the whole target.
			featureSet.childReason = new MethodLoader() { timerList = new BoundingBox(rootSyncObject.Bounds), rootSyncObject = new BoundingBox(rootSyncObject.Bounds) };
			logDisposed.Push(featureSet);

			// The table is indexed by casting a blend mode to int, so every blend mode used must
			// have a value from 0 to 15 or the lookup throws.
			rootQuery = new RegistryTree[16];
			rootQuery[0] = new ConditionCollection();
			rootQuery[1] = new EmulatorService();
			rootQuery[2] = new ActionLayout();
			rootQuery[3] = new MethodSettings();
			rootQuery[4] = new StreamEditor();
			rootQuery[5] = new TemplateService();
			rootQuery[6] = new ServerContext();
			rootQuery[7] = new PackageHelper();
			rootQuery[8] = new LineLoader();
			rootQuery[9] = new StoreLayout();
			rootQuery[10] = new DomainList();
			rootQuery[11] = new ContextEditor();
			rootQuery[12] = new PathToken();
			rootQuery[13] = new ConditionCollection();
			rootQuery[14] = new ConditionCollection();
			rootQuery[15] = new ConditionCollection();
		}

		internal object EditNetwork
		{
			get { return uriLength; }
			set { uriLength = value; }
		}

		internal PdfMatrix ListServer
		{
			get { return colorToken; }
		}

		internal PdfRenderingSurface CloneLine
		{
			get { return lastSyncObject; }
		}

		/// <summary>
		/// Returns the top state's mask surface, or null when that state has none.
		/// </summary>
		internal IMaskRenderingSurface ConnectCommand()
		{
			OutlineSite optionsMap = logDisposed.Peek();
			if (optionsMap.childReason.childReason == null)
			{
				return null;
			}

			return optionsMap.childReason.childReason;
		}

		/// <summary>
		/// Starts from a fresh copy of the base matrix every time, so repeated calls do not
		/// compound; the result depends on the last BatchBuildSelection.
		/// </summary>
		internal void ResolveImage(PdfMatrix rootSyncObject)
		{
			timerList.UpdateFrom(colorToken);
			timerList.Multiply(rootSyncObject);
		}

		/// <summary>
		/// Only the base matrix changes here; the transform used for drawing stays the same until
		/// ResolveImage runs again.
		/// </summary>
		internal void BatchBuildSelection(PdfMatrix rootSyncObject)
		{
			colorToken = new PdfMatrix(rootSyncObject);
		}

		internal void InsertProcess(PdfMatrix rootSyncObject)
		{
			categoryID = new PdfMatrix(rootSyncObject);
		}

		/// <summary>
		/// Writes the top state's clip box as origin and size through the four ref parameters.
		/// </summary>
		internal void FormatDatabase(ref int rootSyncObject, ref int childReason, ref int uriLength, ref int timerList)
		{
			OutlineSite featureSet = logDisposed.Peek();

			rootSyncObject = featureSet.childReason.rootSyncObject.X1;
			childReason = featureSet.childReason.rootSyncObject.Y1;
			uriLength = featureSet.childReason.rootSyncObject.Width;
			timerList = featureSet.childReason.rootSyncObject.Height;
		}

		internal void BatchBuildConfig(byte rootSyncObject, byte childReason, byte uriLength, byte timerList)
		{
			lastSyncObject.Clear(rootSyncObject, childReason, uriLength, timerList);
		}

		/// <summary>
		/// The new state starts as a copy of the current top, so its clip, mask and blend mode
		/// carry over until they are changed; the tag lets FindCommand pop back to it.
		/// </summary>
		internal void ChangeMemory(string rootSyncObject)
		{
			OutlineSite optionsMap = new OutlineSite(logDisposed.Peek());
			optionsMap.rootSyncObject = rootSyncObject;
			logDisposed.Push(optionsMap);
		}

		/// <summary>
		/// Sets the blend mode on the current top state in place, so it applies to later draws
		/// until that state is popped.
		/// </summary>
		internal void CloseTemplate(PdfBlendMode rootSyncObject)
		{
			OutlineSite featureSet = logDisposed.Peek();
			featureSet.uriLength = rootSyncObject;
		}

		internal PdfBlendMode FindMethod()
		{
			OutlineSite featureSet = logDisposed.Peek();
			return featureSet.uriLength;
		}

		/// <summary>
		/// With a tag, pops states until one carrying that tag has been popped or only the base is
		/// left. For a stack of base, A, B, C, a call with A's tag pops C, B and A in turn. A tag
		/// that is not found pops everything down to the base, and a null tag pops just one state.
		/// </summary>
		internal void FindCommand(string rootSyncObject)
		{
			if (logDisposed.Count > 1)
			{
				OutlineSite featureSet;

				if (rootSyncObject != null)
				{
					featureSet = logDisposed.Pop();
					while (featureSet.rootSyncObject != rootSyncObject && logDisposed.Count > 1)
					{
						featureSet = logDisposed.Pop();
					}
				}
				else
				{
					featureSet = logDisposed.Pop();
				}

				if (featureSet.childReason.uriLength != null)
				{
					// A popped group surface is cleared and passed to optionsID only when the new
					// top does not share it, so a surface inherited from the parent state is left
					// intact.
					if (featureSet.childReason.uriLength != logDisposed.Peek().childReason.uriLength)
					{
						(featureSet.childReason.uriLength as PdfRenderingSurface).Clear(0);
						optionsID.UpdateWindow(featureSet.childReason.uriLength);
					}
				}
			}
		}

		/// <summary>
		/// Stroking: the path is loaded with the stroke flag off, and the value that
		/// addressSet.ConnectMenu returns for the stroke is passed to versionInstance as its final
		/// argument.
		/// </summary>
		internal void ShowMemory(GraphicPath rootSyncObject, StrokeContext childReason, bool uriLength, byte[] timerList)
		{
			childUrl.FreeBitmap();
			lockToken.FreeBitmap();
			fontMap.FreeBitmap();
			addressSet.CloneLine();

			// The transform's expansion is clamped so it never falls below 1; for example 0.4
			// becomes 1.0 and 2.5 stays 2.5.
			double bas = this.timerList.Expansion;
			if (bas < 1.0)
			{
				bas = 1.0;
			}

			activeLine.ClearMenuItem(bas);
			activeLine.ResolveImage(rootSyncObject, false, fontMap);

			OutlineSite featureSet = logDisposed.Peek();

			// Rasterisation is limited to the top state's clip box, given as two corners.
			addressSet.ConnectCommand(featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.X2, featureSet.childReason.rootSyncObject.Y2);
			double wadsA = addressSet.ConnectMenu(activeLine, childReason, this.timerList, 1.0, false, uriLength);

			// Packs the four colour bytes with element 3 in the top eight bits, then elements 0, 1
			// and 2; for example {10, 20, 30, 255} gives 0xFF0A141E, which is a negative int
			// whenever element 3 is 128 or more.
			int colorB4 = (timerList[3] << 24) + (timerList[0] << 16) + (timerList[1] << 8) + timerList[2];
			StreamToken replaceRenderingSurface = lastSyncObject.FindCommand(this.rootSyncObject);
			idPosition.windowMap = replaceRenderingSurface.AttachControl(colorB4);
			// The blend entry is chosen from the top state's blend mode before drawing, so the
			// mode set by CloseTemplate applies here.
			replaceRenderingSurface.categoryID = rootQuery[(int)featureSet.uriLength];
			// With a mask on the top state, filterSet is refilled from that mask at the clip box's
			// origin and size; without one, any filter left over from an earlier draw is detached.
			if (featureSet.childReason.childReason != null)
			{
				filterSet.Replace(featureSet.childReason.childReason, featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.Width, featureSet.childReason.rootSyncObject.Height);
				idPosition.idPosition = filterSet;
			}
			else
			{
				idPosition.idPosition = null;
			}
			versionInstance.ListMethod(addressSet, idPosition, replaceRenderingSurface, false, wadsA);
		}

		/// <summary>
		/// Filling: the path is loaded through the current transform with the flag set to true, and
		/// the fill mode is given to addressSet after FindMethod.
		/// </summary>
		internal void DisconnectDockingPane(GraphicPath rootSyncObject, PdfFillMode childReason, bool uriLength, byte[] timerList)
		{
			childUrl.FreeBitmap();
			lockToken.FreeBitmap();
			fontMap.FreeBitmap();
			addressSet.CloneLine();

			activeLine.ClearMenuItem(1);
			activeLine.ConnectCommand(rootSyncObject, this.timerList, true, fontMap);

			OutlineSite featureSet = logDisposed.Peek();

			addressSet.ConnectCommand(featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.X2, featureSet.childReason.rootSyncObject.Y2);
			addressSet.FindMethod(activeLine, 0);
			addressSet.ListServer = childReason;

			int colorB4 = (timerList[3] << 24) + (timerList[0] << 16) + (timerList[1] << 8) + timerList[2];
			StreamToken replaceRenderingSurface = lastSyncObject.FindCommand(this.rootSyncObject);
			idPosition.windowMap = replaceRenderingSurface.AttachControl(colorB4);
			// The flag is set only for this call and reset right after it, so the next draw does
			// not inherit it.
			idPosition.rootQuery = uriLength;
			replaceRenderingSurface.categoryID = rootQuery[(int)featureSet.uriLength];
			if (featureSet.childReason.childReason != null)
			{
				filterSet.Replace(featureSet.childReason.childReason, featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.Width, featureSet.childReason.rootSyncObject.Height);
				idPosition.idPosition = filterSet;
			}
			else
			{
				idPosition.idPosition = null;
			}
			versionInstance.ListMethod(addressSet, idPosition, replaceRenderingSurface, false, 1.0);
			idPosition.rootQuery = false;
		}

		/// <summary>
		/// Renders into a mask surface covering the group box and then records that surface on the
		/// top state through CheckComponent. With a stroke context the path is loaded with a new
		/// matrix from the PdfMatrix constructor and stroked; without one it is filled under the
		/// current transform.
		/// </summary>
		internal void CheckMenuItem(GraphicPath rootSyncObject, StrokeContext childReason, PdfFillMode uriLength, bool timerList)
		{
			childUrl.FreeBitmap();
			lockToken.FreeBitmap();
			fontMap.FreeBitmap();
			addressSet.CloneLine();

			activeLine.ClearMenuItem(1.0);
			if (childReason != null)
			{
				activeLine.ConnectCommand(rootSyncObject, new PdfMatrix(), false, fontMap);
			}
			else
			{
				activeLine.ConnectCommand(rootSyncObject, this.timerList, true, fontMap);
			}

			OutlineSite featureSet = logDisposed.Peek();

			// The single & on two bools is a logical AND; only when both the state's flag and the
			// argument are true does rasterising use the fixed wide box instead of the clip box.
			if (featureSet.childReason.categoryID & timerList)
			{
				addressSet.ConnectCommand(-999999, -999999, 999999, 999999);
			}
			else
			{
				addressSet.ConnectCommand(featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.X2, featureSet.childReason.rootSyncObject.Y2);
			}


			double wadsA = 1.0;

			if (childReason != null)
			{
				// If M11 is below 0.0001, M12 is used as the stroke scale instead; for a matrix
				// with M11 = 0 and M12 = 2 the expansion becomes 2.
				double expansion = this.timerList.M11;
				if (expansion < 0.0001)
				{
					expansion = this.timerList.M12;
				}

				wadsA = addressSet.ConnectMenu(activeLine, childReason, this.timerList, expansion, false, false);
			}
			else
			{
				addressSet.FindMethod(activeLine, 0);
				addressSet.ListServer = uriLength;
			}

			IMaskRenderingSurface improvementForShallowSource = null;
			// When addressSet reports that it holds bounds, the far edges are placed one past the
			// stored values; stored values 10 and 19 give X1 = 10, X2 = 20 and a width of 10.
			// Otherwise a default box is used.
			BoundingBox tfSquareBounds = addressSet.previousCancel.FreeXmlFile ? new BoundingBox(addressSet.previousCancel.colorToken, addressSet.previousCancel.categoryID, addressSet.previousCancel.logDisposed + 1, addressSet.previousCancel.rootQuery + 1) : new BoundingBox();

			//description: group bbox intersect with surface bounds.
			if (!(featureSet.childReason.categoryID & timerList))
			{
				if (tfSquareBounds.X2 > featureSet.childReason.rootSyncObject.X2)
				{
					tfSquareBounds.X2 = featureSet.childReason.rootSyncObject.X2;
				}
				if (tfSquareBounds.Y2 > featureSet.childReason.rootSyncObject.Y2)
				{
					tfSquareBounds.Y2 = featureSet.childReason.rootSyncObject.Y2;
				}
			}

			// A mask surface is obtained and drawn only for a non-empty box; only the far edges
			// were clamped above, so X1 and Y1 can still lie outside the clip.
			if (tfSquareBounds.X2 > tfSquareBounds.X1 && tfSquareBounds.Y2 > tfSquareBounds.Y1)
			{
				// A surface from optionsID is reused with its bounds moved to the box, while a new
				// surface comes from the target and gets the same ReduceTreeNode value as the
				// target.
				improvementForShallowSource = optionsID.ListMethod(tfSquareBounds.Width, tfSquareBounds.Height);
				if (improvementForShallowSource == null)
				{
					improvementForShallowSource = lastSyncObject.InsertProcess(tfSquareBounds.X1, tfSquareBounds.Y1, tfSquareBounds.Width, tfSquareBounds.Height);
					(improvementForShallowSource as PdfRenderingSurface).ReduceTreeNode(this.childReason);
				}
				else
				{
					improvementForShallowSource.MaskBounds.X1 = tfSquareBounds.X1;
					improvementForShallowSource.MaskBounds.Y1 = tfSquareBounds.Y1;
					improvementForShallowSource.MaskBounds.X2 = tfSquareBounds.X2;
					improvementForShallowSource.MaskBounds.Y2 = tfSquareBounds.Y2;
				}
				StreamToken cmsTagSignature_RgbColorantOrderTag = improvementForShallowSource.GetMaskRenderer() as StreamToken;
				// The top state's mask is applied unless both flags are true, which is the same
				// case that used the fixed wide box.
				if (featureSet.childReason.childReason != null && (!featureSet.childReason.categoryID || !timerList))
				{
					filterSet.Replace(featureSet.childReason.childReason, featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.Width, featureSet.childReason.rootSyncObject.Height);
					idPosition.idPosition = filterSet;
				}
				else
				{
					idPosition.idPosition = null;
				}
				versionInstance.ListMethod(addressSet, idPosition, cmsTagSignature_RgbColorantOrderTag, false, wadsA);
			}

			// Called even when the box was empty, in which case the surface passed on is null.
			featureSet.childReason.CheckComponent(improvementForShallowSource, tfSquareBounds, timerList);
		}

		/// <summary>
		/// Takes a rectangle as origin plus size, turns it into corners, limits it to the top
		/// state's clip box and passes the matching part of the group surface, if any, to the top
		/// state.
		/// </summary>
		internal void PublishVector(int rootSyncObject, int childReason, int uriLength, int timerList)
		{
			OutlineSite featureSet = logDisposed.Peek();

			BoundingBox tfSquareBounds = new BoundingBox(rootSyncObject, childReason, rootSyncObject + uriLength, childReason + timerList);

			tfSquareBounds = BoundingBox.Intersect(tfSquareBounds, featureSet.childReason.rootSyncObject);

			IMaskRenderingSurface improvementForShallowSource = null;

			if (featureSet.childReason.uriLength != null)
			{
				improvementForShallowSource = featureSet.childReason.uriLength.Extract(tfSquareBounds);
			}

			featureSet.childReason.CheckComponent(improvementForShallowSource, tfSquareBounds, false);
		}

		/// <summary>
		/// Passes the given mask surface to the top state's Replace, so it affects only draws made
		/// while that state is on top.
		/// </summary>
		internal void HideVector(IMaskRenderingSurface rootSyncObject)
		{
			OutlineSite featureSet = logDisposed.Peek();
			featureSet.childReason.Replace(rootSyncObject);
		}

		/// <summary>
		/// Draws an image stream by filling the unit square under the current transform. Each
		/// stream gets the inverse of the transform combined with a 1/width, 1/height scale; a 200
		/// by 100 image gives scale factors of 0.005 and 0.01. The optional second stream gets its
		/// own matrix in the same way.
		/// </summary>
		internal void BuildDrive(ResourceStream rootSyncObject, ResourceStream childReason, bool uriLength)
		{
			PdfMatrix colorToken = new PdfMatrix(this.timerList);
			colorToken.Multiply(PdfMatrix.ScaledMatrix(1.0 / rootSyncObject.HideVector.Width, 1.0 / rootSyncObject.HideVector.Height));
			colorToken.Invert();

			rootSyncObject.PublishVector = new PackageLayout(colorToken);

			if (childReason != null)
			{
				PdfMatrix posterBlendAlpha = new PdfMatrix(this.timerList);
				posterBlendAlpha.Multiply(PdfMatrix.ScaledMatrix(1.0 / childReason.HideVector.Width, 1.0 / childReason.HideVector.Height));
				posterBlendAlpha.Invert();

				childReason.PublishVector = new PackageLayout(posterBlendAlpha);
				childReason.CheckMenuItem();
			}

			childUrl.FreeBitmap();
			lockToken.FreeBitmap();
			fontMap.FreeBitmap();
			addressSet.CloneLine();

			// The unit square from (0,0) to (1,1) is the shape that is filled; the image streams
			// supply the pixels.
			GraphicPath surfaceDataBounds = new ConnectionFactory(new double[] { 0.0, 0.0, 1.0, 1.0 });
			activeLine.ClearMenuItem(1.0);
			activeLine.ConnectCommand(surfaceDataBounds, this.timerList, false, fontMap);
			OutlineSite featureSet = logDisposed.Peek();

			addressSet.ConnectCommand(featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.X2, featureSet.childReason.rootSyncObject.Y2);
			addressSet.FindMethod(activeLine, 0);

			StreamToken replaceRenderingSurface = lastSyncObject.FindCommand(this.rootSyncObject);
			// Images pass colour 0 to AttachControl instead of a packed colour.
			idPosition.windowMap = replaceRenderingSurface.AttachControl(0);
			replaceRenderingSurface.categoryID = rootQuery[(int)featureSet.uriLength];
			if (featureSet.childReason.childReason != null)
			{
				filterSet.Replace(featureSet.childReason.childReason, featureSet.childReason.rootSyncObject.X1, featureSet.childReason.rootSyncObject.Y1, featureSet.childReason.rootSyncObject.Width, featureSet.childReason.rootSyncObject.Height);
				idPosition.idPosition = filterSet;
			}
			else
			{
				idPosition.idPosition = null;
			}

			// When the target is 1 by 1 and the stream is a ControlSite, the first strip is read
			// as RGB triplets and every triplet is set to the per-channel average. The triplets
			// (10,20,30) and (30,40,50) both become (20,30,40).
			if (lastSyncObject.Width == 1 && lastSyncObject.Height == 1 && rootSyncObject is ControlSite)
			{
				PdfVisualImage colorSpaceSingle = rootSyncObject.HideVector;
				byte[] era = (colorSpaceSingle.ImageStream as PdfImageStream).Strips[0];
				int redChannel = 0;
				int greenChannel = 0;
				int blueChannel = 0;
				for (int ird = 0; ird < era.Length; ird += 3)
				{
					redChannel += era[ird];
					greenChannel += era[ird + 1];
					blueChannel += era[ird + 2];
				}
				// Integer division truncates, so averages round down; channel sums 10 and 21 over
				// two triplets give 15 and 10.
				redChannel /= era.Length / 3;
				greenChannel /= era.Length / 3;
				blueChannel /= era.Length / 3;

				for (int ird = 0; ird < era.Length; ird += 3)
				{
					era[ird] = (byte)redChannel;
					era[ird + 1] = (byte)greenChannel;
					era[ird + 2] = (byte)blueChannel;
				}
			}

			// The flag is set only around the final call and cleared afterwards, as in
			// DisconnectDockingPane.
			idPosition.rootQuery = uriLength;
			versionInstance.UpdateWindow(addressSet, idPosition, replaceRenderingSurface, rootSyncObject);
			idPosition.rootQuery = false;
		}

		/// <summary>
		/// Measures one image unit in device pixels: the first output is the length of the
		/// transformed edge from (0,0) to (1,0), and the second is the length of the edge from
		/// (1,0) to (1,1), each rounded to the nearest integer. A transform that scales x by 300
		/// and y by 150 gives 300 and 150, and a rotation of that transform gives the same pair.
		/// </summary>
		private void ConnectMenu(out int rootSyncObject, out int childReason)
		{
			double x0, y0;
			this.timerList.TransformPoint(0, 0, out x0, out y0);

			double x1, y1;
			this.timerList.TransformPoint(1, 0, out x1, out y1);

			double x2, y2;
			this.timerList.TransformPoint(1, 1, out x2, out y2);

			rootSyncObject = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
			childReason = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
		}

		/// <summary>
		/// Chooses a sampler for an opaque image: the downscaling mode applies when the device size
		/// fits within the image in both dimensions, and the upscaling mode applies otherwise. A
		/// 100 by 100 image drawn at 50 by 50 downscales, while one drawn at 150 by 50 upscales
		/// because the width is larger. The Bicubic value set first is always replaced by one of
		/// the two options.
		/// </summary>
		internal void ReplaceAssistant(PdfVisualImage rootSyncObject, double childReason, bool uriLength, PdfRendererImageOptions timerList)
		{
			int colorToken;
			int rle;
			ConnectMenu(out colorToken, out rle);

			ResourceStream posterBlendAlpha = null;
			PdfRendererImageScalingMode simAdaptation = PdfRendererImageScalingMode.Bicubic;
			if (colorToken <= rootSyncObject.Width && rle <= rootSyncObject.Height)
			{
				simAdaptation = timerList.OpaqueImageDownscalingMode;
			}
			else
			{
				simAdaptation = timerList.OpaqueImageUpscalingMode;
			}

			switch (simAdaptation)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// Opacity becomes a byte rounded to nearest: 0.5 gives 127.5 + 0.5 = 128, and
					// 1.0 gives 255.
					posterBlendAlpha = new StreamSet(rootSyncObject, null, (byte)(childReason * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					posterBlendAlpha = new ControlSite(rootSyncObject, null, (byte)(childReason * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					StreamStream cmskMipProfileEnd;
					cmskMipProfileEnd = new StreamStream();
					// The bicubic samplers in this class all get a fresh StreamStream configured
					// the same way before they are constructed.
					cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
					posterBlendAlpha = new DatabaseDesigner(rootSyncObject, null, cmskMipProfileEnd, (byte)(childReason * 255.0 + 0.5));
					break;
			}

			BuildDrive(posterBlendAlpha, null, uriLength);
		}

		/// <summary>
		/// Handles an image with a soft mask: it builds a mask stream from the image's Mask
		/// according to its bits per component, then a main stream from the transparent-image
		/// scaling modes. Both streams go to BuildDrive, which gives each one its own inverse
		/// matrix.
		/// </summary>
		internal void QuoteClient(PdfVisualImage rootSyncObject, double childReason, bool uriLength, PdfRendererImageOptions timerList)
		{
			int colorToken;
			int rle;
			ConnectMenu(out colorToken, out rle);

			ResourceStream posterBlendAlpha = null;
			ResourceStream cmsNamedColorProfileOffset = null;

			if (rootSyncObject.Mask != null)
			{
				// Only masks with 1 or 8 bits per component get a mask stream; any other depth
				// leaves it null, and the image is drawn without one.
				int simAdaptation = rootSyncObject.Mask.BitsPerComponent;
				switch (simAdaptation)
				{
					case 1:
						byte[] cmskMipProfileImageSrgbD50 = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
						// The smoother mask sampler is used when the device size fits within the
						// mask, or whenever the mask asks for interpolation; the other sampler is
						// used only when the device size exceeds the mask and interpolation is
						// off.
						if ((colorToken <= rootSyncObject.Mask.Width && rle <= rootSyncObject.Mask.Height) || rootSyncObject.Mask.Interpolate)
						{
							StreamStream cmskMipProfileEnd;
							cmskMipProfileEnd = new StreamStream();
							cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
							cmsNamedColorProfileOffset = new MemoryEditor(rootSyncObject.Mask, null, cmskMipProfileEnd, cmskMipProfileImageSrgbD50, (byte)(childReason * 255.0 + 0.5));
						}
						else
						{
							cmsNamedColorProfileOffset = new ImageLayout(rootSyncObject.Mask, null, cmskMipProfileImageSrgbD50, (byte)(childReason * 255.0 + 0.5));
						}
						break;
					case 8:
						if ((colorToken <= rootSyncObject.Mask.Width && rle <= rootSyncObject.Mask.Height) || rootSyncObject.Mask.Interpolate)
						{
							StreamStream cmskMipProfileEnd;
							cmskMipProfileEnd = new StreamStream();
							cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
							cmsNamedColorProfileOffset = new ToolbarDesigner(rootSyncObject.Mask, null, cmskMipProfileEnd, (byte)(childReason * 255.0 + 0.5));
						}
						else
						{
							cmsNamedColorProfileOffset = new ActivityResolver(rootSyncObject.Mask, null, (byte)(childReason * 255.0 + 0.5));
						}
						break;
				}
			}

			PdfRendererImageScalingMode cmsNamedColorProfileEnd = PdfRendererImageScalingMode.Bicubic;
			if (colorToken <= rootSyncObject.Width && rle <= rootSyncObject.Height)
			{
				cmsNamedColorProfileEnd = timerList.TransparentImageDownscalingMode;
			}
			else
			{
				cmsNamedColorProfileEnd = timerList.TransparentImageUpscalingMode;
			}

			switch (cmsNamedColorProfileEnd)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					// The nearest-neighbour variant is built without the mask stream, while the
					// bilinear and bicubic variants take it as an argument.
					posterBlendAlpha = new Directory(rootSyncObject, null, (byte)(childReason * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					posterBlendAlpha = new ComponentManager(rootSyncObject, null, (byte)(childReason * 255.0 + 0.5), cmsNamedColorProfileOffset);
					break;
				case PdfRendererImageScalingMode.Bicubic:
					StreamStream cmskMipProfileEnd;
					cmskMipProfileEnd = new StreamStream();
					cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
					posterBlendAlpha = new TemplateResolver(rootSyncObject, null, cmskMipProfileEnd, (byte)(childReason * 255.0 + 0.5), cmsNamedColorProfileOffset);
					break;
			}

			BuildDrive(posterBlendAlpha, cmsNamedColorProfileOffset, uriLength);
		}

		/// <summary>
		/// Same choice as ReplaceAssistant, but it uses the indexed-image scaling modes and indexed
		/// samplers.
		/// </summary>
		internal void AllocateBookmark(PdfVisualImage rootSyncObject, double childReason, bool uriLength, PdfRendererImageOptions timerList)
		{
			int colorToken;
			int rle;
			ConnectMenu(out colorToken, out rle);

			ResourceStream colorTransformer = null;
			PdfRendererImageScalingMode cmsTagSignature_RgbColorantOrderTag = PdfRendererImageScalingMode.Bicubic;
			if (colorToken <= rootSyncObject.Width && rle <= rootSyncObject.Height)
			{
				cmsTagSignature_RgbColorantOrderTag = timerList.IndexedImageDownscalingMode;
			}
			else
			{
				cmsTagSignature_RgbColorantOrderTag = timerList.IndexedImageUpscalingMode;
			}

			switch (cmsTagSignature_RgbColorantOrderTag)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					colorTransformer = new ActivityResolver(rootSyncObject, null, (byte)(childReason * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					colorTransformer = new StoreStream(rootSyncObject, null, (byte)(childReason * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					StreamStream cmskMipProfileEnd;
					cmskMipProfileEnd = new StreamStream();
					cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
					colorTransformer = new ToolbarDesigner(rootSyncObject, null, cmskMipProfileEnd, (byte)(childReason * 255.0 + 0.5));
					break;
			}

			BuildDrive(colorTransformer, null, uriLength);
		}

		/// <summary>
		/// Like AllocateBookmark, but it passes the byte array argument to each sampler and takes
		/// opacity from the third argument; the fourth argument is the flag given to BuildDrive.
		/// </summary>
		internal void ReplaceDirectory(PdfVisualImage rootSyncObject, byte[] childReason, double uriLength, bool timerList, PdfRendererImageOptions colorToken)
		{
			int categoryID;
			int logDisposed;
			ConnectMenu(out categoryID, out logDisposed);

			ResourceStream posterBlendAlpha = null;
			PdfRendererImageScalingMode simAdaptation = PdfRendererImageScalingMode.Bicubic;
			if (categoryID <= rootSyncObject.Width && logDisposed <= rootSyncObject.Height)
			{
				simAdaptation = colorToken.IndexedImageDownscalingMode;
			}
			else
			{
				simAdaptation = colorToken.IndexedImageUpscalingMode;
			}

			switch (simAdaptation)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					posterBlendAlpha = new ImageLayout(rootSyncObject, null, childReason, (byte)(uriLength * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					posterBlendAlpha = new BitmapStream(rootSyncObject, null, childReason, (byte)(uriLength * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					StreamStream cmskMipProfileEnd;
					cmskMipProfileEnd = new StreamStream();
					cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
					posterBlendAlpha = new MemoryEditor(rootSyncObject, null, cmskMipProfileEnd, childReason, (byte)(uriLength * 255.0 + 0.5));
					break;
			}

			BuildDrive(posterBlendAlpha, null, timerList);
		}

		/// <summary>
		/// Same as ReplaceDirectory except that it uses the black-and-white scaling modes and a
		/// different bicubic sampler type.
		/// </summary>
		internal void PrintConfig(PdfVisualImage rootSyncObject, byte[] childReason, double uriLength, bool timerList, PdfRendererImageOptions colorToken)
		{
			int categoryID;
			int logDisposed;
			ConnectMenu(out categoryID, out logDisposed);

			ResourceStream posterBlendAlpha = null;
			PdfRendererImageScalingMode simAdaptation = PdfRendererImageScalingMode.Bicubic;
			if (categoryID <= rootSyncObject.Width && logDisposed <= rootSyncObject.Height)
			{
				simAdaptation = colorToken.BlackWhiteImageDownscalingMode;
			}
			else
			{
				simAdaptation = colorToken.BlackWhiteImageUpscalingMode;
			}

			switch (simAdaptation)
			{
				case PdfRendererImageScalingMode.NearestNeighbour:
					posterBlendAlpha = new ImageLayout(rootSyncObject, null, childReason, (byte)(uriLength * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bilinear:
					posterBlendAlpha = new BitmapStream(rootSyncObject, null, childReason, (byte)(uriLength * 255.0 + 0.5));
					break;
				case PdfRendererImageScalingMode.Bicubic:
					StreamStream cmskMipProfileEnd;
					cmskMipProfileEnd = new StreamStream();
					cmskMipProfileEnd.DeleteEditor(new SymbolDesigner(), true);
					posterBlendAlpha = new DomainInfo(rootSyncObject, null, cmskMipProfileEnd, childReason, (byte)(uriLength * 255.0 + 0.5));
					break;
			}

			BuildDrive(posterBlendAlpha, null, timerList);
		}

		/// <summary>
		/// Copies a whole surface, starting at its own bounds origin, to the given destination
		/// point with no mask.
		/// </summary>
		internal void CheckAspect(PdfRenderingSurface rootSyncObject, int childReason, int uriLength)
		{
			CheckAspect(rootSyncObject, rootSyncObject.Bounds.X1, rootSyncObject.Bounds.Y1, rootSyncObject.Width, rootSyncObject.Height, childReason, uriLength, null, 0);
		}

		/// <summary>
		/// The arguments are source surface, source offset, size, destination point, mask and a
		/// final int; the renderer takes the top state's blend entry before the copy.
		/// </summary>
		internal void CheckAspect(PdfRenderingSurface rootSyncObject, int childReason, int uriLength, int timerList, int colorToken, int categoryID, int logDisposed, IMaskRenderingSurface rootQuery, int idPosition)
		{
			StreamToken replaceRenderingSurface = lastSyncObject.FindCommand(this.rootSyncObject);

			OutlineSite featureSet = this.logDisposed.Peek();

			replaceRenderingSurface.categoryID = this.rootQuery[(int)featureSet.uriLength];
			replaceRenderingSurface.CloneDockingPane(rootSyncObject, childReason, uriLength, timerList, colorToken, categoryID, logDisposed, rootQuery, idPosition);
		}

		/// <summary>
		/// Fills the clip with a tiled pattern. It does nothing when the clip box has zero width or
		/// height. Otherwise it works out which tile indices can touch the clip, draws each visible
		/// tile into a temporary surface the size of the clip, and then composites that surface at
		/// the clip's origin, with the opacity applied through the state's mask.
		/// </summary>
		internal void RegisterClient(GraphicPattern rootSyncObject, double childReason)
		{
			OutlineSite featureSet = logDisposed.Peek();
			if (featureSet.childReason.rootSyncObject.Width == 0 || featureSet.childReason.rootSyncObject.Height == 0)
			{
				return;
			}

			BoundingBox blendProcTemplate = featureSet.childReason.rootSyncObject;
			PdfRenderingSurface pattern_Tile = rootSyncObject.Tile;
			PdfMatrix pattern_Matrix = new PdfMatrix(categoryID);
			pattern_Matrix.Multiply(rootSyncObject.Matrix);

			// Tiles count as simple when the pattern box starts at the origin, equals one step and
			// the matrix only scales or rotates by 90 degrees; such tiles can be placed by
			// whole-pixel steps.
			bool isSimple = false;
			if (rootSyncObject.Bbox[0] == 0 && rootSyncObject.Bbox[1] == 0)
			{
				if (rootSyncObject.Bbox[2] == rootSyncObject.XStep && rootSyncObject.Bbox[3] == rootSyncObject.YStep)
				{
					if (pattern_Matrix.IsScaled() || pattern_Matrix.Is90Rotated())
					{
						isSimple = true;
					}
				}
			}

			//pre-calc
			double[] wabc = pattern_Matrix.TransformRectangle(rootSyncObject.Bbox[0], rootSyncObject.Bbox[1], rootSyncObject.Bbox[2], rootSyncObject.Bbox[3]);

			// Despite its name, this is the tile's device width; logMenu is the device height.
			double itemHeight = wabc[2] - wabc[0];
			double logMenu = wabc[3] - wabc[1];

			// The device tile size is truncated to int and forced to at least 1, so the integer
			// divisions below never divide by zero.
			int normalContext = (int)itemHeight;
			int signatureCount = (int)logMenu;
			if (normalContext == 0)
			{
				normalContext = 1;
			}

			if (signatureCount == 0)
			{
				signatureCount = 1;
			}

			// associates the pattern coordinate system with the device coordinate system
			PdfMatrix profileL_B = new PdfMatrix(pattern_Matrix);
			// The inverted matrix maps the clip box back into pattern space, where tile indices
			// are counted.
			profileL_B.Invert();
			double[] wabd = profileL_B.TransformRectangle(blendProcTemplate.X1, blendProcTemplate.Y1, blendProcTemplate.X2, blendProcTemplate.Y2);

			//note: indexes in pattern space coordinates. BBox may be in fractional values.
			int horScreenStep1 = (int)Math.Floor((wabd[0] - rootSyncObject.Bbox[2]) / rootSyncObject.XStep);
			// Tile index ranges are widened by one box size on each side; a pattern-space clip
			// from 0 to 100 with Bbox 0 to 10 and XStep 10 gives indices from floor(-10/10) = -1
			// to ceil(100/10) = 10.
			int horScreenStep2 = (int)Math.Ceiling((wabd[2] - rootSyncObject.Bbox[0]) / rootSyncObject.XStep);
			int verScreenStep1 = (int)Math.Floor((wabd[1] - rootSyncObject.Bbox[3]) / rootSyncObject.YStep);
			int verScreenStep2 = (int)Math.Ceiling((wabd[3] - rootSyncObject.Bbox[1]) / rootSyncObject.YStep);

			if (isSimple)
			{
				int x0 = (int)(pattern_Matrix.TX + 0.5);
				int y0 = (int)(pattern_Matrix.TY + 0.5);

				// C# integer division truncates toward zero, so the decrement makes negative
				// offsets round down; X1 = -5, x0 = 0 and a tile width of 10 give 0, then -1. An
				// exact negative multiple is stepped one extra index, and the loop's bounds checks
				// skip that tile.
				int idx1 = (blendProcTemplate.X1 - x0) / normalContext;
				if (blendProcTemplate.X1 < x0)
				{
					idx1--;
				}
				if (idx1 < horScreenStep1)
				{
					horScreenStep1 = idx1;
				}

				// The far edge uses <= because X2 itself lies outside the box, so an edge that
				// falls exactly on x0 belongs to the previous tile.
				int idx2 = (blendProcTemplate.X2 - x0) / normalContext;
				if (blendProcTemplate.X2 <= x0)
				{
					idx2--;
				}
				if (idx2 > horScreenStep2)
				{
					horScreenStep2 = idx2;
				}

				int idy1 = (blendProcTemplate.Y1 - y0) / signatureCount;
				if (blendProcTemplate.Y1 < y0)
				{
					idy1--;
				}
				if (idy1 < verScreenStep1)
				{
					verScreenStep1 = idy1;
				}

				int idy2 = (blendProcTemplate.Y2 - y0) / signatureCount;
				if (blendProcTemplate.Y2 <= y0)
				{
					idy2--;
				}
				if (idy2 > verScreenStep2)
				{
					verScreenStep2 = idy2;
				}
			}

			// Offset between the transformed box's corner and the matrix translation, added to
			// each transformed tile position in the general loop.
			double tX = wabc[0] - pattern_Matrix.TX;
			double tY = wabc[1] - pattern_Matrix.TY;

			// The temporary surface starts at (0,0) and has the clip's size, so tile positions
			// below are measured relative to the clip's top-left corner.
			PdfRenderingSurface tmpSurface = lastSyncObject.CreateCompatibleSurface(0, 0, blendProcTemplate.Width, blendProcTemplate.Height);
			// The nested instance shares this instance's selector and mask values but has its own
			// state stack and transform, so drawing tiles does not touch this instance's states.
			ToolbarSerializer renderer = new ToolbarSerializer(tmpSurface, this.rootSyncObject, this.childReason, versionInstance.rootSyncObject);

			// A non-zero fill colour is written into the tile's opaque pixels before any tile is
			// copied, so every copy shows the recoloured tile.
			if (rootSyncObject.ArgbFill != 0)
			{
				pattern_Tile.SetColorForOpaquePixels(rootSyncObject.ArgbFill);
			}

			// If the first tile starts to the right of the clip's left edge, the range begins one
			// index earlier so that the strip on the left is covered; with TX = 3, a first index
			// of 0 and X1 = 0, the offset is 3 and the first index becomes -1.
			int idxTmp = (int)(pattern_Matrix.TX + horScreenStep1 * itemHeight + 0.5) - blendProcTemplate.X1;

			if (idxTmp > 0)
			{
				horScreenStep1--;
			}

			int idyTmp = (int)(pattern_Matrix.TY + verScreenStep1 * logMenu + 0.5) - blendProcTemplate.Y1;

			if (idyTmp > 0)
			{
				verScreenStep1--;
			}

			// The mask is read now and applied only to the final composite, not to each tile.
			IMaskRenderingSurface replaceMask = featureSet.childReason.childReason;

			int dx1;
			int dx2;
			int dy1;
			int dy2;
			int offsetX;
			int offsetY;

			//optimized shallow inner loops

			if (isSimple)
			{
				for (int hs = horScreenStep1; hs <= horScreenStep2; ++hs)
				{
					// Tiles are placed by adding whole multiples of the device tile width to the
					// translation, with no per-tile transform; a tile that ends left of the clip
					// or starts at or past its width is skipped.
					idxTmp = (int)(pattern_Matrix.TX + hs * itemHeight + 0.5) - blendProcTemplate.X1;
					if (idxTmp + rootSyncObject.Tile.Bounds.Width < 0 || idxTmp >= blendProcTemplate.Width)
					{
						continue;
					}
					// A tile that starts left of the clip is cropped on the source side; at -4
					// with a tile width of 10, it copies from source offset 4, for 6 pixels, to
					// destination 0.
					if (idxTmp < 0)
					{
						offsetX = -idxTmp;
						dx1 = 0;
						dx2 = rootSyncObject.Tile.Bounds.Width + idxTmp;
					}
					else
					{
						offsetX = 0;
						dx1 = idxTmp;
						dx2 = rootSyncObject.Tile.Bounds.Width;
					}
					// The copy width is cut back so it never runs past the right edge of the
					// temporary surface.
					if (dx1 + dx2 > blendProcTemplate.Width)
					{
						dx2 = blendProcTemplate.Width - dx1;
					}

					// The vertical pass uses the same skip, crop and cut-back rules with the
					// device tile height.
					for (int vs = verScreenStep1; vs <= verScreenStep2; ++vs)
					{
						idyTmp = (int)(pattern_Matrix.TY + vs * logMenu + 0.5) - blendProcTemplate.Y1;
						if (idyTmp + rootSyncObject.Tile.Bounds.Height < 0)
						{
							continue;
						}
						if (idyTmp >= blendProcTemplate.Height)
						{
							continue;
						}

						if (idyTmp < 0)
						{
							offsetY = -idyTmp;
							dy1 = 0;
							dy2 = rootSyncObject.Tile.Bounds.Height - offsetY;
						}
						else
						{
							offsetY = 0;
							dy1 = idyTmp;
							dy2 = rootSyncObject.Tile.Bounds.Height;
						}
						if (dy1 + dy2 > blendProcTemplate.Height)
						{
							dy2 = blendProcTemplate.Height - dy1;
						}

						renderer.CheckAspect(pattern_Tile, offsetX, offsetY, dx2, dy2, dx1, dy1, null, 0);
					}
				}
			}
			else
			{
				// General case: each index pair is mapped through the full pattern matrix, so
				// sheared or rotated patterns land at their exact positions, rounded to the
				// nearest pixel.
				for (int hs = horScreenStep1; hs <= horScreenStep2; ++hs)
				{
					for (int vs = verScreenStep1; vs <= verScreenStep2; ++vs)
					{
						//transform screen to device
						double x = hs * rootSyncObject.XStep;
						double y = vs * rootSyncObject.YStep;
						pattern_Matrix.TransformPoint(ref x, ref y);

						//device to bitmap bounds
						idxTmp = (int)(x + tX + 0.5) - blendProcTemplate.X1;
						// This path tests against the tile surface's own Width and Height, while
						// the simple path uses its Bounds size.
						if (idxTmp + rootSyncObject.Tile.Width < 0 || idxTmp >= blendProcTemplate.Width)
						{
							continue;
						}

						idyTmp = (int)(y + tY + 0.5) - blendProcTemplate.Y1;
						if (idyTmp + rootSyncObject.Tile.Height < 0 || idyTmp >= blendProcTemplate.Height)
						{
							continue;
						}

						if (idxTmp < 0)
						{
							offsetX = -idxTmp;
							dx1 = 0;
							dx2 = rootSyncObject.Tile.Width + idxTmp;
						}
						else
						{
							offsetX = 0;
							dx1 = idxTmp;
							dx2 = rootSyncObject.Tile.Width;
						}
						if (dx1 + dx2 > blendProcTemplate.Width)
						{
							dx2 = blendProcTemplate.Width - dx1;
						}

						if (idyTmp < 0)
						{
							offsetY = -idyTmp;
							dy1 = 0;
							dy2 = rootSyncObject.Tile.Height - offsetY;
						}
						else
						{
							offsetY = 0;
							dy1 = idyTmp;
							dy2 = rootSyncObject.Tile.Height;
						}
						if (dy1 + dy2 > blendProcTemplate.Height)
						{
							dy2 = blendProcTemplate.Height - dy1;
						}

						renderer.CheckAspect(pattern_Tile, offsetX, offsetY, dx2, dy2, dx1, dy1, null, 0);
					}
				}
			}

			// Mask opacity is set from the opacity argument before compositing; 0.25 gives 63.75 +
			// 0.5, truncated to 64.
			if (replaceMask != null)
			{
				replaceMask.Adjust((byte)(255.0 * childReason + 0.5));
			}
			// The finished tiles are composited at the clip's origin through the blend and mask of
			// the current top state.
			CheckAspect(tmpSurface, 0, 0, tmpSurface.Width, tmpSurface.Height, blendProcTemplate.X1, blendProcTemplate.Y1, replaceMask, 0);
		}

		/// <summary>
		/// Follows the same steps as RegisterClient, with two differences: the clip is mapped into
		/// pattern space from (0,0) rather than from its own origin, and the first-tile check does
		/// not subtract the clip's origin. Tile placement, cropping and compositing are otherwise
		/// the same.
		/// </summary>
		internal void AddAction(GraphicPattern rootSyncObject, double childReason)
		{
			OutlineSite featureSet = logDisposed.Peek();
			if (featureSet.childReason.rootSyncObject.Width == 0 || featureSet.childReason.rootSyncObject.Height == 0)
			{
				return;
			}

			BoundingBox blendProcTemplate = featureSet.childReason.rootSyncObject;
			PdfRenderingSurface replacePattern_Tile = rootSyncObject.Tile;
			PdfMatrix replacePattern_Matrix = new PdfMatrix(categoryID);
			replacePattern_Matrix.Multiply(rootSyncObject.Matrix);

			bool replaceIsSimple = false;
			if (rootSyncObject.Bbox[0] == 0 && rootSyncObject.Bbox[1] == 0)
			{
				if (rootSyncObject.Bbox[2] == rootSyncObject.XStep && rootSyncObject.Bbox[3] == rootSyncObject.YStep)
				{
					if (replacePattern_Matrix.IsScaled() || replacePattern_Matrix.Is90Rotated())
					{
						replaceIsSimple = true;
					}
				}
			}

			double[] replaceWABC = replacePattern_Matrix.TransformRectangle(rootSyncObject.Bbox[0], rootSyncObject.Bbox[1], rootSyncObject.Bbox[2], rootSyncObject.Bbox[3]);

			double insertItemHeight = replaceWABC[2] - replaceWABC[0];
			double logMenu = replaceWABC[3] - replaceWABC[1];

			int normalContext = (int)insertItemHeight;
			int signatureCount = (int)logMenu;
			if (normalContext == 0)
			{
				normalContext = 1;
			}

			if (signatureCount == 0)
			{
				signatureCount = 1;
			}

			// associates the pattern coordinate system with the device coordinate system
			PdfMatrix profileL_B = new PdfMatrix(replacePattern_Matrix);
			profileL_B.Invert();
			// Only the far corner of the clip is used here; the near corner is taken as (0,0), so
			// the index range also covers tiles between the origin and the clip.
			double[] replaceWABD = profileL_B.TransformRectangle(0, 0, blendProcTemplate.X2, blendProcTemplate.Y2);

			//note: indexes in pattern space coordinates. BBox may be in fractional values.
			int horScreenStep1 = (int)Math.Floor((replaceWABD[0] - rootSyncObject.Bbox[2]) / rootSyncObject.XStep);
			int horScreenStep2 = (int)Math.Ceiling((replaceWABD[2] - rootSyncObject.Bbox[0]) / rootSyncObject.XStep);
			int verScreenStep1 = (int)Math.Floor((replaceWABD[1] - rootSyncObject.Bbox[3]) / rootSyncObject.YStep);
			int verScreenStep2 = (int)Math.Ceiling((replaceWABD[3] - rootSyncObject.Bbox[1]) / rootSyncObject.YStep);

			if (replaceIsSimple)
			{
				int x0 = (int)(replacePattern_Matrix.TX + 0.5);
				int y0 = (int)(replacePattern_Matrix.TY + 0.5);

				int idx1 = (blendProcTemplate.X1 - x0) / normalContext;
				if (blendProcTemplate.X1 < x0)
				{
					idx1--;
				}
				if (idx1 < horScreenStep1)
				{
					horScreenStep1 = idx1;
				}

				int idx2 = (blendProcTemplate.X2 - x0) / normalContext;
				if (blendProcTemplate.X2 <= x0)
				{
					idx2--;
				}
				if (idx2 > horScreenStep2)
				{
					horScreenStep2 = idx2;
				}

				int idy1 = (blendProcTemplate.Y1 - y0) / signatureCount;
				if (blendProcTemplate.Y1 < y0)
				{
					idy1--;
				}
				if (idy1 < verScreenStep1)
				{
					verScreenStep1 = idy1;
				}

				int idy2 = (blendProcTemplate.Y2 - y0) / signatureCount;
				if (blendProcTemplate.Y2 <= y0)
				{
					idy2--;
				}
				if (idy2 > verScreenStep2)
				{
					verScreenStep2 = idy2;
				}
			}

			double tX = replaceWABC[0] - replacePattern_Matrix.TX;
			double tY = replaceWABC[1] - replacePattern_Matrix.TY;

			PdfRenderingSurface replaceTmpSurface = lastSyncObject.CreateCompatibleSurface(0, 0, blendProcTemplate.Width, blendProcTemplate.Height);
			// As in RegisterClient, the nested renderer draws into a clip-sized surface and keeps
			// its own state stack.
			ToolbarSerializer replaceRenderer = new ToolbarSerializer(replaceTmpSurface, this.rootSyncObject, this.childReason, versionInstance.rootSyncObject);

			if (rootSyncObject.ArgbFill != 0)
			{
				replacePattern_Tile.SetColorForOpaquePixels(rootSyncObject.ArgbFill);
			}

			// The initial tile check in this method is not shifted by the clip's top-left corner,
			// unlike the method above.
			int idxTmp = (int)(replacePattern_Matrix.TX + horScreenStep1 * insertItemHeight - 0 + 0.5);

			if (idxTmp > 0)
			{
				horScreenStep1--;
			}

			int idyTmp = (int)(replacePattern_Matrix.TY + verScreenStep1 * logMenu - 0 + 0.5);

			if (idyTmp > 0)
			{
				verScreenStep1--;
			}

			// The state's mask is kept for the final composite and is not applied to each tile.
			IMaskRenderingSurface replaceMask = featureSet.childReason.childReason;

			int dx1;
			int dx2;
			int dy1;
			int dy2;
			int offsetX;
			int offsetY;

			//optimized shallow inner loops

			if (replaceIsSimple)
			{
				for (int hs = horScreenStep1; hs <= horScreenStep2; ++hs)
				{
					// Tile positions here are still measured relative to the clip's X1 and Y1,
					// although the first-tile check above was not.
					idxTmp = (int)(replacePattern_Matrix.TX + hs * insertItemHeight + 0.5) - blendProcTemplate.X1;
					if (idxTmp + rootSyncObject.Tile.Bounds.Width < 0 || idxTmp >= blendProcTemplate.Width)
					{
						continue;
					}
					if (idxTmp < 0)
					{
						offsetX = -idxTmp;
						dx1 = 0;
						dx2 = rootSyncObject.Tile.Bounds.Width + idxTmp;
					}
					else
					{
						offsetX = 0;
						dx1 = idxTmp;
						dx2 = rootSyncObject.Tile.Bounds.Width;
					}
					if (dx1 + dx2 > blendProcTemplate.Width)
					{
						dx2 = blendProcTemplate.Width - dx1;
					}

					for (int vs = verScreenStep1; vs <= verScreenStep2; ++vs)
					{
						idyTmp = (int)(replacePattern_Matrix.TY + vs * logMenu + 0.5) - blendProcTemplate.Y1;
						if (idyTmp + rootSyncObject.Tile.Bounds.Height < 0)
						{
							continue;
						}
						if (idyTmp >= blendProcTemplate.Height)
						{
							continue;
						}

						if (idyTmp < 0)
						{
							offsetY = -idyTmp;
							dy1 = 0;
							dy2 = rootSyncObject.Tile.Bounds.Height - offsetY;
						}
						else
						{
							offsetY = 0;
							dy1 = idyTmp;
							dy2 = rootSyncObject.Tile.Bounds.Height;
						}
						if (dy1 + dy2 > blendProcTemplate.Height)
						{
							dy2 = blendProcTemplate.Height - dy1;
						}

						replaceRenderer.CheckAspect(replacePattern_Tile, offsetX, offsetY, dx2, dy2, dx1, dy1, null, 0);
					}
				}
			}
			else
			{
				// General path, with the vertical bounds test split into two checks; it skips the
				// same tiles as the combined test in RegisterClient.
				for (int hs = horScreenStep1; hs <= horScreenStep2; ++hs)
				{
					for (int vs = verScreenStep1; vs <= verScreenStep2; ++vs)
					{
						//transform screen to device
						double x = hs * rootSyncObject.XStep;
						double y = vs * rootSyncObject.YStep;
						replacePattern_Matrix.TransformPoint(ref x, ref y);

						//device to bitmap bounds
						idxTmp = (int)(x + tX + 0.5) - blendProcTemplate.X1;
						if (idxTmp + rootSyncObject.Tile.Width < 0 || idxTmp >= blendProcTemplate.Width)
						{
							continue;
						}

						idyTmp = (int)(y + tY + 0.5) - blendProcTemplate.Y1;
						if (idyTmp + rootSyncObject.Tile.Height < 0)
						{
							continue;
						}
						if (idyTmp >= blendProcTemplate.Height)
						{
							continue;
						}

						if (idxTmp < 0)
						{
							offsetX = -idxTmp;
							dx1 = 0;
							dx2 = rootSyncObject.Tile.Width + idxTmp;
						}
						else
						{
							offsetX = 0;
							dx1 = idxTmp;
							dx2 = rootSyncObject.Tile.Width;
						}
						if (dx1 + dx2 > blendProcTemplate.Width)
						{
							dx2 = blendProcTemplate.Width - dx1;
						}

						if (idyTmp < 0)
						{
							offsetY = -idyTmp;
							dy1 = 0;
							dy2 = rootSyncObject.Tile.Height - offsetY;
						}
						else
						{
							offsetY = 0;
							dy1 = idyTmp;
							dy2 = rootSyncObject.Tile.Height;
						}
						if (dy1 + dy2 > blendProcTemplate.Height)
						{
							dy2 = blendProcTemplate.Height - dy1;
						}

						replaceRenderer.CheckAspect(replacePattern_Tile, offsetX, offsetY, dx2, dy2, dx1, dy1, null, 0);
					}
				}
			}

			// Opacity is applied to the mask in the same way as in RegisterClient, rounded to the
			// nearest byte value.
			if (replaceMask != null)
			{
				replaceMask.Adjust((byte)(255.0 * childReason + 0.5));
			}
			// The temporary surface is composited at the clip's origin through the top state's
			// blend and mask.
			CheckAspect(replaceTmpSurface, 0, 0, replaceTmpSurface.Width, replaceTmpSurface.Height, blendProcTemplate.X1, blendProcTemplate.Y1, replaceMask, 0);
		}
	}
}
