namespace MivaFen.View.Wpf
{
  using System.Windows.Input;
  using MivaFen.View.Annotations;

  /// <remarks>
  /// Never use this class in client apps. Semantance of this class can changed.
  /// This class and related methods are intended for in-build usage.
   /// </remarks>
  internal class ToolboxManager : Database
  {
    /// <summary>
    /// All three page commands are built once here and share the page passed in, so they always act
    /// on that page and never follow a later page change.
    /// </summary>
    public ToolboxManager(ContextStack contextStack, PdfVisualPage page) : base(contextStack)
    {
      PageRotate90CWClickCommand = new DirectoryHelper(page);
      PageRotate90CCWClickCommand = new BookmarkAttribute(page);
      PageDeleteClickCommand = new ViewQueue(contextStack, page);
    }

    public ICommand PageRotate90CWClickCommand
    {
      get;
      set;
    }

    public ICommand PageRotate90CCWClickCommand
    {
      get;
      set;
    }

    public ICommand PageDeleteClickCommand
    {
      get;
      set;
    }

  } // class ToolboxManager
  
} // namespace MivaFen.View.Wpf
