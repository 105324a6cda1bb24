/*
 * Holds a mutable pair of doubles, OrderPane and CloseConfig, which the two-argument constructor
 * sets together and the parameterless one leaves at zero.
 */
namespace MivaFen.Render.Uwp
{
    internal class TemplateFactory
    {
        internal TemplateFactory()
        {

        }

        internal TemplateFactory(double x, double y)
        {
            OrderPane = x;
            CloseConfig = y;
        }

        internal double OrderPane { get; set; }
        internal double CloseConfig { get; set; }
    }
}
