/*
 * Base for the area-filtering renderers. CleanActivity derives the per-axis footprint size and its
 * reciprocal from the scale of idCount's matrix, and subclasses read these in SaveSelection
 * together with activeScreen's weight table.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class FunctionCollection : ReferenceScope
	{
		protected EditorDesigner activeScreen;
		protected int canvasHandle;
		protected int cd_startTone;
		protected int ct_imgH;
		protected int ct_stopTone;
		/// <summary>
		/// Cap on the footprint's product of sides and on each side.
		/// </summary>
		private double ctx_pageSize;

		private double rego2Scale;

		private double RWU2Scale;

		internal FunctionCollection(PdfVisualImage image, AddinFactory screen, EditorDesigner activeScreen,
			byte type) : base(image, screen, type)
		{
			firstUserData = 1;
			// Per-axis factors applied after the first clamps; both stay 1 here.
			RWU2Scale = rego2Scale = 1;
			ctx_pageSize = 200;
			this.activeScreen = activeScreen;
		}

		internal override void CleanActivity()
		{
			double RWU1;
			double RWU1Y;

			RWU1 = idCount.OrderPage.XScale;
			RWU1Y = idCount.OrderPage.YScale;
			// adjust size so that the total pixel number is not bigger than ctx_pageSize
			if (RWU1*RWU1Y > ctx_pageSize)
			{
				// For example, scales of 20 and 20 give a product of 400, which is above 200, so
				// each side becomes 20*200/400 = 10.
				double RWU1XY = RWU1*RWU1Y;
				RWU1 = RWU1*ctx_pageSize/RWU1XY;
				RWU1Y = RWU1Y*ctx_pageSize/RWU1XY;
			}
			// Each side is kept between 1 and ctx_pageSize, so even a shrinking transform averages
			// at least one source pixel per axis.
			if (RWU1 < 1)
				RWU1 = 1;
			if (RWU1Y < 1)
				RWU1Y = 1;
			if (RWU1 > ctx_pageSize)
				RWU1 = ctx_pageSize;
			if (RWU1Y > ctx_pageSize)
				RWU1Y = ctx_pageSize;
			RWU1 = RWU1*RWU2Scale;
			RWU1Y = RWU1Y*rego2Scale;
			if (RWU1 < 1)
				RWU1 = 1;
			if (RWU1Y < 1)
				RWU1Y = 1;
			// apparent sampling distance
			canvasHandle = (int) (RWU1*256 + 0.5);
			cd_startTone = (int) (1/RWU1*256 + 0.5);
			ct_imgH = (int) (RWU1Y*256 + 0.5);
			ct_stopTone = (int) (1/RWU1Y*256 + 0.5);
		}
	}
}
