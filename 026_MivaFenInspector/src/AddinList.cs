using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Pen and brush pair for drawing, plus a helper that turns a pen dash style into a dash array
	/// scaled by pen width.
	/// </summary>
	public class AddinList : IDisposable
	{
		private bool _disposed;

		private Pen _pen;
		private SolidBrush _brush;
		private SolidBrush _textBackground;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddinList"/> class.
		/// </summary>
		public AddinList()
		{
			// The default pen is dark gray, with its width and dash style taken from
			// PaneManagerContextEditor.
			_pen = new Pen(Color.DarkGray, PaneManagerContextEditor.ReplaceComponent(7240));
			_pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)PaneManagerContextEditor.SaveLine(7244);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddinList"/> class with a <see cref="Pen"/> and <see cref="SolidBrush"/>.
		/// </summary>
		/// <param name="pen">Pen to initializes the <see cref="Pen"/>.</param>
		/// <param name="brush">Brush to initializes the <see cref="SolidBrush"/>.</param>
		public AddinList(Pen pen, SolidBrush brush)
		{
			// The pen and brush given here are disposed along with this object, so callers must
			// not share them elsewhere.
			_pen = pen;
			_brush = brush;
		}

		/// <summary>
		/// Gets or sets the <see cref="Pen"/>.
		/// </summary>
		[Browsable(true), DefaultValue(typeof(Pen), null), EditorBrowsable(EditorBrowsableState.Always), NotifyParentProperty(true)]
		public Pen AttachDrive
		{
			get { return _pen; }
			set { _pen = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="SolidBrush"/>.
		/// </summary>
		[Browsable(true), DefaultValue(typeof(SolidBrush), null), EditorBrowsable(EditorBrowsableState.Always), NotifyParentProperty(true)]
		public SolidBrush ToggleDatabase
		{
			get { return _brush; }
			set { _brush = value; }
		}

		/// <summary>
		/// Returns dash lengths in absolute units, so a pen twice as wide gives a dash pattern
		/// twice as long; returns null for styles the switch does not cover.
		/// </summary>
		internal static double[] RemoveProcess(Pen pen)
		{
			double[] dashArray = null;

			// The dash style is shifted by a configured offset so that each case value lines up
			// with one preset style.
			switch ((int)pen.DashStyle - PaneManagerContextEditor.SaveLine(7124))
			{
				case 0:
				{
						// Case 0 gives a dash and a gap, each the pen width times a scale factor.
						dashArray = new double[PaneManagerContextEditor.SaveLine(7128)];
						dashArray[PaneManagerContextEditor.SaveLine(7132)] = pen.Width * PaneManagerContextEditor.ReplaceComponent(7136);
						dashArray[PaneManagerContextEditor.SaveLine(7140)] = pen.Width * PaneManagerContextEditor.ReplaceComponent(7144);
					}
					break;
				case 1:
				{
						// Case 1 gives equal dash and gap of one pen width, so a 2-unit pen gives
						// 2, 2.
						dashArray = new double[PaneManagerContextEditor.SaveLine(7148)];
						dashArray[PaneManagerContextEditor.SaveLine(7152)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7156)] = pen.Width;
					}
					break;
				case 2:
				{
						// Case 2 gives one scaled dash followed by unit-width entries.
						dashArray = new double[PaneManagerContextEditor.SaveLine(7160)];
						dashArray[PaneManagerContextEditor.SaveLine(7164)] = pen.Width * PaneManagerContextEditor.ReplaceComponent(7168);
						dashArray[PaneManagerContextEditor.SaveLine(7172)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7176)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7180)] = pen.Width;
					}
					break;
				case 3:
				{
						// Case 3 extends case 2 with two more unit-width entries.
						dashArray = new double[PaneManagerContextEditor.SaveLine(7184)];
						dashArray[PaneManagerContextEditor.SaveLine(7188)] = pen.Width * PaneManagerContextEditor.ReplaceComponent(7192);
						dashArray[PaneManagerContextEditor.SaveLine(7196)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7200)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7204)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7208)] = pen.Width;
						dashArray[PaneManagerContextEditor.SaveLine(7212)] = pen.Width;
					}
					break;
				case 4:
				{
						// For a custom style the pattern is relative to pen width; with no pattern
						// the result stays null.
						if (pen.DashPattern != null)
						{
							dashArray = new double[pen.DashPattern.Length];

							// The start index and step are configured values, so entries the loop
							// skips stay at zero.
							for (int i = PaneManagerContextEditor.SaveLine(7216); i < dashArray.Length; i += PaneManagerContextEditor.SaveLine(7220))
							{
								dashArray[i] = pen.DashPattern[i] * pen.Width;
							}
						}
					}
					break;
			}

			return dashArray;
		}

		#region Implement Dispose Pattern

		/// <summary>
		/// Gets or sets the <see cref="SolidBrush"/> if any.
		/// </summary>
		internal SolidBrush EditConfig
		{
			get { return _textBackground; }
			set { _textBackground = value; }
		}

		/// <summary>
		/// Implements resource cleanup for <see cref="AddinList"/> and its subclasses.
		/// </summary>
		/// <param name="disposing">Whether the call comes from <see cref="Dispose()"/>.</param>
		protected virtual void ReplaceComponent(bool disposing)
		{
			// Checks the disposed flag so repeated calls do not dispose the pen or brush twice.
			if ((_disposed ? 1 : 0) == PaneManagerContextEditor.SaveLine(7224))
			{
				// _textBackground is not disposed here; whoever assigns EditConfig keeps ownership
				// of it.
				if (_pen != null)
				{
					_pen.Dispose();
				}

				if (_brush != null)
				{
					_brush.Dispose();
				}

				_disposed = PaneManagerContextEditor.SaveLine(7228) != 0;
			}
		}

		/// <summary>
		/// Implements resource cleanup.
		/// </summary>
		~AddinList()
		{
			// The finalizer passes a configured flag instead of a literal false; either way it
			// reaches the same guarded cleanup.
			ReplaceComponent(PaneManagerContextEditor.SaveLine(7232) != 0);
		}

		/// <summary>
		/// Implements resource cleanup. Causes the <see cref="AddinList"/> to be cleaned up during the next garbage collection.
		/// </summary>
		public void Dispose()
		{
			ReplaceComponent(PaneManagerContextEditor.SaveLine(7236) != 0);
			// Skips the finalizer once cleanup has already run.
			GC.SuppressFinalize(this);
		}

		#endregion //Implement Dispose Pattern
	}
}
