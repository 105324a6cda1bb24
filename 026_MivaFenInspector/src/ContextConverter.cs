namespace MivaFen.Inspector
{
	internal class ContextConverter
	{
	}
}
