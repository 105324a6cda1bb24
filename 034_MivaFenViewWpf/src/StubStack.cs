/*
 * Adorner drawing one rectangle around a ComponentInfo element, inflated by a 3-unit margin on
 * each side and clipped to the adorner. The rectangle takes stroke, dash and fill from the
 * appearance, or the system highlight brush at thickness 3 when no appearance is given, and
 * ignores hit tests.
 */
using MivaFen;

namespace MivaFen.View.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using System.Windows.Documents;

	/// <summary>
	/// Highlight rectangle adorner
	/// </summary>
	internal class StubStack : Adorner
	{
		#region Internal Constants

		/// <summary>
		/// Default margin copied into keywordsHandle by the constructor and exposed by
		/// RemoveStream.
		/// </summary>
		internal const int generator = 3;

		#endregion

		#region Private Field(s)

		private PathVisualAppearance appearance;

		#endregion

		#region Protected Field(s)

		protected VisualCollection parentAddress;

		protected Rectangle syncObjectLength;

		protected bool childName;

		protected int keywordsHandle;

		#endregion

		#region Constructors

		internal StubStack(ComponentInfo element, PathVisualAppearance appearance)
			: base(element)
		{
			IsClipEnabled = true;
			childName = true;
			keywordsHandle = StubStack.generator;
			this.appearance = appearance;
			parentAddress = new VisualCollection(this);
			// RegisterSymbol reads appearance and fills parentAddress, so both are set first.
			RegisterSymbol();
		}

		#endregion

		#region Internal Properties

		internal int RemoveStream
		{
			get
			{
				return keywordsHandle;
			}
		}

		#endregion

		#region Protected Methods

		protected override int VisualChildrenCount
		{
			get
			{
				return parentAddress.Count;
			}
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
		}

		#region Overridables

		protected virtual void RegisterSymbol()
		{
			parentAddress.Clear();

			syncObjectLength = new Rectangle();

			if (appearance != null)
			{
				if (appearance.Outline != null)
				{
					syncObjectLength.Stroke = appearance.Outline.Brush;
					syncObjectLength.StrokeThickness = appearance.Outline.Thickness;
					syncObjectLength.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
					syncObjectLength.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
				}

				syncObjectLength.Fill = appearance.Fill;
			}
			else
			{
				// Without an appearance no fill is set, so only the highlight-coloured border is
				// drawn.
				syncObjectLength.Stroke = SystemColors.HighlightBrush;
				syncObjectLength.StrokeThickness = 3d;
			}

			// Not hit-test visible, so clicks and hover pass through to whatever lies beneath.
			syncObjectLength.IsHitTestVisible = false;
			parentAddress.Add(syncObjectLength);
		}

		protected override Visual GetVisualChild(int index)
		{
			return parentAddress[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// An element of 100 by 40 with margin 3 gives (-3, -3, 106, 46); the size comes from
			// DesiredSize, not finalSize.
			syncObjectLength.Arrange(new Rect(-keywordsHandle, -keywordsHandle, AdornedElement.DesiredSize.Width + 2 * keywordsHandle, AdornedElement.DesiredSize.Height + 2 * keywordsHandle));
			return base.ArrangeOverride(finalSize);
		}

		#endregion

		#endregion
	}
}
