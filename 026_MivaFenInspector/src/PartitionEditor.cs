namespace MivaFen.Inspector
{
	internal class PartitionEditor
	{
	}
}
