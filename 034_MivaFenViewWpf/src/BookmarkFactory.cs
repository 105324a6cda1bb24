/*
 * Lets the user drag out a selection rectangle over a page and reports it. A left press on a page
 * captures the mouse and adds one reusable Rectangle, styled from the given appearance, to the
 * view's pages canvas. Each move resizes that Rectangle. Release frees the mouse, fixes the final
 * rectangle and, when it has positive width and height and LoadNetwork is true, passes the view
 * rectangle and its ResolvePackage result to the view's ExtractConfig. Right-clicking the shape
 * passes the same kind of arguments to ReplaceDomain, and ShowMenu unhooks the handler and removes
 * the shape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	internal class BookmarkFactory : TemplateFactory
	{
		/// <summary>
		/// When true, the rectangle stays on the canvas after release and is removed only at the
		/// next left press or in ShowMenu.
		/// </summary>
		private bool keepShape;
		private Point startPoint;
		private Point endPoint;
		private Rect selectionRect;
		/// <summary>
		/// Gates the notification sent at release; it is set true in the constructor and exposed
		/// through LoadNetwork. The right-click notification does not check it.
		/// </summary>
		private bool raiseSelectEvent;
		protected Shape generatorInstance;
		/// <summary>
		/// True from a left press that found a page until the matching release; move and release do
		/// nothing while it is false.
		/// </summary>
		protected bool optionsHandle;

		internal Rect ClearAddin
		{
			get
			{
				return selectionRect;
			}
		}

		internal bool LoadNetwork
		{
			get
			{
				return raiseSelectEvent;
			}
			set
			{
				raiseSelectEvent = value;
			}
		}

		internal BookmarkFactory(PdfDocumentView view, PathVisualAppearance appearance, bool keepShape)
			: base(view)
		{
			this.keepShape = keepShape;
			generatorInstance = new Rectangle();
			if (appearance.Outline != null)
			{
				generatorInstance.Stroke = appearance.Outline.Brush;
				generatorInstance.StrokeThickness = appearance.Outline.Thickness;
				generatorInstance.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
				generatorInstance.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
			}
			generatorInstance.Fill = appearance.Fill;
			// A right-click on the drawn shape reports the current selectionRect, which is the
			// default empty Rect if no drag has happened yet.
			generatorInstance.MouseRightButtonUp += OnShapeMouseRightButtonUp;
			selectionRect = default(Rect);
			raiseSelectEvent = true;
		}

		private void AddShape(Shape shape)
		{
			int index = FreeAddin.Children.Add(shape);
		}

		private void RemoveShape(Shape shape)
		{
			FreeAddin.Children.Remove(shape);
		}

		private void OnShapeMouseRightButtonUp(object sender, MouseButtonEventArgs mouseArgs)
		{
			MivaFen.Graphics.PdfVisualRectangle accessRectangle = dataEnabled.ResolvePackage(selectionRect);
			PdfRectangleSelectEventArgs e = new PdfRectangleSelectEventArgs(dataEnabled.RegisterTreeNode, selectionRect, accessRectangle);
			queryCount.ReplaceDomain(e);
		}

		/// <summary>
		/// Returns true unless the stored corners differ, in which case only a non-left button
		/// yields true.
		/// </summary>
		internal override bool RegisterTreeNode(Point position, MouseButton button)
		{
			if (startPoint.X != endPoint.X || startPoint.Y != endPoint.Y)
			{
				return button != MouseButton.Left;
			}
			return true;
		}

		internal override void LoadMemory(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
			base.LoadMemory(pageInfo, position, pagePosition, button);
			// The page is stored before the button check. optionsHandle is set only when it is
			// non-null, so the later clamping and ResolvePackage calls read the page from the
			// press that started the drag.
			dataEnabled = pageInfo;
			if (button == MouseButton.Left && pageInfo != null)
			{
				// A shape kept from the previous selection is taken off the canvas first, so the
				// same Rectangle is not added to Children twice.
				if (keepShape)
				{
					RemoveShape(generatorInstance);
				}
				optionsHandle = true;
				bool flag = queryCount.PagesView.CaptureMouse();
				startPoint = position;
				endPoint = position;
				AddShape(generatorInstance);
				UpdateSelection(startPoint, startPoint);
			}
		}

		internal override void CheckTeltanex(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
			base.CheckTeltanex(pageInfo, position, pagePosition, button);
			if (optionsHandle)
			{
				endPoint = position;
				// Clamps the moving corner into the page's area in view coordinates.
				if (queryCount.RestrictAnnotationsToVisiblePageArea)
				{
					endPoint = DeployControl(position);
				}
				UpdateSelection(startPoint, endPoint);
			}
		}

		internal override void ChangeProject(DialogSettings pageInfo, Point position, Point pagePosition, MouseButton button)
		{
			base.ChangeProject(pageInfo, position, pagePosition, button);
			if (!optionsHandle)
			{
				return;
			}
			queryCount.PagesView.ReleaseMouseCapture();
			optionsHandle = false;
			endPoint = position;
			if (queryCount.RestrictAnnotationsToVisiblePageArea)
			{
				endPoint = DeployControl(position);
			}
			UpdateSelection(startPoint, endPoint);
			if (!keepShape)
			{
				RemoveShape(generatorInstance);
			}
			// A zero-width or zero-height result, such as a click without movement, ends here with
			// no notification.
			if (!(selectionRect.Width > 0.0) || !(selectionRect.Height > 0.0) || !raiseSelectEvent)
			{
				return;
			}
			MivaFen.Graphics.PdfVisualRectangle accessRectangle = dataEnabled.ResolvePackage(selectionRect);
			PdfRectangleSelectEventArgs e = new PdfRectangleSelectEventArgs(dataEnabled.RegisterTreeNode, selectionRect, accessRectangle);
			queryCount.ExtractConfig(e);
		}

		internal override void ShowMenu()
		{
			generatorInstance.MouseRightButtonUp -= OnShapeMouseRightButtonUp;
			RemoveShape(generatorInstance);
		}

		/// <summary>
		/// Normalizes two corners into a rectangle with non-negative size, then moves and sizes the
		/// shape to match; start (50,80) and end (20,100) give X 20, Y 80, width 30, height 20.
		/// </summary>
		private void UpdateSelection(Point start, Point end)
		{
			selectionRect.X = start.X;
			double width = end.X - start.X;
			if (width < 0.0)
			{
				selectionRect.X = end.X;
				width = 0.0 - width;
			}
			selectionRect.Width = width;
			selectionRect.Y = start.Y;
			double height = end.Y - start.Y;
			if (height < 0.0)
			{
				selectionRect.Y = end.Y;
				height = 0.0 - height;
			}
			selectionRect.Height = height;
			Canvas.SetLeft(generatorInstance, selectionRect.X);
			Canvas.SetTop(generatorInstance, selectionRect.Y);
			generatorInstance.Width = selectionRect.Width;
			generatorInstance.Height = selectionRect.Height;
		}
	}
}
