/*
 * Records drawing operations as a singly linked list of PdfRenderNode objects, each tagged with a
 * PdfRenderCommand and carrying the values it needs from the PdfRenderingGraphicsState at the
 * moment of the call. The head node is kept in urlLength and the tail in rootFilter. Each appended
 * node becomes the tail's Next, and rootFilter then moves to it, so nodes stay in call order.
 * Stroke and fill calls also store a device-space bounding box, and both clip calls raise the
 * state's ClipDepth. JoinEditor appends a ParseComplete node.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using System;
	using System.ComponentModel;
	using System.Linq;

	internal class DeploymentToken : VectorTree
	{
		/// <summary>
		/// With no start node given, a node with command None heads the list, so rootFilter is
		/// never null and appending needs no empty-list case.
		/// </summary>
		internal DeploymentToken(PdfRenderNode generatorCollection)
		{
			this.urlLength = generatorCollection ?? new PdfRenderNode(PdfRenderCommand.None);
			rootFilter = urlLength;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ChangeServer(PdfRenderingGraphicsState generatorCollection)
		{
			// Save and restore nodes capture the stroke side of the state (colour space, colour,
			// alpha, pattern) along with blend mode and soft mask; fill values are not recorded.
			var previousTag = new PdfRenderNode(PdfRenderCommand.SaveGraphicsState)
			{
				DisplayItem = generatorCollection.QuoteClient,
				CTM = new PdfMatrix(generatorCollection.CTM),
				ColorSpace = generatorCollection.StrokeColorSpace,
				Color = generatorCollection.StrokeColor,
				Alpha = generatorCollection.StrokeAlpha,
				Pattern = generatorCollection.StrokePattern,
				BlendMode = generatorCollection.BlendMode,
				SoftMask = generatorCollection.SortFile
			};

			// Append, then advance; swapping these two lines would link the new node to itself and
			// leave it out of the chain.
			rootFilter.Next = previousTag;
			rootFilter = previousTag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OpenDrive(PdfRenderingGraphicsState generatorCollection)
		{
			var column = new PdfRenderNode(PdfRenderCommand.RestoreGraphicsState)
			{
				DisplayItem = generatorCollection.QuoteClient,
				CTM = new PdfMatrix(generatorCollection.CTM),
				ColorSpace = generatorCollection.StrokeColorSpace,
				Color = generatorCollection.StrokeColor,
				Alpha = generatorCollection.StrokeAlpha,
				Pattern = generatorCollection.StrokePattern,
				BlendMode = generatorCollection.BlendMode,
				SoftMask = generatorCollection.SortFile
			};

			rootFilter.Next = column;
			rootFilter = column;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void GenerateQueue(PdfRenderingGraphicsState generatorCollection)
		{
			// Only the CTM and the blend mode are recorded for a blend-mode change.
			var wordTag = new PdfRenderNode(PdfRenderCommand.SetBlendMode)
			{
				CTM = new PdfMatrix(generatorCollection.CTM),
				BlendMode = generatorCollection.BlendMode
			};
			rootFilter.Next = wordTag;
			rootFilter = wordTag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ClearDeployment(ExtensibleGraphicPath generatorCollection, PdfRenderingGraphicsState previousColor, bool lastLog)
		{
			var firstTag = new PdfRenderNode(PdfRenderCommand.StrokePath);

			// The path writes its own bounds into the node's LLX, LLY, URX and URY by reference,
			// before any CTM mapping.
			generatorCollection.OpenDrive(ref firstTag.LLX, ref firstTag.LLY, ref firstTag.URX, ref firstTag.URY);

			// The box grows by half the line width on every side because a stroke reaches that far
			// past the path; with LineWidth 4, x bounds 10 to 20 become 8 to 22.
			var nginxLog = previousColor.LineWidth / 2.0;

			firstTag.LLX -= nginxLog;
			firstTag.LLY -= nginxLog;
			firstTag.URX += nginxLog;
			firstTag.URY += nginxLog;

			double nodeSection, directorContent;

			// The lower-left and upper-right corners are mapped through the CTM, and Min and Max
			// reorder the results so a flipped axis still gives LLX at or below URX; an x scale of
			// -1 turns 8 and 22 into -8 and -22, stored as LLX -22 and URX -8.
			previousColor.CTM.TransformPoint(firstTag.LLX, firstTag.LLY, out nodeSection, out directorContent);

			double schemeStream, pipeCount;

			previousColor.CTM.TransformPoint(firstTag.URX, firstTag.URY, out schemeStream, out pipeCount);

			firstTag.LLX = Math.Min(nodeSection, schemeStream);
			firstTag.LLY = Math.Min(directorContent, pipeCount);
			firstTag.URX = Math.Max(nodeSection, schemeStream);
			firstTag.URY = Math.Max(directorContent, pipeCount);

			firstTag.DisplayItem = generatorCollection.UpdatePage();
			firstTag.CTM = new PdfMatrix(previousColor.CTM);

			// Flags bit 0 (value 1) is set when lastLog is true.
			if (lastLog)
			{
				firstTag.Flags = 1;
			}

			firstTag.ColorSpace = previousColor.StrokeColorSpace;
			firstTag.Color = previousColor.StrokeColor;
			firstTag.Alpha = previousColor.StrokeAlpha;
			firstTag.Pattern = previousColor.StrokePattern;

			// The stroke context takes join, cap, width, miter limit and dash settings from the
			// state; Sn, Bn, Offset and Phase start at 0, and IsDot and Toggle start at false.
			firstTag.StrokeCtx = new StrokeContext();
			firstTag.StrokeCtx.LineJoin = previousColor.LineJoin;
			firstTag.StrokeCtx.LineCap = previousColor.LineCap;
			firstTag.StrokeCtx.LineWidth = previousColor.LineWidth;
			firstTag.StrokeCtx.MiterLimit = previousColor.MiterLimit;
			firstTag.StrokeCtx.Sn = 0;
			firstTag.StrokeCtx.Bn = 0;
			firstTag.StrokeCtx.IsDot = false;
			firstTag.StrokeCtx.DashPattern = previousColor.DashPattern;
			firstTag.StrokeCtx.DashPhase = previousColor.DashPhase;
			firstTag.StrokeCtx.Toggle = false;
			firstTag.StrokeCtx.Offset = 0;
			firstTag.StrokeCtx.Phase = 0;
			firstTag.BlendMode = previousColor.BlendMode;
			firstTag.SoftMask = previousColor.SortFile;
			rootFilter.Next = firstTag;
			rootFilter = firstTag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UnregisterEditor(ExtensibleGraphicPath generatorCollection, PdfRenderingGraphicsState previousColor, PdfFillMode lastLog, bool urlLength)
		{
			var nextTag = new PdfRenderNode(PdfRenderCommand.FillPath);

			// Fill bounds are not widened by line width, unlike the stroke case, before being
			// mapped through the CTM and reordered.
			generatorCollection.OpenDrive(ref nextTag.LLX, ref nextTag.LLY, ref nextTag.URX, ref nextTag.URY);

			double priorityClass, treeTag;

			previousColor.CTM.TransformPoint(nextTag.LLX, nextTag.LLY, out priorityClass, out treeTag);

			double displayInstructions, directorContent;

			previousColor.CTM.TransformPoint(nextTag.URX, nextTag.URY, out displayInstructions, out directorContent);

			nextTag.LLX = Math.Min(priorityClass, displayInstructions);
			nextTag.LLY = Math.Min(treeTag, directorContent);
			nextTag.URX = Math.Max(priorityClass, displayInstructions);
			nextTag.URY = Math.Max(treeTag, directorContent);

			nextTag.DisplayItem = generatorCollection.UpdatePage();
			nextTag.CTM = new PdfMatrix(previousColor.CTM);
			nextTag.ColorSpace = previousColor.FillColorSpace;
			nextTag.Color = previousColor.FillColor;
			nextTag.Alpha = previousColor.FillAlpha;
			nextTag.Pattern = previousColor.FillPattern;
			nextTag.BlendMode = previousColor.BlendMode;
			nextTag.SoftMask = previousColor.SortFile;
			// Flags are built from zero: add 1 when urlLength is true and 2 for Alternate fill
			// mode, so both together give 3.
			nextTag.Flags = 0;
			if (urlLength)
			{
				nextTag.Flags += 1;
			}

			if (lastLog == PdfFillMode.Alternate)
			{
				nextTag.Flags += 2;
			}

			rootFilter.Next = nextTag;
			rootFilter = nextTag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void UnregisterWindow(ExtensibleGraphicPath generatorCollection, PdfRenderingGraphicsState previousColor, PdfFillMode lastLog, bool urlLength)
		{
			// ClipDepth is raised on the state passed in, before the node is built, so the
			// caller's state gains one level per clip.
			previousColor.ClipDepth = previousColor.ClipDepth + 1;

			// No bounds are computed for a clip, so LLX through URY keep whatever values a new
			// node starts with.
			var priorityTag = new PdfRenderNode(PdfRenderCommand.ClipPath)
			{
				DisplayItem = generatorCollection.UpdatePage(),
				CTM = new PdfMatrix(previousColor.CTM),
				ColorSpace = previousColor.FillColorSpace,
				Color = previousColor.FillColor,
				Alpha = previousColor.FillAlpha,
				BlendMode = previousColor.BlendMode,
				SoftMask = previousColor.SortFile,
				Flags = 0
			};

			if (lastLog == PdfFillMode.Alternate)
			{
				priorityTag.Flags += 2;
			}

			// With urlLength set, bit 0 is added and the low 8 bits of DisposeDrive go into bits
			// 24 to 31; DisposeDrive 0x1234 with Alternate mode gives 1 + 2 + (0x34 << 24) =
			// 0x34000003.
			if (urlLength)
			{
				priorityTag.Flags += 1;
				var userContent = (uint)(previousColor.DisposeDrive & 255);
				priorityTag.Flags += userContent << 24;
			}

			rootFilter.Next = priorityTag;
			rootFilter = priorityTag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildNetwork(ExtensibleGraphicPath generatorCollection, PdfRenderingGraphicsState previousColor)
		{
			// A stroke clip also raises ClipDepth. Its node carries the same stroke context fields
			// as StrokePath, but no bounds, pattern or flags.
			previousColor.ClipDepth = previousColor.ClipDepth + 1;

			var firstIndex = new PdfRenderNode(PdfRenderCommand.ClipStrokePath)
			{
				DisplayItem = generatorCollection.UpdatePage(),
				CTM = new PdfMatrix(previousColor.CTM),
				ColorSpace = previousColor.StrokeColorSpace,
				Color = previousColor.StrokeColor,
				Alpha = previousColor.StrokeAlpha,
				StrokeCtx = new StrokeContext()
				{
					LineJoin = previousColor.LineJoin,
					LineCap = previousColor.LineCap,
					LineWidth = previousColor.LineWidth,
					MiterLimit = previousColor.MiterLimit,
					Sn = 0,
					Bn = 0,
					IsDot = false,
					DashPattern = previousColor.DashPattern,
					DashPhase = previousColor.DashPhase,
					Toggle = false,
					Offset = 0,
					Phase = 0
				},
				BlendMode = previousColor.BlendMode,
				SoftMask = previousColor.SortFile
			};

			rootFilter.Next = firstIndex;
			rootFilter = firstIndex;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void SelectDialog(GraphicShading generatorCollection, PdfRenderingGraphicsState previousColor, bool lastLog, bool urlLength)
		{
			// urlLength chooses stroke alpha over fill alpha; lastLog adds 4 to whatever Flags
			// value a new node holds.
			var priorityValues = new PdfRenderNode(PdfRenderCommand.FillShading)
			{
				DisplayItem = generatorCollection,
				CTM = new PdfMatrix(previousColor.CTM),
				Alpha = urlLength ? previousColor.StrokeAlpha : previousColor.FillAlpha,
				BlendMode = previousColor.BlendMode,
				SoftMask = previousColor.SortFile
			};

			if (lastLog)
			{
				priorityValues.Flags += 4;
			}

			rootFilter.Next = priorityValues;
			rootFilter = priorityValues;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void OrderAddin(GraphicImage generatorCollection, PdfRenderingGraphicsState previousColor)
		{
			var firstServer = new PdfRenderNode(PdfRenderCommand.FillImage)
			{
				DisplayItem = generatorCollection,
				CTM = new PdfMatrix(previousColor.CTM),
				Alpha = previousColor.FillAlpha,
				BlendMode = previousColor.BlendMode,
				SoftMask = previousColor.SortFile
			};
			// Image nodes get bit 0x10 in Flags; unlike FillImageMask, they record no colour,
			// colour space or pattern.
			firstServer.Flags = firstServer.Flags | 0x10;

			rootFilter.Next = firstServer;
			rootFilter = firstServer;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AddSolution(GraphicImage generatorCollection, PdfRenderingGraphicsState previousColor)
		{
			// An image mask node records the fill colour space, colour and pattern, since PDF
			// paints a stencil mask with the current fill colour.
			var rootServer = new PdfRenderNode(PdfRenderCommand.FillImageMask)
			{
				DisplayItem = generatorCollection,
				CTM = new PdfMatrix(previousColor.CTM),
				ColorSpace = previousColor.FillColorSpace,
				Color = previousColor.FillColor,
				Alpha = previousColor.FillAlpha,
				Pattern = previousColor.FillPattern,
				BlendMode = previousColor.BlendMode,
				SoftMask = previousColor.SortFile
			};

			rootFilter.Next = rootServer;
			rootFilter = rootServer;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void RebuildStub(GraphicPattern generatorCollection, PdfRenderingGraphicsState previousColor)
		{
			// BeginPatternTile and EndPatternTile enclose, in list order, the nodes recorded for
			// one pattern cell. The begin node takes the state's CTM, while the end node gets a
			// new default PdfMatrix.
			var subTunnel = new PdfRenderNode(PdfRenderCommand.BeginPatternTile)
			{
				DisplayItem = generatorCollection,
				CTM = new PdfMatrix(previousColor.CTM),
				SoftMask = previousColor.SortFile
			};

			rootFilter.Next = subTunnel;
			rootFilter = subTunnel;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void FindMenuItem(GraphicPattern generatorCollection)
		{
			var eventTag = new PdfRenderNode(PdfRenderCommand.EndPatternTile)
			{
				DisplayItem = generatorCollection,
				CTM = new PdfMatrix()
			};

			rootFilter.Next = eventTag;
			rootFilter = eventTag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void Enable(ExtensibleGraphicPath generatorCollection, PdfRenderingGraphicsState previousColor, PdfMatrix lastLog, bool urlLength)
		{
			// DisplayItem pairs the path result with the stroke or fill pattern chosen by
			// urlLength. Stroking also sets Flags to 0x8, and the stroke context keeps only line
			// width and miter limit.
			var rootStatus = new PdfRenderNode(PdfRenderCommand.RenderPattern)
			{
				DisplayItem = new object[] { generatorCollection.UpdatePage(), urlLength ? previousColor.StrokePattern : previousColor.FillPattern },
				CTM = new PdfMatrix(previousColor.CTM),
				Flags = (uint)(urlLength ? 0x8 : 0),
				StrokeCtx = new StrokeContext()
				{
					LineWidth = previousColor.LineWidth,
					MiterLimit = previousColor.MiterLimit
				},
				Alpha = urlLength ? previousColor.StrokeAlpha : previousColor.FillAlpha,
				SoftMask = previousColor.SortFile
			};

			rootFilter.Next = rootStatus;
			rootFilter = rootStatus;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void CheckComponent(double[] generatorCollection, PdfRenderingGraphicsState previousColor)
		{
			// Begin and end soft-mask nodes are appended only while the state has a soft mask;
			// with none, the call records nothing.
			if (previousColor.SortFile != null)
			{
				var openRootState = new PdfRenderNode(PdfRenderCommand.BeginSoftMask)
				{
					DisplayItem = new object[] { previousColor.SortFile, generatorCollection },
					SoftMask = previousColor.SortFile,
					CTM = new PdfMatrix(previousColor.CTM)
				};

				rootFilter.Next = openRootState;
				rootFilter = openRootState;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void AttachPath(PdfRenderingGraphicsState generatorCollection)
		{
			if (generatorCollection.SortFile != null)
			{
				var registerError = new PdfRenderNode(PdfRenderCommand.EndSoftMask)
				{
					DisplayItem = generatorCollection.SortFile,
					SoftMask = generatorCollection.SortFile,
					CTM = new PdfMatrix(generatorCollection.CTM)
				};

				rootFilter.Next = registerError;
				rootFilter = registerError;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void IncreaseToolbox(PdfRenderingGraphicsState generatorCollection)
		{
			// Unlike the begin and end calls, SetSoftMask appends its node even when the soft mask
			// is null.
			var dnsAddress = new PdfRenderNode(PdfRenderCommand.SetSoftMask)
			{
				DisplayItem = generatorCollection.SortFile,
				SoftMask = generatorCollection.SortFile,
				CTM = new PdfMatrix(generatorCollection.CTM)
			};

			rootFilter.Next = dnsAddress;
			rootFilter = dnsAddress;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void PublishAspect(double[] generatorCollection, double[] previousColor, PdfRenderingGraphicsState lastLog, PdfTransparencyGroup urlLength)
		{
			// The node keeps the outer fill alpha, blend mode and soft mask, and only then is the
			// state reset to alpha 1.0, Normal and no soft mask. Nodes recorded inside the group
			// therefore read the reset values, and resetting first would store the reset values on
			// the group node.
			var firstNode = new PdfRenderNode(PdfRenderCommand.BeginTransparencyGroup)
			{
				DisplayItem = new object[] { urlLength, previousColor, generatorCollection },
				CTM = new PdfMatrix(lastLog.CTM),
				Alpha = lastLog.FillAlpha,
				BlendMode = lastLog.BlendMode,
				SoftMask = lastLog.SortFile
			};

			rootFilter.Next = firstNode;
			rootFilter = firstNode;
			lastLog.FillAlpha = 1.0;
			lastLog.StrokeAlpha = 1.0;
			lastLog.BlendMode = PdfBlendMode.Normal;
			lastLog.SortFile = null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void HidePartition(PdfRenderingGraphicsState generatorCollection, PdfTransparencyGroup previousColor)
		{
			// The end node takes alpha, blend mode and soft mask from the state as it stands at
			// this call, with a new default matrix instead of the CTM.
			var rootFlag = new PdfRenderNode(PdfRenderCommand.EndTransparencyGroup)
			{
				DisplayItem = previousColor,
				CTM = new PdfMatrix(),
				Alpha = generatorCollection.FillAlpha,
				BlendMode = generatorCollection.BlendMode,
				SoftMask = generatorCollection.SortFile
			};

			rootFilter.Next = rootFlag;
			rootFilter = rootFlag;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void JoinEditor()
		{
			// A ParseComplete node carrying no state values is appended after everything recorded
			// so far.
			var rootLevel = new PdfRenderNode(PdfRenderCommand.ParseComplete);

			rootFilter.Next = rootLevel;
			rootFilter = rootLevel;
		}
	}
}
