/*
 * Prepares state from an OtfFont and a VectorStack, then runs a fixed sequence of
 * OutlineDictionary passes over a BuilderStream. SortAddin fills the ProcessType and VectorToken
 * held in the two fields. CopyAddin hands the ProcessType to one AssistantFactory that the later
 * passes share, so what SortAddin prepared is what CopyAddin reads.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class NetworkDictionary
    {
        internal delegate void NodeContext(NetworkDictionary shapingPlan, OtfFont font, BuilderStream shapingBuffer);

        private ProcessType logPosition;
        private VectorToken managerInitialized;

        internal NetworkDictionary()
        {
            managerInitialized = new VectorToken();
            logPosition = new ProcessType();
        }

        /// <summary>
        /// Returns a fresh, unprepared instance when the VectorStack's managerInitialized is zero
        /// or when either preparation step fails. ListStream runs only after ProcessSelection
        /// succeeds, and a failure drops any partial state by starting over with a new instance.
        /// </summary>
        internal static NetworkDictionary SortAddin(OtfFont logPosition, VectorStack managerInitialized)
        {
            NetworkDictionary networkDictionary = new NetworkDictionary();
            if ((Int32)managerInitialized.managerInitialized != 0 && (!networkDictionary.managerInitialized.ProcessSelection(logPosition, managerInitialized) || !networkDictionary.logPosition.ListStream(logPosition, networkDictionary.managerInitialized)))
            {
                networkDictionary = new NetworkDictionary();
            }
            return networkDictionary;
        }

        /// <summary>
        /// The passes run in the order shown. The ViewXmlFile step runs only when its AddAssembly
        /// is set, between ProcessSelection and TestAssembly.
        /// </summary>
        internal void CopyAddin(OtfFont logPosition, BuilderStream managerInitialized)
        {
            AssistantFactory assistantFactory = new AssistantFactory(this.logPosition, logPosition, managerInitialized);
            OutlineDictionary.QuoteAction(assistantFactory);
            OutlineDictionary.SearchEditor(managerInitialized);
            OutlineDictionary.SortAddin(managerInitialized, logPosition);
            OutlineDictionary.CopyAddin(managerInitialized);
            OutlineDictionary.ProcessSelection(managerInitialized);
            if (this.logPosition.ViewXmlFile.AddAssembly)
            {
                this.logPosition.ViewXmlFile.ExitComponent(this.logPosition, managerInitialized, logPosition);
            }
            OutlineDictionary.TestAssembly(assistantFactory);
            OutlineDictionary.RegisterMemory(assistantFactory);
            OutlineDictionary.ListCondition(assistantFactory);
            OutlineDictionary.ClearDisk(managerInitialized);
            // Last, the factory's PublishComponent is copied into the managerInitialized field
            // reached through ProcessAssistant.UncheckMethod.
            assistantFactory.ProcessAssistant.UncheckMethod.managerInitialized = assistantFactory.PublishComponent;
        }
    }
}
