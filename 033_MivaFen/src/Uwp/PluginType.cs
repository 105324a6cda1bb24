namespace MivaFen.Uwp
{
	/// <summary>
	/// Explicit int values; CalculateParsing, NotifyProxy and AssignTemplate run 256 to 258.
	/// </summary>
	internal enum PluginType : int
	{
		Code = 9,
		NoticeTooltip = 12,
		CreatesAction = 4096,
		CalculateParsing = 256,
		NotifyProxy = 257,
		AssignTemplate = 258,
		ActivateChannel = 4097
	}
}
