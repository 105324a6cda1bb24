namespace MivaFen.Inspector {
  internal partial class ConfigFactoryContextEditor : SolutionDesignerContextEditor, LineScopeContextEditor, ProjectOptionsContextEditor {
    public const uint jl = 2U;

    private const uint jm = 1000U;

    private const uint jn = 65359U;

    private const uint jo = 65427U;

    private const uint jp = 65497U;

    private const uint jq = 65361U;

    private const uint jr = 65362U;

    private const uint js = 65363U;

    private const uint jt = 65374U;

    private const uint ju = 65372U;

    private const uint jv = 65373U;

    private const uint jw = 65375U;

    private const uint jx = 65365U;

    private const uint jy = 65367U;

    private const uint jz = 65368U;

    private const uint ka = 65376U;

    private const uint kb = 65377U;

    private const uint kc = 65425U;

    private const uint kd = 65426U;

    private const uint ke = 65379U;

    private const uint kf = 65380U;

    private const uint kg = 65400U;

    private const uint kh = 65397U;

    private const uint ki = 65396U;

    private const uint kj = 65399U;

    private const uint kk = 0U;

    private const uint kl = 1U;

    private ConfigFactoryContextEditor.ProjectDictionaryContextEditor[]
      km;

    public bool
      kn;

    public BuilderInfoContextEditor
      ko = new BuilderInfoContextEditor();

    public VectorLoaderContextEditor
      kp = new VectorLoaderContextEditor();

    public ActivatorServiceContextEditor
      kq;

    public ActivatorServiceContextEditor
      kr;

    public ServerEditorContextEditor
      ks = new ServerEditorContextEditor();

    public PartitionStackContextEditor
      kt;

    public uint
      ku;

    public PartitionServiceContextEditor
      kv;

    public MenuTreeContextEditor
      kw;

    public uint
      kx;

    public uint
      ky;

    public uint
      kz;

    public uint
      la;

    public const uint
      lb = 65424U;

    public const uint
      lc = 32U;

    /// <summary>
    /// Instances can only be made inside this class, so the static factory at the bottom is the
    /// usual way to get one. Each instance builds its own handler table here.
    /// </summary>
    private ConfigFactoryContextEditor() {
      ConfigFactoryContextEditor configFactoryContextEditor = this;
      // The array length comes from SaveLine, and so does every slot index below. The length must
      // cover the largest index written, or the constructor throws IndexOutOfRangeException. Any
      // slot that no assignment reaches stays null.
      ConfigFactoryContextEditor.ProjectDictionaryContextEditor[] _array =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor[
          PaneManagerContextEditor.SaveLine(2715405)];
      // Each entry pairs a uint key and a ClientEditorContextEditor value with the handler
      // delegate bound to this instance. Adding an entry means adding a slot index, and the array
      // length must grow to cover it.
      _array[PaneManagerContextEditor.SaveLine(2715409)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715413),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715417),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(CleanPackage));
      _array[PaneManagerContextEditor.SaveLine(2715421)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715425),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715429),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(variableCollection));
      _array[PaneManagerContextEditor.SaveLine(2715433)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715437),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715441),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(PublishPane));
      _array[PaneManagerContextEditor.SaveLine(2715445)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715449),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715453),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(SaveComponent));
      _array[PaneManagerContextEditor.SaveLine(2715457)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715461),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715465),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(AddStub));
      _array[PaneManagerContextEditor.SaveLine(2715469)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715473),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715477),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(SavePage));
      _array[PaneManagerContextEditor.SaveLine(2715481)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715485),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715489),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(ProcessControl));
      _array[PaneManagerContextEditor.SaveLine(2715493)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715497),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715501),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(managerHandle));
      _array[PaneManagerContextEditor.SaveLine(2715505)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715509),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715513),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(SortRegistry));
      _array[PaneManagerContextEditor.SaveLine(2715517)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715521),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715525),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(UnregisterTreeNode));
      _array[PaneManagerContextEditor.SaveLine(2715529)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715533),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715537),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(FindPartition));
      _array[PaneManagerContextEditor.SaveLine(2715541)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715545),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715549),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(UncheckDirectory));
      _array[PaneManagerContextEditor.SaveLine(2715553)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715557),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715561),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(QuoteToolbox));
      // This entry has no handler. Code that invokes an entry's delegate from km must allow for
      // null here.
      _array[PaneManagerContextEditor.SaveLine(2715565)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715569),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715573), null);
      _array[PaneManagerContextEditor.SaveLine(2715577)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715581),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715585),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(PublishProcess));
      _array[PaneManagerContextEditor.SaveLine(2715589)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715593),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715597),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(variableAvailable));
      _array[PaneManagerContextEditor.SaveLine(2715601)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715605),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715609),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(ShowProject));
      _array[PaneManagerContextEditor.SaveLine(2715613)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715617),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715621),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(RegisterProcess));
      _array[PaneManagerContextEditor.SaveLine(2715625)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715629),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715633),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(UncheckAction));
      _array[PaneManagerContextEditor.SaveLine(2715637)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715641),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715645),
          new ConfigFactoryContextEditor.ProjectDictionaryContextEditor.
            ProjectInvokerContextEditor(ReduceOptions));
      // This is the second entry with a null handler. Both null entries keep their key and value,
      // so a key lookup can still succeed without any delegate to call.
      _array[PaneManagerContextEditor.SaveLine(2715649)] =
        new ConfigFactoryContextEditor.ProjectDictionaryContextEditor(
          (uint)PaneManagerContextEditor.SaveLine(2715653),
          (ClientEditorContextEditor)PaneManagerContextEditor.SaveLine(
            2715657), null);
      // The table is filled through a local array and published to km only once all slots are
      // written. No method of this instance sees a partly built km.
      configFactoryContextEditor.km = _array;
    }

    /// <summary>
    /// Copies state from a source context into ks.categorySet and la. A null source leaves every
    /// field unchanged rather than clearing it.
    /// </summary>
    public void ExtractOutline(FileContextContextEditor
      lineAvailable) {
      if (lineAvailable != null) {
        // This writes into the categorySet of the current ks. If ks has been replaced by another
        // instance, the values land on that one.
        ks.categorySet.managerInitialized =
          lineAvailable.managerInitialized;
        ks.categorySet.lineAvailable = lineAvailable.lineAvailable;
        // Only the bits set in the SaveLine mask survive, and all other bits of la end up zero.
        // For example, a header of 0xFF under a mask of 0x0F stores 0x0F. la is overwritten, not
        // OR-ed with its old value.
        la = lineAvailable.logHeader & (uint)
          PaneManagerContextEditor.SaveLine(2706325);
      }
    }

    /// <summary>
    /// Nested initializers such as ks = { ... } and kp = { ... } do not create new objects. They
    /// set members on the ks and kp instances already made by the field initializers. kn is true
    /// for any nonzero result, not just 1. lockMap gets a new zero-filled buffer whose length comes
    /// from SaveLine, so a zero result gives an empty buffer. kq, kr, kt, kv and kw stay null, and
    /// ku, kx, ky, kz and la stay zero until set elsewhere.
    /// </summary>
    public static ConfigFactoryContextEditor lineAvailable() => new ConfigFactoryContextEditor() { kn = PaneManagerContextEditor.SaveLine(2706329) != 0, ks = { idAvailable = (uint)PaneManagerContextEditor.SaveLine(2706333) }, kp = { lockMap = new byte[PaneManagerContextEditor.SaveLine(2706337)], rootUri = (uint)PaneManagerContextEditor.SaveLine(2706341) } };
  }
}
