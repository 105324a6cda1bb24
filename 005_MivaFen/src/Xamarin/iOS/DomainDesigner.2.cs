/*
 * Maps an int to a byte by range: QuoteDockingPane tests ascending upper bounds, and for ranges
 * backed by one of the static byte tables it subtracts the range start so each table is indexed
 * from zero. Ranges without a table yield the constant 2, and values past the last range yield 0.
 * The tables are only read here, so they must be filled before the first call, or reaching an
 * unfilled one throws a NullReferenceException.
 */
namespace MivaFen.Xamarin.iOS
{
    internal partial class DomainDesigner
    {
        #region Methods

        /// <summary>
        /// Example: i = 7000 fails the first test, passes i &lt;= 13311, and returns
        /// previousCancel[7000 - 6656], which is previousCancel[344]. A negative i passes the first
        /// test and indexes versionAvailable below zero, which throws.
        /// </summary>
        internal static byte QuoteDockingPane(int i)
          {
        if (i <= 6655)
          {
        return DomainDesigner.versionAvailable[i];
        }
        if (i <= 13311)
          {
        return DomainDesigner.previousCancel[i - 6656];
        }
        if (i <= 19903)
          {
        return (byte) 2;
        }
        if (i <= 19967)
          {
        return DomainDesigner.valuesID[i - 19904];
        }
        if (i <= 40959)
          {
        return (byte) 2;
        }
        if (i <= 49151)
          {
        return DomainDesigner.addressAvailable[i - 40960];
        }
        if (i <= 57343)
          {
        return DomainDesigner.currentCaption[i - 49152];
        }
        if (i <= 65535)
          {
        return DomainDesigner.handlerHandle[i - 57344];
        }
        if (i <= 73727)
          {
        return DomainDesigner.queryHeader[i - 65536];
        }
        if (i <= 81919)
          {
        return DomainDesigner.keywordsCollection[i - 73728];
        }
        if (i <= 90111)
          {
        return DomainDesigner.firstGenerator[i - 81920];
        }
        if (i <= 98303)
          {
        return DomainDesigner.colorInitialized[i - 90112];
        }
        if (i <= 106495)
          {
        return DomainDesigner.generatorHeader[i - 98304];
        }
        if (i <= 114687)
          {
        return DomainDesigner.logInstance[i - 106496];
        }
        if (i <= 122879)
          {
        return DomainDesigner.lastId[i - 114688];
        }
        if (i <= 131071)
          {
        return DomainDesigner.queryDisposed[i - 122880];
        }
        if (i <= 173791)
          {
        return (byte) 2;
        }
        if (i <= 177977)
          {
        return (byte) 2;
        }
        if (i <= 178205)
          {
        return (byte) 2;
        }
        if (i <= 183969)
          {
        return (byte) 2;
        }
        if (i <= 191456)
          {
        return (byte) 2;
        }
        if (i <= 192093)
          {
        return (byte) 2;
        }
        // Values from 192094 to 194559 fail this lower bound and fall through to the next test, so
        // they return 2 rather than a byte from managerMap.
        if (i >= 194560 && i <= 196607)
          {
        return DomainDesigner.managerMap[i - 194560];
        }
        if (i <= 201546)
          {
        return (byte) 2;
        }
        if (i <= 205743)
          {
        return (byte) 2;
        }
        // Values from 205744 to 917503, and any value above 918015, reach the final return and get
        // 0.
        if (i >= 917504 && i <= 918015)
          {
        return DomainDesigner.parentId[i - 917504];
        }
        return (byte) 0;
          }

        #endregion

        #region Fields

        /// <summary>
        /// Each table needs one byte per value of its range; for example, versionAvailable needs
        /// 6656 entries for 0 to 6655. A shorter table throws for the high end of its range.
        /// </summary>
        private static byte[] versionAvailable;
        private static byte[] previousCancel;
        private static byte[] valuesID;
        private static byte[] addressAvailable;
        private static byte[] currentCaption;
        private static byte[] handlerHandle;
        private static byte[] queryHeader;
        private static byte[] keywordsCollection;
        private static byte[] firstGenerator;
        private static byte[] colorInitialized;
        private static byte[] generatorHeader;
        private static byte[] logInstance;
        private static byte[] lastId;
        private static byte[] queryDisposed;
        private static byte[] managerMap;
        private static byte[] parentId;

        #endregion

    }
}
