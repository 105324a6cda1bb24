#nullable disable
namespace MivaFen.View.Win
{
  /// <summary>
  /// Custom annotation adder class.
  /// </summary>
  internal class ComponentQueue : AssistantEditor
  {
    /// <summary>
    /// Contains user defined custom draw logic.
    /// </summary>
    protected XmlFileSerializer currentReason;

    /// <summary>
    /// Initializes instance of the <see cref="ComponentQueue"/> class.
    /// </summary>
    /// <param name="documentView"><see cref="PdfDocumentView"/> control instance that hosts this adder instance.</param>
    internal ComponentQueue(PdfDocumentView documentView)
      : base(documentView)
    {
    }

    /// <summary>
    /// Gets or sets custom annotation drawer.
    /// </summary>
    internal XmlFileSerializer ListCondition
    {
      get
      {
        // Can be null; nothing in this class checks it.
        return this.currentReason;
      }

      set
      {
        this.currentReason = value;
      }
    }
  }
}
