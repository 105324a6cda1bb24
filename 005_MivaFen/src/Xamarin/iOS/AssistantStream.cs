/*
 * Reads one 14-byte record at generatorID during construction and splits it into typed fields at
 * fixed offsets.
 */
namespace MivaFen.Xamarin.iOS
{
	using Foundation;

	internal sealed class AssistantStream : TextFileDesigner
	{		
		internal short valuesEnabled;
		
		internal short parentCancel;
		
		internal long parentAddress;
		
		internal bool filterAvailable;
		
		internal int parentSession;
		
		internal bool valuesList;
		
		internal long childNames;
		
		static AssistantStream()
		{
			TextFileDesigner.rootNames = 69686472;
		}
		
		internal AssistantStream(ViewSettings reader, int position) : base(reader, position)
		{
			this.ReplaceStub();
		}
		
		internal void ReplaceStub()
		{
			byte[] array = new byte[14];
			nodeID.DeleteEmulator(this.generatorID);
			nodeID.BatchBuildImage(array, 0, 14);
			// PublishLine decodes offsets 0 and 4 and CheckFunction decodes offset 8; bytes 10 to
			// 13 are read one at a time.
			this.parentAddress = (long)AssemblySettings.PublishLine(array, 0);
			this.childNames = (long)AssemblySettings.PublishLine(array, 4);
			this.parentSession = AssemblySettings.CheckFunction(array, 8);
			this.valuesEnabled = (short)(array[10] & 255);
			this.parentCancel = (short)(array[11] & 255);
			// valuesList is true only when byte 12 is zero, while filterAvailable is true only
			// when byte 13 is exactly 1, so any other value reads as false.
			this.valuesList = array[12] == 0;
			this.filterAvailable = array[13] == 1 == true;
		}
	}

}
