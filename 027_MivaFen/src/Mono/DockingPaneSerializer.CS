using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class DockingPaneSerializer
	{
		private DockingPaneSerializer namesAvailable;
		private ToolboxCollection[] captionCache;
		private int namesID;
		private int outputMap;
		private int activeKeywords;
		private int activeHandler;
		private int parentColor;

		private int queryPosition;
		private DeviceHelper valuesEnabled;
        private DeviceHelper wrapperLength;
		private ToolboxCollection[] syncObjectList;

		#region .ctor
		internal DockingPaneSerializer(int namesAvailable, ToolboxCollection[] captionCache, int namesID, int outputMap, int activeKeywords, int activeHandler)
		{
			this.activeHandler = namesAvailable;
			this.captionCache = captionCache;
			this.namesID = namesID;
			this.outputMap = outputMap;
			queryPosition = activeKeywords;
			this.activeKeywords = activeHandler;

			parentColor = 0;
            valuesEnabled = DeviceHelper.captionCache;
            wrapperLength = DeviceHelper.captionCache;
			syncObjectList = null;

			this.namesAvailable = null;
		}
		#endregion
		#region properties
		internal DockingPaneSerializer SplitConnection
		{
			get
			{
				return namesAvailable;
			}
			set
			{
				namesAvailable = value;
			}
		}

		internal ToolboxCollection[] ListView
		{
			get
			{
				return captionCache;
			}
			set
			{
				captionCache = value;
			}
		}

		internal int PublishFunction
		{
			get
			{
				return namesID;
			}
		}

		internal ToolboxCollection FindStub
		{
			get
			{
				if (captionCache == null)
					return null;
				return captionCache[namesID];
			}
		}

		internal int SortServer
		{
			get
			{
				return outputMap;
			}
		}

		internal ToolboxCollection ResolveStore
		{
			get
			{
				if (captionCache == null)
					return null;

				return captionCache[outputMap];
			}
		}

		internal int ToggleReference
		{
			get
			{
				return outputMap - namesID + 1;
			}
		}

		internal int DeployNetwork
		{
			get
			{
				return activeHandler;
			}
			set
			{
				activeHandler = value;
			}
		}

		internal int JoinFile
		{
			get
			{
				return parentColor;
			}
			set
			{
				parentColor = value;
			}
		}

		internal int AttachDevice
		{
			get
			{
				return queryPosition;
			}
			set
			{
				queryPosition = value;
			}
		}

		internal DeviceHelper ExitSolution
		{
			get
			{
				return valuesEnabled;
			}
			set
			{
				valuesEnabled = value;
			}
		}

        internal DeviceHelper CleanStore
		{
			get
			{
				return wrapperLength;
			}
			set
			{
				wrapperLength = value;
			}
		}

		internal ToolboxCollection[] EnablePackage
		{
			get
			{
				return syncObjectList;
			}
			set
			{
				syncObjectList = value;
			}
		}
		#endregion
	}

}
