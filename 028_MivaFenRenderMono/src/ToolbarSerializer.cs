/*
 * Sets logLength to 1.0 and maps each value to 1 - value, so 0.25 becomes 0.75.
 */
namespace MivaFen.Render.Mono
{
    internal class ToolbarSerializer: Assistant
    {
        internal ToolbarSerializer()
        {
            logLength = 1.0d;
        }

        internal override double ProcessDrive(double value)
        {
            return 1.0d - value;
        }
    }
}
