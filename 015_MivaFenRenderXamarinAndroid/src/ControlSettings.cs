/*
 * Default hooks: SortCommand returns 0 without changing x or y, and DisposeStub ignores its value;
 * subclasses may override either.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ControlSettings
    {
        public ControlSettings()
        {
            
        }

        internal virtual int SortCommand(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void DisposeStub(int value)
        {
        }
    }
}
