namespace MivaFen.Inspector
{
	internal class ConnectionDictionary
	{
	}
}
