/*
 * Base for tables of doubles with one slot per requested sample. ClearBitmap picks the subclass
 * that fills them.
 */
namespace MivaFen.Mono
{
    internal abstract class EmulatorScope : TeltanexEditor
    {
        internal double[] uriMap;

        protected internal EmulatorScope(DatabaseConverter activeUserData, int generatorHandle) : base(activeUserData, generatorHandle)
        {
            uriMap = new double[generatorHandle];
        }

        internal static EmulatorScope ClearBitmap(DatabaseConverter activeUserData, int generatorHandle)
        {
            // A converter whose generatorHandle field is 1 gets the power curve in MenuItemType.
            // Any other value gets interpolation in OutlineContext.
            if (activeUserData.generatorHandle == 1)
                return new MenuItemType(activeUserData, generatorHandle);
            return new OutlineContext(activeUserData, generatorHandle);
        }

        internal double FindContext(int activeUserData)
        {
            return uriMap[activeUserData];
        }
    }
}
