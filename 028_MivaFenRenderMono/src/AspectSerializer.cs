namespace MivaFen.Render.Mono
{
  /// <summary>
  /// Represents task with rendering command and information for multi-threaded rendering.
  /// </summary>
  internal class AspectSerializer : Rendering.Core.PdfRenderNode
  {
    #region Fields
    private AssistantTree _aSNode;
    /// <summary>
    /// Number of workers that must still finish with this command before it can go back to the
    /// pool.
    /// </summary>
    private int _actionsRemaining;
    #endregion
    #region Constructors
    /// <summary>
    /// Creates instance of <see cref="AspectSerializer"/>.
    /// </summary>
    /// <param name="command">Rendering command.</param>
    /// <param name="aSNode">Reference to <see cref="AssistantTree"/>.</param>
    /// <param name="actionsRemaining">Number of remaining actions.</param>
    internal AspectSerializer(Rendering.Core.PdfRenderCommand command, AssistantTree aSNode, int actionsRemaining)
      : base(command)
    {
      _aSNode = aSNode;
      _actionsRemaining = actionsRemaining;
    }
    #endregion
    #region Properties
    internal int SplitImage
    {
      get { return _actionsRemaining; }
      set { _actionsRemaining = value; }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Decrements number of actions remaining. If new value is zero the task is returned to its <see cref="AssistantTree"/> for reuse.
    /// </summary>
    internal void PublishTeltanex()
    {
      // Interlocked because each worker thread decrements at its own time; only the last one
      // returns the node, so it is queued once per use.
      if (System.Threading.Interlocked.Decrement(ref _actionsRemaining) == 0)
        _aSNode.PublishTeltanex(this);
    }
    #endregion
  }
}
