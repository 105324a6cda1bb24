/*
 * Fills a ControlScope's settings with values that ConfigSetDomainLoader.ReplaceFile returns for
 * fixed integer offsets, then adds four AssemblyEventArgs entries to the inherited windowPosition
 * table. Each entry gets a key, a number and its own new byte block from NewClearedBlock.
 */
namespace MivaFen.Inspector
{
	public class ConnectionLoader : ControlScope
	{
		public ConnectionLoader()
		{
		}

		public ConnectionLoader(string logID) : base(logID)
		{
		}

		/// <summary>
		/// Allocates an array whose length comes from the value at lengthOffset, passes it with
		/// dataOffset to ClearFile, and returns that same array, so each caller gets a separate
		/// block.
		/// </summary>
		private static byte[] NewClearedBlock(int lengthOffset, int dataOffset)
		{
			byte[] block = new byte[ConfigSetDomainLoader.ReplaceFile(lengthOffset)];
			ConfigSetDomainLoader.ClearFile(block, dataOffset);
			return block;
		}

		/// <summary>
		/// Does not call base.ClosePartition, so only the values set here come from this override.
		/// </summary>
		protected override void ClosePartition()
		{
			this.outputList = (char)ConfigSetDomainLoader.ReplaceFile(1280260);
			this.firstPath = (char)ConfigSetDomainLoader.ReplaceFile(1280264);
			this.activeCancel = ConfigSetDomainLoader.ReplaceFile(1280268) != 0;
			this.fontHeader = ConfigSetDomainLoader.ReplaceFile(1280272) != 0;
			this.managerCount = TextFileTokenDomainLoader.CloneDialog(49348);
			this.currentTimer = ConfigSetDomainLoader.DetachDirectory(1280276);
			// Only one slot of tokens is assigned; every other slot keeps the int default of 0.
			int[] tokens = new int[ConfigSetDomainLoader.ReplaceFile(1280284)];
			tokens[ConfigSetDomainLoader.ReplaceFile(1280288)] = ConfigSetDomainLoader.ReplaceFile(1280292);
			this.lineToken = tokens;
			this.fontCollection = (NodeStream)ConfigSetDomainLoader.ReplaceFile(1280296);

			// The key, the number and the block size are all read from the table, so each of the
			// four entries is placed under whatever character its key value converts to.
			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1280300)] = new AssemblyEventArgs((char)ConfigSetDomainLoader.ReplaceFile(1280304), ConfigSetDomainLoader.ReplaceFile(1280308), NewClearedBlock(1280312, 1280316));

			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1280326)] = new AssemblyEventArgs((char)ConfigSetDomainLoader.ReplaceFile(1280330), ConfigSetDomainLoader.ReplaceFile(1280334), NewClearedBlock(1280338, 1280342));

			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1280354)] = new AssemblyEventArgs((char)ConfigSetDomainLoader.ReplaceFile(1280358), ConfigSetDomainLoader.ReplaceFile(1280362), NewClearedBlock(1280366, 1280370));

			base.windowPosition[(char)ConfigSetDomainLoader.ReplaceFile(1280382)] = new AssemblyEventArgs((char)ConfigSetDomainLoader.ReplaceFile(1280386), ConfigSetDomainLoader.ReplaceFile(1280390), NewClearedBlock(1280394, 1280398));
		}
	}
}
