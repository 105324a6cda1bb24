/*
 * Reuses a singly linked chain of TeltanexScope nodes across passes. dataAvailable is a (0,0,0)
 * head node and wrapperEnabled is a cursor into the chain. LoadTextFile takes the node after the
 * cursor, creating and linking one only when none exists yet and otherwise overwriting its fields,
 * then advances the cursor. OpenXmlFile rewinds the cursor to the head so later calls reuse
 * existing nodes, and UpdateReference drops the whole chain for a fresh head.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class OutlineFactory
    {
        TeltanexScope dataAvailable,
            wrapperEnabled;
        internal OutlineFactory()
        {
            UpdateReference();
        }

        internal TeltanexScope LoadTextFile(double dataAvailable, double wrapperEnabled, int timerList)
        {
            var lineData = this.wrapperEnabled.queryID;
            if (lineData == null)
            {
                lineData = new TeltanexScope(dataAvailable, wrapperEnabled, timerList);
                this.wrapperEnabled.queryID = lineData;
            }
            else
            {
                lineData.wrapperEnabled = dataAvailable;
                lineData.timerList = wrapperEnabled;
                lineData.variableCollection = timerList;
            }
            this.wrapperEnabled = this.wrapperEnabled.queryID;
            return lineData;
        }

        internal void OpenXmlFile()
        {
            wrapperEnabled = dataAvailable;
        }

        internal void UpdateReference()
        {
            dataAvailable = wrapperEnabled = new TeltanexScope(0, 0, 0);
        }
    }

    /// <summary>
    /// Chain node: queryID links to the next node and variableCollection holds the integer
    /// argument, with the two doubles passed to the base.
    /// </summary>
    internal class TeltanexScope : XmlFileLayout
    {
        internal int variableCollection;
        internal TeltanexScope queryID;
        internal TeltanexScope(double dataAvailable, double wrapperEnabled, int timerList) : base(dataAvailable, wrapperEnabled)
        {
            variableCollection = timerList;
        }
    }
}
