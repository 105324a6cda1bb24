using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace MivaFen.View
{
    /// <summary>
    /// Represents visual appearance of path drawing using outline pen and fill brush.
    /// </summary>
	public class PathVisualAppearance : IDisposable
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of <see cref="PathVisualAppearance"/> with default settings.
		/// </summary>
		public PathVisualAppearance()
		{
			// Fill is left null here, which Dispose tolerates by skipping null members.
			this.outline = new Pen(Color.DarkGray, 2);
			this.outline.DashStyle = DashStyle.Dash;
		}

		/// <summary>
		/// Initializes new instance of <see cref="PathVisualAppearance"/>.
		/// </summary>
		/// <param name="outline">Instance of <see cref="Pen"/> object that describes path outline.</param>
		/// <param name="fill">Instance of <see cref="SolidBrush"/> object that describes path fill.</param>
		public PathVisualAppearance(Pen outline, SolidBrush fill)
		{
			this.outline = outline;
			this.fill = fill;
		}

		#endregion

		#region Operations

		//converts the GDI+ pen dash style to a dash pattern.
		internal static double[] GetOutlinePattern(Pen pen)
		{
			// Stays null for Solid and any style not listed, and for Custom without a pattern;
			// null means no dash pattern.
			double[] result = null;
			switch (pen.DashStyle)
			{
				case DashStyle.Dash:
					// Dash and gap are three widths each; a 2-wide pen gives {6, 6}.
					result = new double[] { pen.Width * 3, pen.Width * 3 };
					break;
				case DashStyle.Dot:
					result = new double[] { pen.Width, pen.Width };
					break;
				case DashStyle.DashDot:
					// Alternates dash, gap, dot, gap; width 2 gives {6, 2, 2, 2}.
					result = new double[] { pen.Width * 3, pen.Width, pen.Width, pen.Width };
					break;
				case DashStyle.DashDotDot:
					result = new double[] { pen.Width * 3, pen.Width, pen.Width, pen.Width, pen.Width, pen.Width };
					break;
				case DashStyle.Custom:
					if (pen.DashPattern != null)
					{
						result = new double[pen.DashPattern.Length];
						for (int x = 0; x < result.Length; x++)
						{
							// GDI+ stores custom dash and gap lengths as multiples of the pen
							// width, so scaling gives absolute lengths; width 3 with {2, 1} gives
							// {6, 3}.
							result[x] = pen.DashPattern[x] * pen.Width;
						}
					}
					break;
			}
			return result;
		}

		#region IDisposable members

		/// <summary>
		/// Releases resources used by PathVisualAppearance.
		/// </summary>
		/// <param name="disposing">Indicates whether method is called explicitly.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The flag makes repeated calls do nothing after the first release.
			if (!this.disposed)
			{
				if (this.outline != null)
				{
					this.outline.Dispose();
				}
				if (this.fill != null)
				{
					this.fill.Dispose();
				}
				this.disposed = true;
			}
		}

		/// <summary>
		/// Finalizes PathVisualAppearance instance.
		/// </summary>
		~PathVisualAppearance()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Releases resources used by PathVisualAppearance.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// Resources are already released, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets <see cref="Pen"/> object that describes path outline.
		/// </summary>
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
 		[NotifyParentProperty(true)]
 		[DefaultValue(typeof(Pen), null)]
		public Pen Outline
		{
			get
			{
				return this.outline;
			}
			set
			{
				// The replaced pen is not disposed; Dispose releases only the pen held at that
				// moment.
				this.outline = value;
			}
		}

		/// <summary>
		/// Gets or sets <see cref="SolidBrush"/> object that describes path fill.
		/// </summary>
		[Browsable(true)]
		[NotifyParentProperty(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
 		[DefaultValue(typeof(SolidBrush), null)]
		public SolidBrush Fill
		{
			get
			{
				return this.fill;
			}
			set
			{
				this.fill = value;
			}
		}

		/// <summary>
		/// Gets or sets the wrapper brush.
		/// </summary>
		internal SolidBrush FillWrapper
		{
			get
			{
				return this.wrapper;
			}
			set
			{
				this.wrapper = value;
			}
		}

		#endregion

		#region Variables

		Pen outline;
		SolidBrush fill;
		SolidBrush wrapper;
		bool disposed;

		#endregion
	}
}
