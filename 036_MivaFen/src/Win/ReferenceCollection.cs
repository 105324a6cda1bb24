namespace MivaFen.Win
{
	internal class ReferenceCollection
	{
		internal const int FlowRemoveRow = 0x0;
		internal const int ColumnCenterRight = 0x1;
		internal const int ConnectionMonitorClose = 0x2;
		internal const int ReloadInstance = 0x04;
		internal const int AttachInfo = 0x08;
		internal const int ViewSearch = 0x10;
		internal const int EditingColumnAdd = 0x20;
		internal const int ReferenceSave = 0x40;
		internal const int ReferenceDirectory = 0x80;
		/// <summary>
		/// 0xff is all eight flags above combined.
		/// </summary>
		internal const int AssistantService = 0xff;
	}
}
