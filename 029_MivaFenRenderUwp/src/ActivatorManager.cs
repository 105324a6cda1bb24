/*
 * Pulls filled scanlines out of a ConditionHelper and hands them to an ImageType. Each entry point
 * first calls CloseDatabase, which ends the current outline and returns false when the surface has
 * nothing to give. It then resets the scanline to the surface's two bounds and loops over
 * InsertBookmark. CheckToolbox also sends each scanline through a TeltanexSet, span by span.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering;

	internal class ActivatorManager
	{
		internal ActivatorManager(int[] cellModel)
		{
			this.timer = cellModel;
		}

		internal void ResolveControl(ConditionHelper ras, EmulatorService ct, ImageType sl, bool gamma, double imageScaleFactor)
		{
			if(ras.CloseDatabase())
			{
				ct.ShowDockingPane(ras.rootNames.containerID, ras.rootNames.windowLength, null);
				while(ras.InsertBookmark(ct, gamma, imageScaleFactor))
					sl.AllocateTreeNode(ct);

			}
		}

		//--------------------------------------------------------------------
        internal void CheckToolbox(ConditionHelper ras, EmulatorService ct, ImageType sl, TeltanexSet slg)
		{
			if(ras.CloseDatabase())
			{
				ct.ShowDockingPane(ras.rootNames.containerID, ras.rootNames.windowLength, null);
				slg.DetachProcess();

				// Coverage here is never aliased and is scaled by exactly 1.0.
				while(ras.InsertBookmark(ct, false, 1.0))
				{
					HideBookmark(ct, sl, slg);
				}
			}
		}

		internal void HideBookmark(EmulatorService ct, ImageType sl, TeltanexSet slg)
		{
			int y			= ct.ShowWindow;
			int numSpans	= ct.AttachNode();
			// Spans are read from index 1 through numSpans inclusive, so slot 0 of previousColor
			// is not used.
			for(int i = 1; i <= numSpans; ++i)
			{
				slg.FreeReference(timer, 0, ct.previousColor[i].timer, y, ct.previousColor[i].nextContainer);
                sl.InsertAssembly(ct.previousColor[i].timer, y, ct.previousColor[i].nextContainer, timer, 0, ct.rootQuery, ct.previousColor[i].valuesMap);
			}
		}


		internal int[] timer;
	}
}
