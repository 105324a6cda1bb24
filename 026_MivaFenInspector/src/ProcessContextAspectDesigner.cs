/*
 * Routes formatted messages to one of three delegate slots, each paired with a context object that
 * is passed back when the delegate runs. The three public message methods differ only in the level
 * they pass to the shared dispatcher. addressSet builds an instance whose slots all point to a
 * handler that does nothing, so messages sent through that instance are formatted and then
 * dropped.
 */
namespace MivaFen.Inspector
{
    internal class ProcessContextAspectDesigner
    {
        
        public object addressMapContext;
        
        public object timerContext;
        
        public object managerInstanceContext;
        
        public ProcessContextAspectDesigner.ClientLoaderAspectDesigner addressMap;
        
        public ProcessContextAspectDesigner.ClientLoaderAspectDesigner timer;
        
        private const int FirstLevel = 1;
        
        private const int SecondLevel = 2;
        
        private const int ThirdLevel = 4;
        
        public ProcessContextAspectDesigner.ClientLoaderAspectDesigner managerInstance;
        
        public ProcessContextAspectDesigner()
        {
        }
        
        /// <summary>
        /// The level minus a base value picks a slot: offset 0, 1 or 3. Any other offset leaves del
        /// null, and the method returns its no-handler result without formatting anything.
        /// </summary>
        public bool firstContainer(int firstContainer, string activeAddress, params object[] userDataDisposed)
        {
            ProcessContextAspectDesigner.ClientLoaderAspectDesigner del = null;
            object param = null;
            switch ((firstContainer - PaneScopeAspectDesigner.HideSolution(2692602)))
            {
                case 0:
                    del = this.addressMap;
                    param = this.addressMapContext;
                    break;
                case 1:
                    del = this.timer;
                    param = this.timerContext;
                    break;
                case 3:
                    del = this.managerInstance;
                    param = this.managerInstanceContext;
                    break;
            }
            if ((del == null))
            {
                return (PaneScopeAspectDesigner.HideSolution(2692606) != 0);
            }
            // A null format string skips string.Format and the delegate, yet still returns the
            // same result as a delivered message. A format whose placeholders do not match the
            // arguments makes string.Format throw FormatException.
            if ((activeAddress != null))
            {
                string temp = string.Format(activeAddress, userDataDisposed);
                del(temp, param);
            }
            return (PaneScopeAspectDesigner.HideSolution(2692610) != 0);
        }
        
        public bool activeAddress(string firstContainer, params object[] activeAddress)
        {
            return this.firstContainer(PaneScopeAspectDesigner.HideSolution(2692614), firstContainer, activeAddress);
        }
        
        public bool userDataDisposed(string firstContainer, params object[] activeAddress)
        {
            return this.firstContainer(PaneScopeAspectDesigner.HideSolution(2692618), firstContainer, activeAddress);
        }
        
        public bool currentNode(string firstContainer, params object[] activeAddress)
        {
            return this.firstContainer(PaneScopeAspectDesigner.HideSolution(2692622), firstContainer, activeAddress);
        }
        
        /// <summary>
        /// All three contexts are null, and every slot calls queryHeader, which ignores both its
        /// arguments.
        /// </summary>
        public static ProcessContextAspectDesigner addressSet()
        {
            return new ProcessContextAspectDesigner() { addressMapContext = null, timerContext = null, managerInstanceContext = null, addressMap = new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(queryHeader), managerInstance = new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(queryHeader), timer = new ProcessContextAspectDesigner.ClientLoaderAspectDesigner(queryHeader) };
        }
        
        private static void queryHeader(string firstContainer, object activeAddress)
        {
        }
        
        public delegate void ClientLoaderAspectDesigner(string p0, object p1);
    }
}
