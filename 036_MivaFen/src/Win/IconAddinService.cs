/*
 * Holds a character, an integer value and a byte pattern, and derives a width from the pattern
 * with DisconnectForm, which ToolbarHelperAddinService overrides with its own rule.
 */
namespace MivaFen.Win

{
    internal class IconAddinService

    {

        protected char uriHeader;

        protected int keywordsCollection;

        protected byte[] versionToken;



        internal IconAddinService ()

        {

        }



        internal IconAddinService (char character, int value, byte[] pattern)

        {

            this.uriHeader = character;

            this.keywordsCollection = value;

            this.versionToken = pattern;

        }



        internal char AddAddin

        {

            get { return uriHeader; }

            set { uriHeader = value; }

        }



        internal int ConnectPane

        {

            get { return keywordsCollection; }

            set { keywordsCollection = value; }

        }



        internal byte[] FormatConfig

        {

            get { return versionToken; }

            set { versionToken = value; }

        }



        /// <summary>
        /// Returns 0 when there is no pattern. With ratio exactly 1 the width is the sum of the
        /// pattern bytes; otherwise each byte above 1 counts as ratio and every other byte counts
        /// as 1. So {1, 3, 1} gives 5 at ratio 1 and 1 + 2 + 1 = 4 at ratio 2.
        /// </summary>
        internal virtual double DisconnectForm (double ratio)

        {

            double width = 0d;

            double spaceWidth = 1d;



            if (versionToken != null)

            {

                if (ratio == 1d)

                {

                    for (int i = 0; i < versionToken.Length; ++i)

                    {

                        width += versionToken[i];

                    }

                }

                else

                {

                    for (int i = 0; i < versionToken.Length; ++i)

                    {

                        if (versionToken[i] > 1)

                        {

                            width += ratio * spaceWidth;

                        }

                        else

                        {

                            width += spaceWidth;

                        }

                    }

                }

            }



            return width;

        }

    }

}
