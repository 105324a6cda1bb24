/*
 * Holds the state built for one image stream: a loader handle, several flags, a transform array,
 * bounding boxes and an int table. GetImageStream builds and fills it, and OpenConfiguration maps
 * the stored transform through a matrix.
 */
using System.IO;

namespace MivaFen.Render.Win
{
	class ComponentService
	{
		public ComponentService ()
		{
		}

		internal global::MivaFen.Render.Win.ContextLoader WatermarkImageHandle {
			get;
			set;
		}

		internal bool NodeClosed {
			get;
			set;
		}

		internal bool ClearContext {
			get;
			set;
		}

		internal bool SelectToolbox {
			get;
			set;
		}

		internal double[] WatermarkTransform {
			get;
			set;
		}

		internal bool RemoveDockingPane {
			get;
			set;
		}

		internal global::MivaFen.Rendering.Core.BoundingBox[] SkipMethod {
			get;
			set;
		}

		internal int[] ReplaceImage {
			get;
			set;
		}

		internal double[] OpenConfiguration (int indexOffset, global::MivaFen.Graphics.PdfMatrix connectionReflect, double[] selectPage)
		{
			// The clone keeps the stored WatermarkTransform apart from the array given to
			// TransformPoints; the argument passed in is replaced, and a null WatermarkTransform
			// throws.
			selectPage = (double[])this.WatermarkTransform.Clone ();
			connectionReflect.TransformPoints (selectPage);
			return selectPage;
		}

		internal static global::MivaFen.Render.Win.ComponentService GetImageStream (global::System.IO.Stream imageStream, string publishWatermark, string xSize, int totalSize, bool areImages, bool eventBlock, bool activeDeck)
		{
			global::MivaFen.Render.Win.ComponentService imageService = new global::MivaFen.Render.Win.ComponentService ();
			// Exceptions from DisableMemory are swallowed, so a failed load leaves
			// WatermarkImageHandle null, which WatermarkMap in ConnectionToken tests for.
			try {
				imageService.WatermarkImageHandle = global::MivaFen.Render.Win.ContextLoader.DisableMemory (imageStream, publishWatermark, xSize, totalSize, eventBlock, activeDeck);
			} catch {
			}
			imageService.RemoveDockingPane = areImages;
			return imageService;
		}
	}
}
