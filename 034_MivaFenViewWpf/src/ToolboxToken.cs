/*
 * Adorner that gives its element one move thumb covering the element, plus optional start and end
 * handles. The handles exist only when CloneNetwork or RebuildPartition is set, and they come from
 * SortPackage, so subclasses choose their shape. IncreaseFunction creates the thumbs, subscribes
 * their drag events and fills wrapperSet; ArrangeOverride lays them out from the element's
 * OpenMenu and HideServer points; BuildBuilder detaches the handlers. Every drag event ends up at
 * the SymbolProvider found through DisconnectSelection.ChangeToolbar.InteractionHandler, as either
 * a point or a change. IncreaseFunction must run before ArrangeOverride and BuildBuilder, because
 * both use previousVersion without a null check.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MivaFen.View.Wpf
{
  internal class ToolboxToken : IconFactory
  {
    internal ToolboxToken (ComponentDesigner element, int options, bool active) : base (element, options, active)
    {
      parentWrapper = false;
    }//--------------------------------------------------------------------------
    protected override void IncreaseFunction (PathVisualAppearance appearance, bool enabled)
    {
      // Clearing first stops thumbs from an earlier call from staying in wrapperSet alongside the
      // new ones.
      wrapperSet.Clear ();

      ComponentDesigner c = AdornedElement as ComponentDesigner;
      // The move thumb is always created, so previousVersion is non-null once this method has run.
      previousVersion = new SelectionManager (c, appearance, enabled);
      previousVersion.Cursor = System.Windows.Input.Cursors.SizeAll;
      previousVersion.DragStarted			 += MoveThumb_DragStarted;
      previousVersion.DragDelta			  += MoveThumb_DragDelta;
      previousVersion.DragCompleted	  += MoveThumb_DragCompleted;

      int g = wrapperSet.Add (previousVersion);

      if (CloneNetwork)
      {
        variableInstance = SortPackage (appearance);
        variableInstance.Cursor = System.Windows.Input.Cursors.SizeNWSE;
        // The Tag tells this thumb apart from the end handle, which is tagged FileSite.wrapperSet.
        variableInstance.Tag = FileSite.urlMap;
        variableInstance.DragStarted += ResizeStartHandle_DragStarted;
        variableInstance.DragDelta += ResizeStartHandle_DragDelta;
        variableInstance.DragCompleted += ResizeStartHandle_DragCompleted;
        int k = wrapperSet.Add (variableInstance);
      }
      if (RebuildPartition)
      {
        namesID = SortPackage (appearance);
        namesID.Cursor = System.Windows.Input.Cursors.SizeNWSE;
        namesID.Tag = FileSite.wrapperSet;
        namesID.DragStarted += ResizeEndHandle_DragStarted;
        namesID.DragDelta += ResizeEndHandle_DragDelta;
        namesID.DragCompleted += ResizeEndHandle_DragCompleted;
        wrapperSet.Add (namesID);
      }
    }

    //------------------------------------------------------------------------
    protected override Size ArrangeOverride (Size finalSize)
    {
      // The bounds come from DesiredSize, so the move thumb covers the size the element asked for
      // rather than finalSize.
      Rect adornedEditorBounds = new Rect (AdornedElement.DesiredSize);

      // This uses an as cast, so if the adorned element is not a DiskConverter, miniEditor is null
      // and the next line throws NullReferenceException.
      DiskConverter miniEditor = AdornedElement as DiskConverter;



      // p positions the start handle and p1 the end handle. Both points are also handed to the
      // SelectionManager before the move thumb is arranged.
      Point p = miniEditor.OpenMenu;
      Point p1 = miniEditor.HideServer;

      (previousVersion as SelectionManager).TestAssembly(p, p1);

      previousVersion.Arrange (new Rect (0, 0, adornedEditorBounds.Width, adornedEditorBounds.Height));

      if (CloneNetwork)
      {
        if (RebuildPartition)
        {
          // Each handle is a 12 by 12 box centred on its point, so a point at (40, 30) gives
          // Rect(34, 24, 12, 12). Handles are positioned only when both CloneNetwork and
          // RebuildPartition are true.
          variableInstance.Arrange (new Rect (p.X - 6, p.Y - 6, 12, 12));
          namesID.Arrange (new Rect (p1.X - 6, p1.Y - 6, 12, 12));
        }
      }

      return base.ArrangeOverride (finalSize);
    }
    //------------------------------------------------------------------------

    private void MoveThumb_DragStarted (object sender, DragStartedEventArgs e)
    {
      ComponentDesigner de = AdornedElement as ComponentDesigner;

      // The move thumb's origin goes through its own PointToScreen and then through
      // ChangeToolbar.PointToScreen. The drag's starting offset is added afterwards, so the point
      // follows where the mouse went down inside the thumb.
      Point p = previousVersion.PointToScreen (new Point (0, 0));
      p = de.DisconnectSelection.ChangeToolbar.PointToScreen (p);
      p.X += e.HorizontalOffset;
      p.Y += e.VerticalOffset;
      bool flagInside = ((de.DisconnectSelection.ChangeToolbar.InteractionHandler) as SymbolProvider).QuoteContext (p);

    }
    //------------------------------------------------------------------------
    private void MoveThumb_DragDelta (object sender, DragDeltaEventArgs e)
    {
      ((((AdornedElement as ComponentDesigner).DisconnectSelection.ChangeToolbar.InteractionHandler) as SymbolProvider) as SymbolProvider).AllocateTemplate (e.HorizontalChange, e.VerticalChange);
    }
    //------------------------------------------------------------------------
    private void MoveThumb_DragCompleted (object sender, DragCompletedEventArgs e)
    {
      DiskConverter f = AdornedElement as DiskConverter;
      // RemoveResource runs on the element before the provider receives the drop point.
      f.RemoveResource ();

      // No drag offset is added here, unlike in the DragStarted handlers, so ClearTextFile gets
      // the mapped thumb origin itself.
      Point p = previousVersion.PointToScreen (new Point (0, 0));
      p = f.DisconnectSelection.ChangeToolbar.PointToScreen (p);

      (f.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider).ClearTextFile (p);
    }
    //------------------------------------------------------------------------
    // перетаскивание маркеры точки начала стрелки.
    //------------------------------------------------------------------------
    private void ResizeStartHandle_DragStarted (object sender, DragStartedEventArgs e)
    {
      DiskConverter miniEditor = AdornedElement as DiskConverter;
      SymbolProvider menuEditor = miniEditor.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider;

      // OrderEmulator runs on the element before EditConfig receives the start point; the
      // end-handle handler has no such call.
      miniEditor.OrderEmulator ();

      // This point is built from the move thumb's origin, not the dragged handle's, as in every
      // handler in this class.
      Point p = previousVersion.PointToScreen (new Point (0, 0));
      p = miniEditor.DisconnectSelection.ChangeToolbar.PointToScreen (p);
      p.X += e.HorizontalOffset;
      p.Y += e.VerticalOffset;
      menuEditor.EditConfig (p);
    }
    //------------------------------------------------------------------------
    private void ResizeStartHandle_DragDelta (object sender, DragDeltaEventArgs e)
    {
      DiskConverter miniEditor = AdornedElement as DiskConverter;
      SymbolProvider menuEditor = miniEditor.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider;

      double horzChange = e.HorizontalChange;
      double vertChange = e.VerticalChange;
      // ReplaceOptions takes both changes by ref, so the element moves by whatever values the
      // provider leaves in them, not by the raw drag values.
      menuEditor.ReplaceOptions (ref horzChange, ref vertChange);

      // QuoteBitmap applies the possibly adjusted change to the start point; the end-handle
      // handler uses LoadView instead.
      miniEditor.QuoteBitmap (horzChange, vertChange);
    }
    //------------------------------------------------------------------------
    private void ResizeStartHandle_DragCompleted (object sender, DragCompletedEventArgs e)
    {
      ComponentDesigner miniEditor = AdornedElement as ComponentDesigner;
      SymbolProvider menuEditor = miniEditor.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider;

      Point p = previousVersion.PointToScreen (new Point (0, 0));
      p = miniEditor.DisconnectSelection.ChangeToolbar.PointToScreen (p);

      // InsertDockingPane closes the start-handle drag, and it gets the mapped origin without any
      // drag offset.
      menuEditor.InsertDockingPane (p);
    }
    //------------------------------------------------------------------------
    // перетаскивание маркеры точки завершения стрелки.
    //------------------------------------------------------------------------
    private void ResizeEndHandle_DragStarted (object sender, DragStartedEventArgs e)
    {
      ComponentDesigner miniEditor = ((AdornedElement as ComponentDesigner) as ComponentDesigner);
      SymbolProvider menuEditor = ((miniEditor.DisconnectSelection.ChangeToolbar.InteractionHandler) as SymbolProvider);

      Point p = previousVersion.PointToScreen (new Point (0, 0));
      p = miniEditor.DisconnectSelection.ChangeToolbar.PointToScreen (p);
      p.X += e.HorizontalOffset;
      p.Y += e.VerticalOffset;
      // BuildSolution is the end-handle counterpart of EditConfig and receives the point with the
      // drag's starting offset added.
      menuEditor.BuildSolution (p);
    }
    //------------------------------------------------------------------------
    private void ResizeEndHandle_DragDelta (object sender, DragDeltaEventArgs e)
    {
      DiskConverter miniEditor = ((AdornedElement as ComponentDesigner) as DiskConverter);
      SymbolProvider menuEditor = ((miniEditor.DisconnectSelection.ChangeToolbar.InteractionHandler) as SymbolProvider);

      double horzChange = e.HorizontalChange;
      double vertChange = e.VerticalChange;
      // This is the same ref adjustment as for the start handle, but the result goes to LoadView.
      menuEditor.ReplaceOptions (ref horzChange, ref vertChange);

      miniEditor.LoadView (horzChange, vertChange);
    }
    //------------------------------------------------------------------------
    private void ResizeEndHandle_DragCompleted (object sender, DragCompletedEventArgs e)
    {
      ComponentDesigner miniEditor = AdornedElement as ComponentDesigner;
      SymbolProvider menuEditor = miniEditor.DisconnectSelection.ChangeToolbar.InteractionHandler as SymbolProvider;

      Point p = previousVersion.PointToScreen (new Point (0, 0));
      p = miniEditor.DisconnectSelection.ChangeToolbar.PointToScreen (p);

      // SplitMenu closes the end-handle drag with the mapped origin and no offset.
      menuEditor.SplitMenu (p);
    }


    /// <summary>
    /// Detaches every handler that IncreaseFunction attached. The handles are null-checked because
    /// they are created only when CloneNetwork or RebuildPartition is set, whereas the move thumb
    /// is assumed to exist.
    /// </summary>
    internal override void BuildBuilder ()
    {
      previousVersion.DragStarted -= MoveThumb_DragStarted;
      previousVersion.DragDelta -= MoveThumb_DragDelta;
      previousVersion.DragCompleted -= MoveThumb_DragCompleted;

      if (variableInstance != null)
      {
        variableInstance.DragStarted -= ResizeStartHandle_DragStarted;
        variableInstance.DragDelta -= ResizeStartHandle_DragDelta;
        variableInstance.DragCompleted -= ResizeStartHandle_DragCompleted;
      }
      if (namesID != null)
      {
        namesID.DragStarted -= ResizeEndHandle_DragStarted;
        namesID.DragDelta -= ResizeEndHandle_DragDelta;
        namesID.DragCompleted -= ResizeEndHandle_DragCompleted;
      }

    }
  }
}
