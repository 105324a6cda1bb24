/*
 * Subclasses MenuScope; ToString returns FunctionToken.ShowComponent's result for one fixed
 * constant.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class FileList : MenuScope
    {
        public FileList()
        {
        }

        public override string ToString()
        {
            return FunctionToken.ShowComponent(0x0001FDDC);
        }
    }
}
