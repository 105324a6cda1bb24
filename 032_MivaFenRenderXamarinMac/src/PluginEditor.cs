/*
 * Base type whose virtual members do nothing; ProcessNetwork returns 0 and leaves x and y as
 * passed, so a derived type overrides only what it uses.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PluginEditor
    {
        internal virtual void HideConnection(double x, double y, int command)
        {
            return;
        }

        internal virtual void TestAssistant(int index)
        {
        }

        internal virtual int ProcessNetwork(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void LoadEmulator()
        {
        }
    }
}
