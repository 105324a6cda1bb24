/*
 * Overrides the pattern width so that it ignores ratio and the byte values: a pattern of n bytes
 * gives 2n - 1, so three bytes give 5, an empty array gives -1 and a null pattern gives 0.
 */
namespace MivaFen.Win

{
    internal class ToolbarHelperAddinService : IconAddinService

    {

        internal ToolbarHelperAddinService ()

        {

        }



        internal ToolbarHelperAddinService (char character, int value, byte[] pattern)

            : base (character, value, pattern)

        {

        }



        internal override double DisconnectForm (double ratio)

        {

            double width = 0d;

            if (versionToken != null)

            {

                width = (versionToken.Length * 2) - 1;

            }



            return width;

        }

    }

}
