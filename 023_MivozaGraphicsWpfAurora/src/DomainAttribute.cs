namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Base for drawing contexts. Every member is a no-op or returns a default, so a plain instance
    /// accepts all calls and draws nothing.
    /// </summary>
    internal class DomainAttribute
    {
        internal object logPosition;

        /// <summary>
        /// The field is always null here.
        /// </summary>
        internal DomainAttribute()
        {
            logPosition = null;
        }

        /// <summary>
        /// Public and virtual so that a subclass holding native state can release it through a base
        /// reference.
        /// </summary>
        public virtual void Dispose()
        {
        }

        internal virtual void CopyAddin(double value1, double value2, double value3,
                                        double value4, double value5, double value6)
        {
        }

        internal virtual void ProcessSelection(double value1, double value2, double value3,
                                               double value4, double value5, double value6)
        {
        }

        internal virtual void ShowCondition(double value1, double value2, double value3,
                                            double value4)
        {
        }

        internal virtual void ProcessAssistant(int value)
        {
        }

        internal virtual void PublishComponent(int value)
        {
        }

        internal virtual void BatchBuildPage(int value)
        {
        }

        internal virtual void SelectControl(double value1, double value2, double value3,
                                            double value4, double value5, double value6)
        {
        }

        /// <summary>
        /// Returns the default PdfMatrix value. ReferenceType instead starts from identity and lets
        /// the engine fill in the components.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix PrintDisk()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix DeployOutline()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void TestAssembly(BitmapResolver bitmapResolver, PluginSettings pluginSettings)
        {
        }

        internal virtual void RegisterMemory(ProcessList processList, PluginSettings pluginSettings, int option1,
                                             int option2)
        {
        }

        internal virtual void ListCondition(FileCollection fileCollection, double value)
        {
        }

        internal virtual void ClearDisk(PluginSettings pluginSettings, BitmapResolver bitmapResolver, byte option1,
                                        byte option2)
        {
        }

        internal virtual void UpdateWindow(int x, int y, int width, int height)
        {
        }

        internal virtual void UncheckGroup(StreamSerializer streamSerializer)
        {
        }

        /// <summary>
        /// The base writes a size of 0 by 0 and leaves x and y as they are.
        /// </summary>
        internal virtual void CleanContext(ref int x, ref int y, ref int width,
                                           ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void OrderContext(StreamSerializer streamSerializer, int x, int y)
        {
        }

        /// <summary>
        /// Each pair of overloads takes either a managed array or an unmanaged pointer. Overrides
        /// must keep both, because callers choose between them by argument type.
        /// </summary>
        internal virtual void CleanBuilder(byte[] data, uint count1, uint count2,
                                           int option, double value)
        {
        }

        internal virtual void CleanBuilder(System.IntPtr data, uint count1, uint count2,
                                           int option, double value)
        {
        }

        internal virtual void BuildResource(byte[] data, uint count1, uint count2,
                                            int option, double value)
        {
        }

        internal virtual void BuildResource(System.IntPtr data, uint count1, uint count2,
                                           int option, double value)
        {
        }

        internal virtual void FindPage(System.IntPtr data, uint count1, uint count2,
                                           int option, double value)
        {
        }

        internal virtual void UncheckEditor(byte[] data, uint count1, uint count2, int option,
                                            double value)
        {
        }

        internal virtual void UncheckEditor(System.IntPtr data, uint count1, uint count2, int option,
                                            double value)
        {
        }

        internal virtual void ReduceNode(byte[] data, uint count1, uint count2, int option,
                                         byte[] extraData, uint extraCount, double value)
        {
        }

        internal virtual void ReduceNode(System.IntPtr data, uint count1, uint count2, int option,
                                         byte[] extraData, uint extraCount, double value)
        {
        }

        internal virtual void ReduceMenuItem(byte[] data, uint count1, uint count2, int option,
                                             byte[] extraData, double value)
        {
        }

        internal virtual void ReduceMenuItem(System.IntPtr data, uint count1, uint count2, int option,
                                             byte[] extraData, double value)
        {
        }

        /// <summary>
        /// The colors stay as objects at this level. Packing them into 32-bit values is left to the
        /// overriding class.
        /// </summary>
        internal virtual void PrintDrive(double value1, double value2, double value3, double value4,
                                         DirectoryTable color1, DirectoryTable color2, bool flag)
        {
        }

        internal virtual void ViewXmlFile(StreamSerializer streamSerializer, double value)
        {
        }
    }
}
