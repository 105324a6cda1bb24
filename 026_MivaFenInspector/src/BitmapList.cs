namespace MivaFen.Inspector
{
	internal class BitmapList
	{
	}
}
