/*
 * Holds a pair of doubles, x exposed as ExtractWindow and y as JoinPlugin, both readable and
 * writable; the parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class XmlFileSettings
    {
        double x, y;

        internal XmlFileSettings()
        {
        }

        internal XmlFileSettings(double x, double y )
        {
            this.x = x;
            this.y = y;
        }

        internal double ExtractWindow 
        { 
            get
            {
                return x;
            }
            set
            {
                x = value;
            } 
        }

        internal double JoinPlugin 
        { 
            get
            {
                return y;
            }
            set
            {
                y = value;
            } 
        }

    }
}
