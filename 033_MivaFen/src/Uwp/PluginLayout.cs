namespace MivaFen.Uwp
{
	/// <summary>
	/// Six-member enum numbered implicitly from 0 to 5.
	/// </summary>
	internal enum PluginLayout
	{
		Code,
		NoticeTooltip,
		CreatesAction,
		CalculateParsing,
		NotifyProxy,
		AssignTemplate
	}
}
