namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces;

	/// <summary>
	/// 	<para> Represents the glyph bitmap buffer class. </para>
	/// </summary>
	internal class MenuSet
	{
		/// <summary>
		/// Parameter buffer bounds field.
		/// </summary>
		internal BoundingBox parameterBounds;

		/// <summary>
		/// The parameter buffer.
		/// </summary>
		internal IMaskRenderingSurface parameterBuffer;

		/// <summary>
		/// The result buffer.
		/// </summary>
		internal IMaskRenderingSurface resultBuffer;

		/// <summary>
		/// The result bounds.
		/// </summary>
		internal BoundingBox resultBounds;

		/// <summary>
		/// The intersection buffer.
		/// </summary>
		internal IMaskRenderingSurface intersectionBuffer;

		/// <summary>
		/// The direct flag.
		/// </summary>
		internal bool direct;

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuSet"/> class.
		/// </summary>
		internal MenuSet()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MenuSet"/> class.
		/// <param name="menu">The parent menu buffer.</param>
		/// </summary>
		internal MenuSet(MenuSet menu)
		{
			this.parameterBounds = menu.parameterBounds;
			this.parameterBuffer = menu.parameterBuffer;
			this.resultBuffer = menu.resultBuffer;
			this.resultBounds = menu.resultBounds;
			this.intersectionBuffer = menu.intersectionBuffer;
			this.direct = menu.direct;
		}

		/// <summary>
		/// Applaies the specified quotes axis.
		/// </summary>
		/// <param name="buffer"> The buffer. </param>
		/// <param name="bounds"> The bounds. </param>
		/// <param name="direct"> The direct. </param>
		internal void DeleteAction(IMaskRenderingSurface buffer, BoundingBox bounds, bool direct)
		{
			bool emptyMenus = true;

			// Two direct masks in a row are unioned instead of intersected.
			if (this.direct && direct)
			{
				this.QuotePath(buffer);
			}
			else
			{
				// An empty intersection leaves no result buffer, so the parameter is cut to the
				// empty bounds.
				this.resultBounds = BoundingBox.Intersect(this.resultBounds, bounds);
				if (this.resultBounds.X2 > this.resultBounds.X1 && this.resultBounds.Y2 > this.resultBounds.Y1)
				{
					this.resultBuffer = buffer;
				}
				else
				{
					this.resultBuffer = null;
				}

				if (this.resultBuffer == null && this.parameterBuffer != null)
				{
					this.parameterBuffer = this.parameterBuffer.Extract(this.resultBounds);
					this.parameterBounds = this.resultBounds;
					emptyMenus = false;
				}
			}

			this.direct = direct;

			if (emptyMenus)
			{
				this.CopyAddin();
			}
		}

		/// <summary>
		/// Applaies the specified quotes axis.
		/// </summary>
		/// <param name="buffer"> The buffer. </param>
		internal void InsertResource(IMaskRenderingSurface buffer)
		{
			// The combined mask is only rebuilt when an intersection mask existed before or is set
			// now.
			bool emptyMenus = this.intersectionBuffer != null || buffer != null;
			this.intersectionBuffer = buffer;

			if (emptyMenus)
			{
				this.CopyAddin();
			}
		}

		/// <summary>
		/// Quotes the axis.
		/// </summary>
		/// <param name="buffer"> The buffer. </param>
		internal void QuotePath(IMaskRenderingSurface buffer)
		{
			if (this.resultBuffer != null)
			{
				// Union needs a result buffer; with none, the new buffer is ignored.
				this.resultBuffer = this.resultBuffer.Union(this.resultBuffer, buffer);

				this.resultBounds = (this.resultBuffer as PdfRenderingSurface).Bounds;
			}
		}

		/// <summary>
		/// Copies the addin.
		/// </summary>
		private void CopyAddin()
		{
			if (this.resultBuffer != null)
			{
				if (this.intersectionBuffer != null)
				{
					// With both masks, they are merged over their overlap; with no overlap the
					// result mask is used alone.
					BoundingBox bounds = BoundingBox.Intersect(this.resultBounds, (this.intersectionBuffer as PdfRenderingSurface).Bounds);
					if (bounds.Width > 0 && bounds.Height > 0)
					{
						this.parameterBuffer = this.resultBuffer.Merge(this.intersectionBuffer, bounds);
					}
					else
					{
						this.parameterBuffer = this.resultBuffer;
					}

					this.parameterBounds = this.resultBounds;
					return;
				}
			}

			if (this.resultBuffer != null)
			{
				this.parameterBuffer = this.resultBuffer;
				this.parameterBounds = this.resultBounds;
				return;
			}

			if (this.intersectionBuffer != null)
			{
				this.parameterBounds = this.resultBounds;
				this.parameterBuffer = this.intersectionBuffer.Expand(this.parameterBounds);
				return;
			}

			this.parameterBounds = this.resultBounds;
			this.parameterBuffer = null;
		}
	}
}
