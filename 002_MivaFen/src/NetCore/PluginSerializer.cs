namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds eight byte values fixed at construction and read back through read-only properties,
	/// plus one value derived from them.
	/// </summary>
	internal class PluginSerializer
	{
		private byte syncObjectToken;
		private byte optionsList;
		private byte lockToken;
		private byte timerSet;
		private byte wrapperToken;
		private byte windowToken;
		private byte sessionCollection;
		private byte nodeToken;

		public PluginSerializer(byte syncObjectToken, byte optionsList, byte lockToken, byte timerSet, byte wrapperToken, byte windowToken, byte sessionCollection, byte nodeToken)
		{
			this.syncObjectToken = syncObjectToken;
			this.optionsList = optionsList;
			this.lockToken = lockToken;
			this.timerSet = timerSet;
			this.wrapperToken = wrapperToken;
			this.windowToken = windowToken;
			this.sessionCollection = sessionCollection;
			this.nodeToken = nodeToken;
		}

		public byte ClearConnection
		{
			get
			{
				return syncObjectToken;
			}
		}

		public byte ViewAddin
		{
			get
			{
				return optionsList;
			}
		}

		/// <summary>
		/// The operands are promoted to int, so the product cannot overflow before the cast.
		/// Truncating to byte keeps only the low eight bits. For example, 20 * 13 - 4 = 256 gives
		/// 0, and 3 * 1 - 5 = -2 gives 254.
		/// </summary>
		public byte InsertRegistry
		{
			get
			{
				return (byte)(syncObjectToken * optionsList - lockToken);
			}
		}

		public byte UpdateFile
		{
			get
			{
				return lockToken;
			}
		}

		public byte ConnectTemplate
		{
			get
			{
				return timerSet;
			}
		}

		public byte DetachCommand
		{
			get
			{
				return wrapperToken;
			}
		}

		public byte DisposeView
		{
			get
			{
				return windowToken;
			}
		}

		public byte ExitTreeNode
		{
			get
			{
				return sessionCollection;
			}
		}

		public byte BatchBuildMemory
		{
			get
			{
				return nodeToken;
			}
		}
	}
}
