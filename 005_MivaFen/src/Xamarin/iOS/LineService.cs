/*
 * Picks a per-script configuration, derives shaping flags and five lookup sets from a font once at
 * construction, and exposes them through read-only properties. The constructor matches the
 * options' AttachNode against ControlManager.cancelHandle entries, computes _oldSpec and the
 * strict flag, then loads the ToolboxSets and the _masks table. FindMenuItem fills a cached glyph
 * id lazily on first use.
 */
namespace MivaFen.Xamarin.iOS
{
	#region Using Directives


	#endregion

	internal class LineService
	{
		#region Fields

		private ControlManager _config;

		private bool _oldSpec;
		private int _viramaGlyph;

		private ToolboxSet _rphf;
		private ToolboxSet _pref;
		private ToolboxSet _blwf;
		private ToolboxSet _pstf;
		private ToolboxSet _vatu;

		private int[] _masks;

		#endregion

		#region Constructors
		internal LineService(PluginOptions options)
		{
			_masks = new int[PluginQueue.filterPosition.Length];
			// Entry 0 is the fallback when no later entry's SortQueue matches; the search starts
			// at 1 and stops at the first match.
			_config = ControlManager.cancelHandle[0];

			for (int i = 1; i < ControlManager.cancelHandle.Length; i++)
			{
				if (options.QuoteContext.AttachNode == ControlManager.cancelHandle[i].SortQueue)
				{
					_config = ControlManager.cancelHandle[i];
					break;
				}
			}

			// True only when the chosen config has AddConnection and the low byte of the first
			// generatorList value is not 0x32.
			_oldSpec = _config.AddConnection && (options.DisposeTextFile.generatorList[0] & 0x000000ffu) != 0x00000032u;

			// -1 means not yet looked up; FindMenuItem replaces it on its first call.
			_viramaGlyph = -1;

			// Strict matching is off for the old spec and for the StoreSite.colorHandle case;
			// every ToolboxSet below gets the same flag.
			bool strict = !(_oldSpec) && !(options.QuoteContext.AttachNode == StoreSite.colorHandle);

			_rphf = new ToolboxSet();
			_rphf.ShowVector(options.DisposeTextFile, GroupToken.SearchClient('r', 'p', 'h', 'f'), strict);

			_pref = new ToolboxSet();
			_pref.ShowVector(options.DisposeTextFile, GroupToken.SearchClient('p', 'r', 'e', 'f'), strict);

			_blwf = new ToolboxSet();
			_blwf.ShowVector(options.DisposeTextFile, GroupToken.SearchClient('b', 'l', 'w', 'f'), strict);

			_pstf = new ToolboxSet();
			_pstf.ShowVector(options.DisposeTextFile, GroupToken.SearchClient('p', 's', 't', 'f'), strict);

			_vatu = new ToolboxSet();
			_vatu.ShowVector(options.DisposeTextFile, GroupToken.SearchClient('v', 'a', 't', 'u'), strict);

			for (int x = 0; x < _masks.Length; x++)
			{
				// Entries whose AttachNode has the TreeNodeSite.firstColor bit get mask 0; the
				// rest get the font's value for that entry's tag.
				_masks[x] = (PluginQueue.filterPosition[x].AttachNode & TreeNodeSite.firstColor) != 0 ? 0 : options.DisposeTextFile.EditMethod((PaneSet) PluginQueue.filterPosition[x].ShowVector);
			}
		}
		#endregion

		#region Properties
		internal ControlManager PrintCondition 
		{
			get
			{
				return _config;
			}
		}

		internal bool FindView 
		{
			get
			{
				return _oldSpec;
			}
		}

		internal bool UncheckPlugin 
		{
			get
			{
				return false;
			}
		}

		internal int AddDatabase 
		{
			get
			{
				return _viramaGlyph;
			}
		}

		internal ToolboxSet EditMethod 
		{
			get
			{
				return _rphf;
			}
		}

		internal ToolboxSet SaveAspect 
		{
			get
			{
				return _pref;
			}
		}

		internal ToolboxSet AddMethod 
		{
			get
			{
				return _blwf;
			}
		}

		internal ToolboxSet CleanQueue 
		{
			get
			{
				return _pstf;
			}
		}

		internal ToolboxSet RebuildSymbol 
		{
			get
			{
				return _vatu;
			}
		}

        internal int[] DisconnectDialog 
		{
			get
			{
				return _masks;
			}
		}

		#endregion


		internal int FindMenuItem(MivaFen.Graphics.Fonts.Otf.OtfFont font)
		{
			int id = _viramaGlyph;

			// A PrintCondition of 0 or a -1 from the font stores 0, so later calls return 0
			// without searching again and -1 is never returned.
			if (id == -1)
			{
				if (_config.PrintCondition == 0 || (id = font.IncreaseDirectory(_config.PrintCondition, null)) == -1)
				{
					id = 0;
				}

				_viramaGlyph = id;
			}

			return id;
		}
	}
}
