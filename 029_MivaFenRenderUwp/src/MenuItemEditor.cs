/*
 * Declares a class whose constructor and methods all have empty bodies, so calls change no state;
 * GenerateServer leaves x and y as passed and always returns 0.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MenuItemEditor
    {
        public MenuItemEditor()
        {

        }
        internal void ConnectPlugin()
        {

        }

        internal void Disable(double x, double y, int flags)
        {

        }

        private void ResolveSymbol()
        {


        }

        private void CheckLine(int value)
        {

        }

        internal int GenerateServer(ref double x, ref double y)
        {
            return 0;
        }


    }
}
