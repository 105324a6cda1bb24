/*
 * Turns the horizontal and vertical scale of the current VectorStack into 8.8 fixed-point
 * footprint sizes and table steps, which MethodScope.ListConfig reads. Those fields stay zero
 * until OpenRegistry runs.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class MenuItemQueue : PartitionStream
	{
		protected TemplateProvider currRow;
		protected int groupX;
		protected int groupY;
		protected int groupDiffX;
		protected int groupDiffY;
		private double appWindows;
		private double _sslFlagWeak;
		private double shortNames;
		internal MenuItemQueue(PdfVisualImage layer, VectorStack timer, TemplateProvider template, byte opacity) : base(layer, timer, opacity)
		{
			this.rootTimer = 1;
			this._sslFlagWeak = (this.shortNames = 1.0);
			this.appWindows = 200.0;
			this.currRow = template;
		}

		internal override void OpenRegistry()
		{
			double num = this.systemNames.ReduceDisk.XScale;
			double num2 = this.systemNames.ReduceDisk.YScale;
			if (num * num2 > this.appWindows)
			{
				// When the product of the scales exceeds appWindows (200), both scales are
				// recomputed. The num2 line uses num after it has already changed.
				num = num * this.appWindows / (num * num2);
				num2 = num2 * this.appWindows / (num * num2);
			}
			if (num < 1.0)
			{
				num = 1.0;
			}
			if (num2 < 1.0)
			{
				num2 = 1.0;
			}
			if (num > this.appWindows)
			{
				num = this.appWindows;
			}
			if (num2 > this.appWindows)
			{
				num2 = this.appWindows;
			}
			num *= this._sslFlagWeak;
			num2 *= this.shortNames;
			if (num < 1.0)
			{
				num = 1.0;
			}
			if (num2 < 1.0)
			{
				num2 = 1.0;
			}
			// Here 256 stands for 1.0. A scale of 2 gives groupX 512 and groupDiffX 128, which is
			// the step through the filter table.
			this.groupX = (int)(num * 256.0 + 0.5);
			this.groupDiffX = (int)(1.0 / num * 256.0 + 0.5);
			this.groupY = (int)(num2 * 256.0 + 0.5);
			this.groupDiffY = (int)(1.0 / num2 * 256.0 + 0.5);
		}
	}
}
