/*
 * A FormTree subtype whose OpenPackage ignores its argument and returns 2n - 1 for an inherited
 * array of length n: length 3 gives 5, empty gives -1, and null gives 0.
 */
namespace MivaFen.Mono
{
    internal class EditorDesigner : FormTree
    {
        internal EditorDesigner()
        {
        }

        internal EditorDesigner(char activeUserData, int generatorHandle, byte[] filterList)
            : base(activeUserData, generatorHandle, filterList)
        {
        }

        internal override double OpenPackage(double activeUserData)
        {
            double result = 0;
            if (this.filterList != null)
            {
                result = 2 * this.filterList.Length - 1;
            }

            return result;
        }
    }
}
