using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Forms;
using System.Drawing.Drawing2D;
using MivaFen.Forms;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
  /// <summary>
  /// Provides support for creating circle annotations.
  /// </summary>
  class BookmarkProvider : ToolbarStack
  {
    /// <summary>
    /// Indicates whether rectangle creation process is active.
    /// </summary>
    private bool rectangleCreationMode;
    /// <summary>
    /// Start point of rectangle.
    /// </summary>
    private Point startPoint;
    /// <summary>
    /// Latest point of rectangle.
    /// </summary>
    private Point latestPoint;

    /// <summary>
    /// Bounding rectangle for all visual elements created during user interaction.
    /// </summary>
    private Rectangle interactionAreaRectangle;
    /// <summary>
    /// Appearance to be used when creating visual elements.
    /// </summary>
    private PathVisualAppearance visualAppearance;

    /// <summary>
    /// Initializes new instance of <see cref="BookmarkProvider"/> class with specified parent document view.
    /// </summary>
    /// <param name="documentView">Parent document view.</param>
    internal BookmarkProvider(PdfDocumentView documentView)
      : base(documentView)
    {
      interactionAreaRectangle = new Rectangle();
      visualAppearance = documentView.DefaultCircleAnnotationAppearance;
    }

    /// <summary>
    /// Returns value indicating whether action should not be created based on specified Form parameters.
    /// </summary>
    internal override bool ReduceTextFile(Point formPosition, MouseButtons FormButton)
    {
      //Artificial check to prevert creating fields of zero width or height.
      if ((this.startPoint.X == this.latestPoint.X) && (this.startPoint.Y == this.latestPoint.Y))
      {
        // Only a drag that ends where it started is rejected. A purely horizontal or vertical drag
        // still passes, with one side of zero.
        return true;
      }
      return !(FormButton == MouseButtons.Left);
    }

    /// <summary>
    /// Handles mouse down action within PDF document view by setting up internal state according to Form parameters.
    /// </summary>
    internal override void ReplaceBuilder(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // Process only left mouse button.
      if (formButton == MouseButtons.Left)
      {
        if (visualPage != null)
        {
          this.rectangleCreationMode = true;
          this.startPoint = formPosition;
          // Both points start equal, so a click with no move counts as zero-size in
          // ReduceTextFile.
          this.latestPoint = formPosition;
          // The page is kept here because DisconnectPane builds the annotation on this page, not
          // on the page under the pointer at release.
          this.childUri = visualPage;
        }
      }
    }

    /// <summary>
    /// Handles mouse move action within PDF document view by setting up internal state according to Form parameters and by performing some actions.
    /// </summary>
    internal override void AllocateTreeNode(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      if (this.rectangleCreationMode)
      {
        if (this.lastOptions.RestrictAnnotationsToVisiblePageArea)
        {
          formPosition = BuildBookmark(formPosition);
        }
        // Update interaction area by using current point as latest.
        this.updateInteractionArea(visualPage, formPosition, true);
      }
          }

    /// <summary>
    /// Handles mouse up action within PDF document view by performing various actions.
    /// </summary>
    internal override void DisconnectPane(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // Process only when rectangle creation mode is active.
      if (this.rectangleCreationMode)
      {
        // The mode is cleared first. The final updateInteractionArea passes latest as false, and
        // DisposeNode draws nothing while the mode is off.
        this.rectangleCreationMode = false;

        if (this.lastOptions.RestrictAnnotationsToVisiblePageArea)
        {
          formPosition = BuildBookmark(formPosition);
        }

        // Update interaction area by using current point as latest.
        this.updateInteractionArea(this.childUri, formPosition, false);

        // Create native PDF equivalent.
        PdfCircleAnnotation nativeAnnotation = new PdfCircleAnnotation();
        // The annotation rectangle comes from interactionAreaRectangle, which holds only the
        // start-to-end rectangle because updateInteractionArea resets it when it finishes. That
        // call must stay before this line, or the annotation would get the union with earlier
        // preview frames.
        nativeAnnotation.VisualRectangle = this.childUri.PrintOutline(this.interactionAreaRectangle);

        SolidBrush visualBrush = this.visualAppearance.Fill;
        if (visualBrush != null)
        {
          nativeAnnotation.InteriorColor = new PdfRgbColor(visualBrush.Color.R, visualBrush.Color.G, visualBrush.Color.B);

          // Set transparency.
          if (visualBrush.Color.A < 255)
          {
            // Example: an alpha of 128 gives 128/255 ≈ 0.502. A fully opaque fill leaves Opacity
            // untouched.
            nativeAnnotation.Opacity = (double)(visualBrush.Color.A) / (double)255;
          }
        }

        Pen visualPen = this.visualAppearance.Outline;
        if (visualPen != null)
        {
          // When a pen exists, its alpha is written to Opacity unconditionally below, overwriting
          // any fill alpha set above.
          nativeAnnotation.Border = new PdfAnnotationBorder();
          nativeAnnotation.Border.Color = new PdfRgbColor(visualPen.Color.R, visualPen.Color.G, visualPen.Color.B);
          nativeAnnotation.Border.Width = visualPen.Width;

          // Set border dashing.
          if (visualPen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
          {
            nativeAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
          }
          // DashPattern is set even for solid pens; only Style depends on DashStyle.
          nativeAnnotation.Border.DashPattern = PathVisualAppearance.AllocateRegistry(visualPen);

          // Set transparency.
          nativeAnnotation.Opacity = (double)(visualPen.Color.A) / (double)255;
        }

        // Provide constructed element to documentView.
        this.RebuildBitmap(nativeAnnotation);
      }
    }

    /// <summary>
    /// Make necessary updates to active rectangle within internal state.
    /// </summary>
    private void updateInteractionArea(OutlineSet visualPage, Point formPosition, bool latest)
    {
      this.latestPoint = formPosition;

      // Guard against negative columns and rows sizes.
      int x = this.startPoint.X;
      int rectangleWidth = this.latestPoint.X - this.startPoint.X;
      if (rectangleWidth < 0)
      {
        x = this.latestPoint.X;
        rectangleWidth = -rectangleWidth;
      }

      int y = this.startPoint.Y;
      int rectangleHeight = this.latestPoint.Y - this.startPoint.Y;
      if (rectangleHeight < 0)
      {
        y = this.latestPoint.Y;
        rectangleHeight = -rectangleHeight;
      }

      Rectangle currentAreaRectangle = new Rectangle(x, y, rectangleWidth, rectangleHeight);

      // Use Union() so that to make bounding rectangle for all visual elements created during user interaction.
      if (!this.interactionAreaRectangle.IsEmpty)
      {
        // While the field is all zero, as it is right after construction, the union is skipped and
        // the buffer covers only the pen margin around the client origin. The reset at the end
        // then lets the next move cover the shape.
        if (!this.interactionAreaRectangle.Contains(currentAreaRectangle))
        {
          // The union with the previous frame's rectangle means this repaint also covers where the
          // last preview was drawn, so a shrinking drag leaves no stale outline. Example: previous
          // (10,10,100,50) and current (10,10,60,30) give a repaint of (10,10,100,50).
          this.interactionAreaRectangle = Rectangle.Union(this.interactionAreaRectangle, currentAreaRectangle);
        }
      }

      int residualPenWidth = 0;
      if (this.visualAppearance.Outline != null)
      {
        // This margin on each side keeps the outline's stroke, which reaches past the rectangle,
        // inside the repainted area. Example: a pen width of 1 gives (int)6.5 = 6, and a width of
        // 2.5 gives 8.
        residualPenWidth = (int)(this.visualAppearance.Outline.Width + 5.5);
      }

      // Example: a 100x50 area with a margin of 6 gives a 112x62 buffer, spanning client (X-6,
      // Y-6) to (X+106, Y+56).
      using (Bitmap combinedBitmap = new Bitmap(this.interactionAreaRectangle.Width + (2 * residualPenWidth), this.interactionAreaRectangle.Height + (2 * residualPenWidth), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
      {
        // Draw graphicsElements onto bitmap.
        using (System.Drawing.Graphics bufferElements = System.Drawing.Graphics.FromImage(combinedBitmap))
        {
          // Set translation to make combinedBitmap repesent client area rectangle so that it can be used during rendering operation.
          bufferElements.TranslateTransform(-(this.interactionAreaRectangle.X) + residualPenWidth, -(this.interactionAreaRectangle.Y - residualPenWidth));

          // This fills the buffer for the padded area before the shape is drawn, so the shape ends
          // up on top and the whole area reaches the client in one draw.
          this.lastOptions.UpdateStub(bufferElements, new Rectangle(this.interactionAreaRectangle.X - residualPenWidth, this.interactionAreaRectangle.Y - residualPenWidth, this.interactionAreaRectangle.Width + (2 * residualPenWidth), this.interactionAreaRectangle.Height + (2 * residualPenWidth)), false, null);

          // Make the shape being created re-render itself.
          if (latest)
          {
            // Only mouse moves pass latest as true. The mouse-up call leaves the shape out, so the
            // final repaint removes the preview.
            bufferElements.SmoothingMode = SmoothingMode.AntiAlias;
            this.DisposeNode(bufferElements);
          }
        }

        // Draw combined bitmap on client surface.
        using (System.Drawing.Graphics graphicsElements = this.lastOptions.CreateGraphics())
        {
          // The buffer is drawn at the same (X - margin, Y - margin) that the translation maps to
          // buffer origin, so shapes drawn in client coordinates land where they belong.
          graphicsElements.DrawImageUnscaled(combinedBitmap, this.interactionAreaRectangle.X - residualPenWidth, this.interactionAreaRectangle.Y - residualPenWidth);
        }
      }

      // Restore original values for rectangle that was modified by Union() method.
      this.interactionAreaRectangle.X = x;
      this.interactionAreaRectangle.Y = y;
      this.interactionAreaRectangle.Width = rectangleWidth;
      this.interactionAreaRectangle.Height = rectangleHeight;
    }

    /// <summary>
    /// Renders shape of circle annotation using specified graphics context.
    /// </summary>
    /// <param name="graphics">Graphics context for rendering.</param>
    internal override void DisposeNode(System.Drawing.Graphics graphics)
    {
      // Process only when shape creation mode is active.
      if (this.rectangleCreationMode)
      {
        // This uses the same normalization as updateInteractionArea, so the preview matches the
        // rectangle that is finally stored.
        int x = this.startPoint.X;
        int width = this.latestPoint.X - this.startPoint.X;
        if (width < 0)
        {
          x = this.latestPoint.X;
          width = -width;
        }

        int y = this.startPoint.Y;
        int height = this.latestPoint.Y - this.startPoint.Y;
        if (height < 0)
        {
          y = this.latestPoint.Y;
          height = -height;
        }

        if (this.visualAppearance.Fill != null)
        {
          // The fill is drawn before the outline so it cannot cover the stroke.
          graphics.FillEllipse(this.visualAppearance.Fill, x, y, width, height);
        }

        if (this.visualAppearance.Outline != null)
        {
          graphics.DrawEllipse(this.visualAppearance.Outline, x, y, width, height);
        }

        // Update PDF selection highlight.
        this.lastOptions.ExitActivity(0).UpdateMenuItem(graphics, new Rectangle(x, y, width, height), this.lastOptions.SelectionRectangleAppearance);
      }
    }
  }

  /// <summary>
  /// Provides support for creating file attachment annotations.
  /// </summary>
  class TreeNodeEventArgs : ToolbarStack
  {
    /// <summary>
    /// Appearance to be used when creating visual elements.
    /// </summary>
    private PathVisualAppearance visualAppearance;

    /// <summary>
    /// Initializes new instance of <see cref="TreeNodeEventArgs"/> class with specified parent document view.
    /// </summary>
    /// <param name="documentView">Parent document view.</param>
    internal TreeNodeEventArgs(PdfDocumentView documentView)
      : base(documentView)
    {
      visualAppearance = documentView.DefaultFileAttachmentAnnotationAppearance;
    }

    /// <summary>
    /// Returns value indicating whether action should not be created based on specified Form parameters.
    /// </summary>
    internal override bool ReduceTextFile(Point formPosition, MouseButtons FormButton)
    {
      return !(FormButton == MouseButtons.Left);
    }

    /// <summary>
    /// Handles mouse down action within PDF document view by setting up internal state according to Form parameters.
    /// </summary>
    internal override void ReplaceBuilder(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {      
    }

    /// <summary>
    /// Handles mouse move action within PDF document view by setting up internal state according to Form parameters and by performing some actions.
    /// </summary>
    internal override void AllocateTreeNode(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {      
    }

    /// <summary>
    /// Handles mouse up action within PDF document view by performing various actions.
    /// </summary>
    internal override void DisconnectPane(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // No drag is needed here. The attachment goes at the release point on the page passed at
      // release, and a release over no page creates nothing.
      if (visualPage != null)
      {
        this.childUri = visualPage;
        PdfFileAttachmentAnnotation nativeAnnotation = new PdfFileAttachmentAnnotation();
        nativeAnnotation.Location = this.childUri.QuoteServer(formPosition.X, formPosition.Y);

        if (this.visualAppearance.Fill != null)
        {
          nativeAnnotation.InteriorColor = new PdfRgbColor(this.visualAppearance.Fill.Color.R, this.visualAppearance.Fill.Color.G, this.visualAppearance.Fill.Color.B);

          // Set transparency.
          if (this.visualAppearance.Fill.Color.A < 255)
          {
            nativeAnnotation.Opacity = (double)(this.visualAppearance.Fill.Color.A) / (double)255;
          }
        }

        if (this.visualAppearance.Outline != null)
        {
          // Outline alpha overwrites any Opacity taken from the fill, as in the circle tool.
          nativeAnnotation.OutlineColor = new PdfRgbColor(this.visualAppearance.Outline.Color.R, this.visualAppearance.Outline.Color.G, this.visualAppearance.Outline.Color.B);

          // Set transparency.
          nativeAnnotation.Opacity = (double)(this.visualAppearance.Outline.Color.A) / (double)255;
        }

        // Provide constructed element to documentView.
        this.RebuildBitmap(nativeAnnotation);
      }
    }
  }

  /// <summary>
  /// Provides support for creating form fields.
  /// </summary>
  class DomainEditor : ToolbarStack
  {
    /// <summary>
    /// Form fields mode.
    /// </summary>
    private PdfUserInteractionMode formFieldsMode;
    /// <summary>
    /// Indicates whether rectangle creation process is active.
    /// </summary>
    private bool rectangleCreationMode;
    /// <summary>
    /// Start point of rectangle.
    /// </summary>
    private Point startPoint;
    /// <summary>
    /// Latest point of rectangle.
    /// </summary>
    private Point latestPoint;

    /// <summary>
    /// Bounding rectangle for all visual elements created during user interaction.
    /// </summary>
    private Rectangle interactionAreaRectangle;
    /// <summary>
    /// Appearance to be used when creating visual elements.
    /// </summary>
    private PathVisualAppearance visualAppearance;

    /// <summary>
    /// Initializes new instance of <see cref="DomainEditor"/> class with specified parent document view.
    /// </summary>
    /// <param name="documentView">Parent document view.</param>
    internal DomainEditor(PdfDocumentView documentView)
      : base(documentView)
    {
      interactionAreaRectangle = new Rectangle();
      visualAppearance = documentView.DefaultFormFieldAppearance;
      // The mode is read once here, so a later change to UserInteractionMode does not reach this
      // instance.
      formFieldsMode = documentView.UserInteractionMode;
    }

    /// <summary>
    /// Returns value indicating whether action should not be created based on specified Form parameters.
    /// </summary>
    internal override bool ReduceTextFile(Point formPosition, MouseButtons FormButton)
    {
      //Artificial check to prevert creating fields of zero width or height.
      if ((this.startPoint.X == this.latestPoint.X) && (this.startPoint.Y == this.latestPoint.Y))
      {
        return true;
      }

      return !(FormButton == MouseButtons.Left);
    }

    /// <summary>
    /// Handles mouse down action within PDF document view by setting up internal state according to Form parameters.
    /// </summary>
    internal override void ReplaceBuilder(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // Process only left mouse button.
      if (formButton == MouseButtons.Left)
      {
        if (visualPage != null)
        {
          this.rectangleCreationMode = true;
          this.startPoint = formPosition;
          this.latestPoint = formPosition;
          this.childUri = visualPage;
        }
      }
    }

    /// <summary>
    /// Handles mouse move action within PDF document view by setting up internal state according to Form parameters and by performing some actions.
    /// </summary>
    internal override void AllocateTreeNode(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      if (this.rectangleCreationMode)
      {
        if (this.lastOptions.RestrictAnnotationsToVisiblePageArea)
        {
          formPosition = BuildBookmark(formPosition);
        }
        // Update interaction area by using current point as latest.
        this.updateInteractionArea(visualPage, formPosition, true);
      }
          }

    /// <summary>
    /// Handles mouse up action within PDF document view by performing various actions.
    /// </summary>
    internal override void DisconnectPane(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // Process only when rectangle creation mode is active.
      if (this.rectangleCreationMode)
      {
        this.rectangleCreationMode = false;

        if (this.lastOptions.RestrictAnnotationsToVisiblePageArea)
        {
          formPosition = BuildBookmark(formPosition);
        }

        // Update interaction area by using current point as latest.
        this.updateInteractionArea(this.childUri, formPosition, false);

        // Create visual wrapper for MivaFen field.
        // Initialize empty parent field with unique name.
        PdfField parentField = null;
        // The name is a fixed prefix plus the current time in the format from NavigateActivity;
        // the time is the only part that varies between fields.
        string fieldName = DatabaseDesigner.NavigateActivity(3857) + DateTime.Now.ToString(DatabaseDesigner.NavigateActivity(3860));

        // This instance must be created while the mode is one of the field modes below. Any other
        // mode leaves parentField null, and the widget access after the switch throws.
        switch (this.formFieldsMode)
        {
          case PdfUserInteractionMode.AddTextBoxField:
            parentField = new PdfTextBoxField(fieldName);
            break;
          case PdfUserInteractionMode.AddCheckBoxField:
            parentField = new PdfCheckBoxField(fieldName);
            (parentField.Widgets[0] as PdfCheckBoxWidget).ExportValue = DatabaseDesigner.NavigateActivity(3877);
            (parentField.Widgets[0] as PdfCheckWidget).CheckStyle = MivaFen.Forms.PdfCheckStyle.Check;
            break;
          case PdfUserInteractionMode.AddRadioButtonField:
            parentField = new PdfRadioButtonField(fieldName);
            parentField.Widgets.Add(new PdfRadioButtonWidget());
            (parentField.Widgets[0] as PdfCheckWidget).ExportValue = DatabaseDesigner.NavigateActivity(3877);
            (parentField.Widgets[0] as PdfCheckWidget).CheckStyle = MivaFen.Forms.PdfCheckStyle.Circle;
            break;
          case PdfUserInteractionMode.AddListBoxField:
            parentField = new PdfListBoxField(fieldName);
            break;
          case PdfUserInteractionMode.AddComboBoxField:
            parentField = new PdfComboBoxField(fieldName);
            break;
          case PdfUserInteractionMode.AddPushButtonField:
            parentField = new PdfPushButtonField(fieldName);
            break;
          case PdfUserInteractionMode.AddSignatureField:
            parentField = new PdfSignatureField(fieldName);
            break;
        }

        // Only the first widget gets the rectangle and the colors.
        parentField.Widgets[0].VisualRectangle = this.childUri.PrintOutline(this.interactionAreaRectangle);

        // Setup visual appearance.
        SolidBrush visualBrush = this.visualAppearance.Fill;
        if (visualBrush != null)
        {
          // Only RGB is copied. Unlike the annotation tools, neither fill nor outline alpha is
          // applied to the field.
          parentField.Widgets[0].BackgroundColor = new PdfRgbColor(visualBrush.Color.R, visualBrush.Color.G, visualBrush.Color.B);
        }

        Pen visualPen = this.visualAppearance.Outline;
        if (visualPen != null)
        {
          parentField.Widgets[0].BorderColor = new PdfRgbColor(visualPen.Color.R, visualPen.Color.G, visualPen.Color.B);
          parentField.Widgets[0].BorderWidth = visualPen.Width;
        }

        // Provide constructed element to documentView.
        this.DisposeTextFile(parentField);
      }
    }

    /// <summary>
    /// Provides constructed MivaFen.Forms.PdfFileld instance to document view.
    /// </summary>
    /// <param name="nativeFieldLocal">MivaFen.Forms.PdfFileld instance created on user interaction.</param>
    protected void DisposeTextFile(MivaFen.Forms.PdfField nativeFieldLocal)
    {
      // Wrap MivaFen field to visual one.
      PdfVisualField visualField = PdfVisualField.DisconnectComponent(nativeFieldLocal);

      // Unregister visual wrapper until user interaction has been completed.
      visualField.VisualWidgets[0].SplitContext = false;
      visualField.AttachFile = true;
      // This stays true when UpdatePackage is off, so the field is then added without asking.
      bool ignoreVisualfield = true;

      if (this.lastOptions.UpdatePackage)
      {
        // The widget gets its page before the event, so handlers see where the field would go.
        visualField.VisualWidgets[0].VisualPage = this.childUri.RegisterImage;
        PdfVisualFieldAddEventArgs args = new PdfVisualFieldAddEventArgs(visualField);
        this.lastOptions.DisconnectToolbar(args);

        // If a handler clears AllowAdd, the field is not added, its widget keeps SplitContext
        // false, and EndUpdate is not called.
        ignoreVisualfield = args.AllowAdd;
      }

      if (ignoreVisualfield)
      {
        this.childUri.RegisterImage.VisualFields.Add(visualField);

        if (this.lastOptions.ReduceTeltanex)
        {
          PdfVisualFieldAddEventArgs args = new PdfVisualFieldAddEventArgs(visualField);
          // This second event fires only after the field is in the page's collection.
          this.lastOptions.ListAssembly(args);
        }

        // The widget is re-enabled only after Add and the after-add event.
        visualField.VisualWidgets[0].SplitContext = true;
        visualField.VisualWidgets[0].EndUpdate();
      }
    }

    /// <summary>
    /// Make necessary updates to active rectangle within internal state.
    /// </summary>
    private void updateInteractionArea(OutlineSet visualPage, Point formPosition, bool latest)
    {
      this.latestPoint = formPosition;

      // Guard against negative columns and rows sizes.
      int x = this.startPoint.X;
      int rectangleWidth = this.latestPoint.X - this.startPoint.X;
      if (rectangleWidth < 0)
      {
        x = this.latestPoint.X;
        rectangleWidth = -rectangleWidth;
      }

      int y = this.startPoint.Y;
      int rectangleHeight = this.latestPoint.Y - this.startPoint.Y;
      if (rectangleHeight < 0)
      {
        y = this.latestPoint.Y;
        rectangleHeight = -rectangleHeight;
      }

      Rectangle currentAreaRectangle = new Rectangle(x, y, rectangleWidth, rectangleHeight);

      // Use Union() so that to make bounding rectangle for all visual elements created during user interaction.
      if (!this.interactionAreaRectangle.IsEmpty)
      {
        if (!this.interactionAreaRectangle.Contains(currentAreaRectangle))
        {
          this.interactionAreaRectangle = Rectangle.Union(this.interactionAreaRectangle, currentAreaRectangle);
        }
      }

      int residualPenWidth = 0;
      if (this.visualAppearance.Outline != null)
      {
        residualPenWidth = (int)(this.visualAppearance.Outline.Width + 5.5);
      }

      using (Bitmap combinedBitmap = new Bitmap(this.interactionAreaRectangle.Width + (2 * residualPenWidth), this.interactionAreaRectangle.Height + (2 * residualPenWidth), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
      {
        // Draw graphicsElements onto bitmap.
        using (System.Drawing.Graphics bufferElements = System.Drawing.Graphics.FromImage(combinedBitmap))
        {
          // Set translation to make combinedBitmap repesent client area rectangle so that it can be used during rendering operation.
          bufferElements.TranslateTransform(-(this.interactionAreaRectangle.X) + residualPenWidth, -(this.interactionAreaRectangle.Y - residualPenWidth));

          this.lastOptions.UpdateStub(bufferElements, new Rectangle(this.interactionAreaRectangle.X - residualPenWidth, this.interactionAreaRectangle.Y - residualPenWidth, this.interactionAreaRectangle.Width + (2 * residualPenWidth), this.interactionAreaRectangle.Height + (2 * residualPenWidth)), false, null);

          // Make the shape being created re-render itself.
          if (latest)
          {
            // Unlike the circle tool, no anti-aliasing is set, and only the selection highlight is
            // drawn.
            this.DisposeNode(bufferElements);
          }
        }

        // Draw combined bitmap on client surface.
        using (System.Drawing.Graphics graphicsElements = this.lastOptions.CreateGraphics())
        {
          graphicsElements.DrawImageUnscaled(combinedBitmap, this.interactionAreaRectangle.X - residualPenWidth, this.interactionAreaRectangle.Y - residualPenWidth);
        }
      }

      // Restore original values for rectangle that was modified by Union() method.
      this.interactionAreaRectangle.X = x;
      this.interactionAreaRectangle.Y = y;
      this.interactionAreaRectangle.Width = rectangleWidth;
      this.interactionAreaRectangle.Height = rectangleHeight;
    }

    /// <summary>
    /// Renders shape of child (or parent) form field using specified graphics context.
    /// </summary>
    /// <param name="graphics">Graphics context for rendering.</param>
    internal override void DisposeNode(System.Drawing.Graphics graphics)
    {
      // Process only when shape creation mode is active.
      if (this.rectangleCreationMode)
      {
        int x = this.startPoint.X;
        int width = this.latestPoint.X - this.startPoint.X;
        if (width < 0)
        {
          x = this.latestPoint.X;
          width = -width;
        }

        int y = this.startPoint.Y;
        int height = this.latestPoint.Y - this.startPoint.Y;
        if (height < 0)
        {
          y = this.latestPoint.Y;
          height = -height;
        }

        // Update PDF selection highlight.
        this.lastOptions.ExitActivity(0).UpdateMenuItem(graphics, new Rectangle(x, y, width, height), this.visualAppearance);
      }
    }
  }

  /// <summary>
  /// Provides support for creating ink annotations.
  /// </summary>
  class DockingPaneSet : ToolbarStack
  {
    /// <summary>
    /// Indicates whether rectangle creation process is active.
    /// </summary>
    private bool rectangleCreationMode;
    /// <summary>
    /// List of unique points marking internal path.
    /// </summary>
    private List<Point> internalPoints;

    /// <summary>
    /// Bounding rectangle for all visual elements created during user interaction.
    /// </summary>
    private RectangleF interactionAreaRectangle;
    /// <summary>
    /// Appearance to be used when creating visual elements.
    /// </summary>
    private PathVisualAppearance visualAppearance;
    /// <summary>
    /// Graphics object to allow talk with underlying client surface.
    /// </summary>
    private System.Drawing.Graphics visualPad;

    /// <summary>
    /// Initializes new instance of <see cref="DockingPaneSet"/> class with specified parent document view.
    /// </summary>
    /// <param name="documentView">Parent document view.</param>
    internal DockingPaneSet(PdfDocumentView documentView)
      : base(documentView)
    {
      this.interactionAreaRectangle = new Rectangle();
      this.visualAppearance = documentView.DefaultInkAnnotationAppearance;
      this.internalPoints = new List<Point>();
    }

    /// <summary>
    /// Returns value indicating whether action should not be created based on specified Form parameters.
    /// </summary>
    internal override bool ReduceTextFile(Point formPosition, MouseButtons FormButton)
    {
      if (FormButton == MouseButtons.Left)
      {
        //Artificial check to prevert creating ink with zero width or height.
        if (this.internalPoints.Count == 1)
        {
          // A single point means a click without any move.
          return true;
        }
        if (this.internalPoints.Count == 2)
        {
          // Only the two-point case is compared, so three or more identical points still pass.
          if ((this.internalPoints[0].X == this.internalPoints[1].X) && (this.internalPoints[0].Y == this.internalPoints[1].Y))
          { 
            return true;
          }
        }
        return false;
      }

      // Any button other than left reports true.
      return true;
    }

    /// <summary>
    /// Handles mouse down action within PDF document view by setting up internal state according to Form parameters.
    /// </summary>
    internal override void ReplaceBuilder(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // Process only left mouse button.
      if (formButton == MouseButtons.Left)
      {
        if (visualPage != null)
        {
          // This Graphics lives from mouse down to mouse up. Each move draws one segment straight
          // onto the control without a buffer, and DisconnectPane disposes it.
          this.visualPad = this.lastOptions.CreateGraphics();
          this.rectangleCreationMode = true;
          this.childUri = visualPage;
          this.internalPoints.Add(formPosition);
        }
      }
    }

    /// <summary>
    /// Handles mouse move action within PDF document view by setting up internal state according to Form parameters and by performing some actions.
    /// </summary>
    internal override void AllocateTreeNode(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      if (this.rectangleCreationMode)
      {
        if (this.lastOptions.RestrictAnnotationsToVisiblePageArea)
        {
          formPosition = BuildBookmark(formPosition);
        }

        // Draw area update.
        if (this.visualAppearance.Outline != null)
        {
          // The segment runs from the last stored point to the new one. The list is never empty
          // here because mouse down stored the first point.
          this.visualPad.DrawLine(this.visualAppearance.Outline, this.internalPoints[this.internalPoints.Count - 1].X, this.internalPoints[this.internalPoints.Count - 1].Y, formPosition.X, formPosition.Y);
        }

        // The point is added after drawing, so the Count - 1 index above still referred to the
        // previous point.
        this.internalPoints.Add(formPosition);
      }
    }

    /// <summary>
    /// Handles mouse up action within PDF document view by performing various actions.
    /// </summary>
    internal override void DisconnectPane(OutlineSet visualPage, Point formPosition, MouseButtons formButton)
    {
      // Process only when rectangle creation mode is active.
      if (this.rectangleCreationMode)
      {
        this.rectangleCreationMode = false;

        // Stop drawing directly into the form.
        this.visualPad.Dispose();

        if (this.lastOptions.RestrictAnnotationsToVisiblePageArea)
        {
          formPosition = BuildBookmark(formPosition);
        }

        // Create native PDF equivalent.
        PdfInkAnnotation nativeAnnotation = new PdfInkAnnotation();
        // Each annotation holds one stroke, a single inner array with all points in order. Points
        // are stored as mouse positions and go through QuoteServer only here.
        PdfPoint[][] pdfPoints = new PdfPoint[1][];
        pdfPoints[0] = new PdfPoint[this.internalPoints.Count];
        for (int i = 0; i < this.internalPoints.Count; i++)
        {
          pdfPoints[0][i] = this.childUri.QuoteServer(this.internalPoints[i].X, this.internalPoints[i].Y);
        }
        nativeAnnotation.Points = pdfPoints;

        Pen visualPen = this.visualAppearance.Outline;
        if (visualPen != null)
        {
          nativeAnnotation.Ink = new PdfAnnotationBorder();
          nativeAnnotation.Ink.Color = new PdfRgbColor(visualPen.Color.R, visualPen.Color.G, visualPen.Color.B);
          nativeAnnotation.Ink.Width = visualPen.Width;

          // Set border dashing.
          if (visualPen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
          {
            nativeAnnotation.Ink.Style = PdfAnnotationBorderStyle.Dashed;
          }
          // As with the circle border, DashPattern is set regardless of DashStyle.
          nativeAnnotation.Ink.DashPattern = PathVisualAppearance.AllocateRegistry(visualPen);

          // Set transparency.
          nativeAnnotation.Opacity = (double)(visualPen.Color.A) / (double)255;
        }

        // Provide constructed element to documentView.
        this.RebuildBitmap(nativeAnnotation);

        // The list is cleared after the annotation is handed over, so the next stroke starts
        // empty.
        this.internalPoints.Clear();
      }
    }

    /// <summary>
    /// Renders shape of ink annotation using specified graphics context.
    /// </summary>
    /// <param name="graphics">Graphics context for rendering.</param>
    internal override void DisposeNode(System.Drawing.Graphics graphics)
    {
      // Process only when shape creation mode is active.
      if (this.rectangleCreationMode)
      {
        // Draw area update.
        if (this.visualAppearance.Outline != null)
        {
          // A repaint redraws every segment, because lines drawn through the Graphics from
          // CreateGraphics do not survive a repaint of the control.
          for (int i = 0; i < this.internalPoints.Count - 1; i++)
          {
            graphics.DrawLine(this.visualAppearance.Outline, this.internalPoints[i].X, this.internalPoints[i].Y, this.internalPoints[i + 1].X, this.internalPoints[i + 1].Y);
          }
        }
      }
    }
  }
}
