/*
 * Tracks a combined mask built from two mask surfaces, variable and timerLength, together with the
 * area it covers in nextGenerator. ExtractRegistry and PrintFile update those inputs and then
 * usually call UncheckPlugin, which rebuilds logID and its bounds handlerDisposed from them.
 * IncreaseAspect grows variable by union.
 */
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
	internal class FileList
	{
		internal BoundingBox handlerDisposed;

		internal IMaskRenderingSurface logID;

		internal IMaskRenderingSurface variable;

		internal BoundingBox nextGenerator;

		internal IMaskRenderingSurface timerLength;

		internal bool keywordsList;

		internal FileList()
		{
		}

		/// <summary>
		/// Copies every field, so the copy refers to the same surface objects as the source.
		/// </summary>
		internal FileList(FileList handlerDisposed)
		{
			this.handlerDisposed = handlerDisposed.handlerDisposed;
			this.logID = handlerDisposed.logID;
			this.variable = handlerDisposed.variable;
			this.nextGenerator = handlerDisposed.nextGenerator;
			this.timerLength = handlerDisposed.timerLength;
			this.keywordsList = handlerDisposed.keywordsList;
		}

		/// <summary>
		/// If keywordsList and the new flag are both true, the surface is unioned into variable.
		/// Otherwise nextGenerator is narrowed to the box, and variable is replaced, or cleared
		/// when the overlap is empty. When variable is cleared and a logID already exists, logID is
		/// only cut to the new bounds and the rebuild is skipped.
		/// </summary>
		internal void ExtractRegistry(IMaskRenderingSurface handlerDisposed, BoundingBox logID, bool variable)
		{
			bool flag = true;
			if (this.keywordsList && variable)
			{
				this.IncreaseAspect(handlerDisposed);
			}
			else
			{
				this.nextGenerator = BoundingBox.Intersect(this.nextGenerator, logID);
				// An overlap with X2 equal to X1 (for example both 50) counts as empty.
				if (this.nextGenerator.X2 > this.nextGenerator.X1 && this.nextGenerator.Y2 > this.nextGenerator.Y1)
				{
					this.variable = handlerDisposed;
				}
				else
				{
					this.variable = null;
				}
				if (this.variable == null && this.logID != null)
				{
					this.logID = this.logID.Extract(this.nextGenerator);
					this.handlerDisposed = this.nextGenerator;
					flag = false;
				}
			}
			this.keywordsList = variable;
			if (flag)
			{
				this.UncheckPlugin();
			}
		}

		internal void PrintFile(IMaskRenderingSurface handlerDisposed)
		{
			bool flag = this.timerLength != null || handlerDisposed != null;
			this.timerLength = handlerDisposed;
			if (flag)
			{
				this.UncheckPlugin();
			}
		}

		internal void IncreaseAspect(IMaskRenderingSurface handlerDisposed)
		{
			if (this.variable != null)
			{
				this.variable = this.variable.Union(this.variable, handlerDisposed);
				this.nextGenerator = (this.variable as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Each branch sets handlerDisposed to nextGenerator. logID becomes the merge over the
		/// overlap, variable alone, timerLength expanded to the bounds, or null.
		/// </summary>
		private void UncheckPlugin()
		{
			if (this.variable != null && this.timerLength != null)
			{
				BoundingBox bounds = BoundingBox.Intersect(this.nextGenerator, (this.timerLength as PdfRenderingSurface).Bounds);
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					this.logID = this.variable.Merge(this.timerLength, bounds);
				}
				else
				{
					this.logID = this.variable;
				}
				this.handlerDisposed = this.nextGenerator;
			}
			else if (this.variable != null)
			{
				this.logID = this.variable;
				this.handlerDisposed = this.nextGenerator;
			}
			else if (this.timerLength != null)
			{
				this.handlerDisposed = this.nextGenerator;
				this.logID = this.timerLength.Expand(this.handlerDisposed);
			}
			else
			{
				this.handlerDisposed = this.nextGenerator;
				this.logID = null;
			}
		}
	}
}
