namespace MivaFen.Win
{
	internal class PluginCollection
	{
		internal const int CircumstanceToken = 0x40;
		/// <summary>
		/// This is the low 29 bits, all set.
		/// </summary>
		internal const int VariableArgument = 0x1FFFFFFF;
	}
}
