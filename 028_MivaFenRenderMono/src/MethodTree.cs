/*
 * Base class whose virtual methods do nothing; LoadConnection leaves its ref arguments unchanged
 * and returns 0, so subclasses override only what they use.
 */
namespace MivaFen.Render.Mono
{
    class MethodTree
    {
        public MethodTree()
        {

        }    

        internal virtual void ListDrive(double x, double y, int index)
        {
        }

        internal virtual void BuildConfig(int value)
        {
        }

        internal virtual int LoadConnection(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void RemoveResource()
        {
        }
    }
}
