/*
 * Holds a char, an int and a byte array behind settable properties, and scores the array through
 * the virtual CheckLine, which XmlFileConverter overrides. CheckLine reads only the array; the
 * char and int fields play no part in it.
 */
namespace MivaFen.Uwp
{
    internal class QueueConverter
    {

    protected char keywordsToken;

    protected int idInitialized;

    protected byte[] pathAvailable;

        internal QueueConverter()
        {
        }

    internal QueueConverter(char keywordsToken, int idInitialized, byte[] pathAvailable)
        {
            this.keywordsToken = keywordsToken;
            this.idInitialized = idInitialized;
            this.pathAvailable = pathAvailable;
        }

     internal char GenerateServer
        {
           get
            {
                return keywordsToken;
            }

           set
            {
                keywordsToken = value;
            }
        }

    internal int ExitAssembly
        {
       get
            {
                return idInitialized;
            }

            set
            {
                idInitialized = value;
            }
        }

  internal byte[] PublishFile
        {
          get
            {
                return pathAvailable;
            }

           set
            {
                pathAvailable = value;
            }
        }

       /// <summary>
       /// Returns 0 when the array is null. With an argument of exactly 1 it sums the byte values;
       /// otherwise each byte above 1 adds the argument and each other byte adds 1. For bytes {0,
       /// 3, 5}, argument 2 gives 1 + 2 + 2 = 5 and argument 1 gives 8.
       /// </summary>
       internal virtual double CheckLine(double keywordsToken)
        {
      double attrs = 0d;

            // This local weight stays 1 throughout and hides the field of the same name.
            double idInitialized = 1d;

        if (pathAvailable != null)
            {
               // The parameter is compared here, not the field of the same name, and the compare
               // is exact, so 0.9999 takes the counting branch.
               if (keywordsToken == 1d)
                {
                   for (int i = 0; i < pathAvailable.Length; i++)
                    {
                        attrs += pathAvailable[i];
                    }
                }
                else
                {
                   for (int i = 0; i < pathAvailable.Length; i++)
                    {
                       if (pathAvailable[i] > 1)
                        {
                            attrs += keywordsToken * idInitialized;
                        }
                        else
                        {
                           attrs += idInitialized;
                        }
                    }
                }
            }

            return attrs;
        }
    }
}
