/*
 * Holds a width and height pair as a mutable value type.
 */
namespace MivaFen.View.Wpf
{
	internal struct Emulator
	{
		public Emulator(int width, int height)
		{
			Width = width;
			Height = height;
		}

		internal int Width { get; set; }

		internal int Height { get; set; }
	}
}
