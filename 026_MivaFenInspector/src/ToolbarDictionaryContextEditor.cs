/*
 * Holds settings named for codec, tiling, progression order, resolution levels, code-block size,
 * quality and precinct sizes, all as plain get/set properties with no checks. Each new instance
 * takes its numeric defaults and the length of its quality array from SaveLine. Codec, progression
 * order, quality mode and precinct sizes start at their type defaults, so the precinct array
 * starts null.
 */
namespace MivaFen.Inspector
{
	public class ToolbarDictionaryContextEditor
	{
		#region Static

		#region Fields

		#endregion Fields

		#region Fields

		private EmulatorScopeContextEditor   codec;
		private bool                     produceTiledImage;
		private FormSiteContextEditor  progressionOrder;
		private MethodEventArgsContextEditor        qualityMode;
		private int[]                    initialPrecintSizes;

		/// <summary>
		/// Tile sizes are stored whatever ProduceTiledImage holds; no property links them to that
		/// flag.
		/// </summary>
		private int    tileWidth = PaneManagerContextEditor.SaveLine(2964496);  
		private int    tileHeight = PaneManagerContextEditor.SaveLine(2964500);  
		private int    resolutionLevelCount = PaneManagerContextEditor.SaveLine(2964504);
		private int    initialCodeBlockWidth = PaneManagerContextEditor.SaveLine(2964508);  
		private int    initialCodeBlockHeight = PaneManagerContextEditor.SaveLine(2964512);
		/// <summary>
		/// QualityValues starts as a zero-filled array of a SaveLine length. The getter returns
		/// this same array, so changes a caller makes to its elements alter the stored settings.
		/// </summary>
		private float[]                 qualityValues = new float[PaneManagerContextEditor.SaveLine(2964516)];

		#endregion

		#region Public properties

		public EmulatorScopeContextEditor Codec
		{
			get => codec;
			set => codec = value;
		}

		public bool ProduceTiledImage
		{
			get => produceTiledImage;
			set => produceTiledImage = value;
		}

		public int TileWidth
		{
			get => tileWidth;
			set => tileWidth = value;
		}

		public int TileHeight
		{
			get => tileHeight;
			set => tileHeight = value;
		}

		public FormSiteContextEditor ProgressionOrder
		{
			get => progressionOrder;
			set => progressionOrder = value;
		}

		public int ResolutionLevelCount
		{
			get => resolutionLevelCount;
			set => resolutionLevelCount = value;
		}

		public int InitialCodeBlockWidth
		{
			get => initialCodeBlockWidth;
			set => initialCodeBlockWidth = value;
		}

		public int InitialCodeBlockHeight
		{
			get => initialCodeBlockHeight;
			set => initialCodeBlockHeight = value;
		}

		public MethodEventArgsContextEditor QualityMode
		{
			get => qualityMode;
			set => qualityMode = value;
		}

		public float[] QualityValues
		{
			get => qualityValues;
			set => qualityValues = value;
		}

		public int[] InitialPrecintSizes
		{
			get => initialPrecintSizes;
			set => initialPrecintSizes = value;
		}

		#endregion Public properties
		#endregion Fields
	}
}
