namespace MivaFen.Inspector
{
	/// <summary>
	/// Option bag for JPEG 2000 encoding. The setters store values unchecked, so any range checks
	/// happen where the values are used.
	/// </summary>
	public class ToolbarDictionaryContextEditor
	{
		#region Static

		#region Fields

		#endregion Fields

		#region Fields

		private EmulatorScopeContextEditor   lineAvailable;
		private bool                     managerInitialized;
		private FormSiteContextEditor  childVariable;
		private MethodEventArgsContextEditor        lockMap;
		private int[]                    currentName;

		private int    activeMessage = PaneManagerContextEditor.SaveLine(2964496);  
		private int    lastPropStore = PaneManagerContextEditor.SaveLine(2964500);  
		private int    messageCollection = PaneManagerContextEditor.SaveLine(2964504);
		private int    activeManager = PaneManagerContextEditor.SaveLine(2964508);  
		private int    addressAvailable = PaneManagerContextEditor.SaveLine(2964512);
		/// <summary>
		/// QualityValues starts as a fixed-length array; setting the property replaces the array
		/// instead of copying it.
		/// </summary>
		private float[]                 rootUri = new float[PaneManagerContextEditor.SaveLine(2964516)];

		#endregion

		#region Public properties

		public EmulatorScopeContextEditor Codec
		{
			get => lineAvailable;
			set => lineAvailable = value;
		}

		public bool ProduceTiledImage
		{
			get => managerInitialized;
			set => managerInitialized = value;
		}

		public int TileWidth
		{
			get => activeMessage;
			set => activeMessage = value;
		}

		public int TileHeight
		{
			get => lastPropStore;
			set => lastPropStore = value;
		}

		public FormSiteContextEditor ProgressionOrder
		{
			get => childVariable;
			set => childVariable = value;
		}

		public int ResolutionLevelCount
		{
			get => messageCollection;
			set => messageCollection = value;
		}

		public int InitialCodeBlockWidth
		{
			get => activeManager;
			set => activeManager = value;
		}

		public int InitialCodeBlockHeight
		{
			get => addressAvailable;
			set => addressAvailable = value;
		}

		public MethodEventArgsContextEditor QualityMode
		{
			get => lockMap;
			set => lockMap = value;
		}

		public float[] QualityValues
		{
			get => rootUri;
			set => rootUri = value;
		}

		/// <summary>
		/// Null by default; callers must handle the missing value.
		/// </summary>
		public int[] InitialPrecintSizes
		{
			get => currentName;
			set => currentName = value;
		}

		#endregion Public properties
		#endregion Fields
	}
}
