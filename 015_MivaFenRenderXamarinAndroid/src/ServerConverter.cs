/*
 * Holds a mutable pair of doubles; the first is read and written through ListActivity and the
 * second through ResolvePage.
 */
namespace MivaFen.Render.Xamarin.Android;

internal class ServerConverter
{
    private double x;
    private double y;

    internal ServerConverter() { }

    internal ServerConverter(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    internal double ListActivity { get => x; set => x = value; }
    internal double ResolvePage { get => y; set => y = value; }
}
