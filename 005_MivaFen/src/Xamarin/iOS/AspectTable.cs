/*
 * Reads a run of four-byte records from the reader when constructed and keeps each record as a
 * byte array in a list. The constructor calls ReplaceStub, which positions at generatorID and
 * reads records until userDataInstance. The accessors then pull a CheckFunction value from bytes 0
 * and 1 of a chosen record, or the single byte at offset 2 or 3.
 */
namespace MivaFen.Xamarin.iOS
{
	using Foundation;
	using System.Collections.Generic;

	internal sealed class AspectTable : TextFileDesigner
	{		
		private readonly System.Collections.Generic.List<object> entries;		
		private int entryCount;
		
		static AspectTable()
		{
			TextFileDesigner.rootNames = 1668112752;
		}
		
		internal int ProcessNetwork
		{
			get
			{
				return this.entryCount;
			}
			private set
			{
				this.entryCount = value;
			}
		}
		
		internal AspectTable(ViewSettings reader, int position) : base(reader, position)
		{
			this.entries = new System.Collections.Generic.List<object>(10);
			this.ReplaceStub();
		}
		
		internal int EditActivity(int index)
		{
			// An index at or beyond the number of stored records throws from the list indexer.
			return AssemblySettings.CheckFunction((byte[])this.entries[index], 0) & 65535;
		}
		
		internal short DeleteEmulator(int index)
		{
			return (short)((((byte[])this.entries[index])[2] & 255));
		}
		
		internal short JoinProject(int index)
		{
			return (short)((((byte[])this.entries[index])[3] & 255));
		}
		
		internal void ReplaceStub()
		{
			// The record count is the byte span divided by four, so a span of 40 bytes gives 10
			// records.
			this.ProcessNetwork = ((this.userDataInstance - this.generatorID) / 4);
			nodeID.DeleteEmulator(this.generatorID);
			for (int i = this.generatorID; (i < this.userDataInstance); i = (i + 4))
			{
				byte[] array = new byte[4];
				nodeID.BatchBuildImage(array, 0, 4);
				this.entries.Add(array);
			}
		}
	}
}
