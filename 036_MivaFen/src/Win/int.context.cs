/*
 * Keeps eight integers fixed at construction and exposes them as read-only properties. It also
 * derives two counts and two totals from the first four values.
 */
namespace MivaFen.Win
{
    class PageDesignerAddinService
    {
        int uriHeader;
        int keywordsCollection;
        int versionToken;
        int dataHeader;
        int currentCaption;
        int namesInstance;
        int currentName;
        int parentOutput;

        internal PageDesignerAddinService(int formTypeProp, int variableLabel,
                   int formTitleBox, int extensionPack, int currentOutput,
                       int propStoreInitialized, int variableInput,
                           int propSelectedObject)
        {
            // Arguments are stored in declaration order.
            this.uriHeader = formTypeProp;
            this.keywordsCollection = variableLabel;
            this.versionToken = formTitleBox;
            this.dataHeader = extensionPack;
            this.currentCaption = currentOutput;
            this.namesInstance = propStoreInitialized;
            this.currentName = variableInput;
            this.parentOutput = propSelectedObject;
        }

        internal int ChangeIcon { get { return uriHeader; } }

        internal int Unregister { get { return keywordsCollection; } }

        /// <summary>
        /// Takes two units of dataHeader off the total and counts the whole units left: 100 and 10
        /// give (100-20)/10 = 8. Integer division truncates, and a zero unit throws
        /// DivideByZeroException.
        /// </summary>
        internal int ExitImage { get { return (uriHeader - 2 * dataHeader) / dataHeader; } }

        /// <summary>
        /// Same computation, using keywordsCollection as the total and versionToken as the unit.
        /// </summary>
        internal int ExtractDrive { get { return (keywordsCollection - 2 * versionToken) / versionToken; } }

        internal int Detach { get { return versionToken; } }

        internal int UnregisterCondition { get { return dataHeader; } }

        /// <summary>
        /// Multiplies the count back out, giving 80 in the example above. This falls short of the
        /// total minus two units whenever the division truncated.
        /// </summary>
        internal int DisableToolbar { get { return ExitImage * dataHeader; } }

        internal int ExtractQueue { get { return ExtractDrive * versionToken; } }

        internal int IncreaseStore { get { return currentCaption; } }

        internal int CheckMethod { get { return namesInstance; } }

        internal int GenerateBookmark { get { return currentName; } }

        internal int ProcessStream { get { return parentOutput; } }
    }
}
