namespace MivaFen.Win
{
	/// <summary>
	/// Delegate type for a void callback given a stream, a MenuItemContext and a long number.
	/// </summary>
	internal delegate void SolutionManager(System.IO.Stream sourceStream, MenuItemContext saveContext, long objectNumber);
}
