using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Drawing context over one native handle. It overrides the no-op DomainAttribute members by
    /// forwarding each call to the engine.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ReferenceType : DomainAttribute, IDisposable
    {
        internal IntPtr managerInitialized;

        /// <summary>
        /// The context draws onto the native surface of the given StreamSerializer.
        /// </summary>
        internal ReferenceType(StreamSerializer streamSerializer)
        {
            managerInitialized = MemoryList.DeletePane(streamSerializer.managerInitialized);
            if (managerInitialized == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexInvoker.SearchEditor(125));
            }
        }

        /// <summary>
        /// Guards against releasing the native context twice.
        /// </summary>
        private bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // A zero handle is never passed to the native release call.
                if (managerInitialized != IntPtr.Zero)
                {
                    MemoryList.ClonePane(managerInitialized);
                }

                disposed = true;
            }
        }

        ~ReferenceType()
        {
            Dispose(false);
        }

        /// <summary>
        /// Overrides the base Dispose so that callers holding a DomainAttribute reference also
        /// release the native context.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override void CopyAddin(double value1, double value2, double value3,
                                         double value4, double value5, double value6)
        {
            MemoryList.GenerateCommand(this.managerInitialized, value1, value2,
                                       value3, value4, value5, value6);
        }

        internal override void ProcessSelection(double value1, double value2, double value3,
                                                double value4, double value5, double value6)
        {
            MemoryList.UnregisterXmlFile(this.managerInitialized, value1, value2,
                                         value3, value4, value5, value6);
        }

        internal override void ShowCondition(double value1, double value2, double value3,
                                             double value4)
        {
            MemoryList.GenerateIcon(this.managerInitialized, value1, value2, value3, value4);
        }

        /// <summary>
        /// A nonzero native result is treated as failure and reported as an
        /// InvalidOperationException.
        /// </summary>
        internal override void ProcessAssistant(int value)
        {
            if (MemoryList.DisconnectAspect(managerInitialized, value) != 0)
            {
                throw new InvalidOperationException(TeltanexInvoker.SearchEditor(64));
            }
        }

        internal override void PublishComponent(int value)
        {
            MemoryList.ReduceStore(managerInitialized, value);
        }

        internal override void BatchBuildPage(int value)
        {
            MemoryList.ViewGroup(managerInitialized, value);
        }

        internal override void SelectControl(double value1, double value2, double value3,
                                             double value4, double value5, double value6)
        {
            MemoryList.ClearConnection(this.managerInitialized, value1, value2,
                                       value3, value4, value5, value6);
        }

        /// <summary>
        /// The locals start as the identity matrix, so whatever the native call leaves unwritten
        /// reads back as identity.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix PrintDisk()
        {
            double m11 = 1.0;
            double m12 = 0.0;
            double m21 = 0.0;
            double m22 = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;

            // The native call writes the six matrix components back through the ref arguments.
            MemoryList.AddAssembly(managerInitialized, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Starts from identity in the same way as PrintDisk but reads the matrix through a
        /// different native call.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix DeployOutline()
        {
            double m11 = 1.0;
            double m12 = 0.0;
            double m21 = 0.0;
            double m22 = 1.0;
            double offsetX = 0.0;
            double offsetY = 0.0;

            MemoryList.CleanMemory(managerInitialized, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
            return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Both arguments must be live wrappers, because their handles are read without a null
        /// check.
        /// </summary>
        internal override void TestAssembly(BitmapResolver bitmapResolver, PluginSettings pluginSettings)
        {
            MemoryList.CopyXmlFile(this.managerInitialized, bitmapResolver.logPosition, pluginSettings.logPosition);
        }

        internal override void RegisterMemory(ProcessList processList, PluginSettings pluginSettings, int option1,
                                              int option2)
        {
            MemoryList.FormatGroup(this.managerInitialized, processList.logPosition, pluginSettings.logPosition,
                                   option1, option2);
        }

        internal override void ListCondition(FileCollection fileCollection, double value)
        {
            MemoryList.DisableLine(this.managerInitialized, fileCollection.logPosition, value);
        }

        /// <summary>
        /// The bitmap resolver is optional. Null is sent to the engine as a zero handle, while
        /// pluginSettings must not be null.
        /// </summary>
        internal override void ClearDisk(PluginSettings pluginSettings, BitmapResolver bitmapResolver, byte option1,
                                         byte option2)
        {
            IntPtr resolverHandle = bitmapResolver != null ? bitmapResolver.logPosition : IntPtr.Zero;
            MemoryList.SelectComponent(this.managerInitialized, pluginSettings.logPosition, resolverHandle, option1,
                                       option2);
        }

        /// <summary>
        /// The engine takes a rectangle as left, top, right and bottom. For example, x=10, y=20,
        /// width=30, height=40 is sent as 10, 20, 40, 60.
        /// </summary>
        internal override void UpdateWindow(int x, int y, int width, int height)
        {
            MemoryList.EnableActivator(this.managerInitialized, x, y, x+width, y+height);
        }

        /// <summary>
        /// A null surface is sent as a zero handle instead of being dereferenced.
        /// </summary>
        internal override void UncheckGroup(StreamSerializer streamSerializer)
        {
            if (streamSerializer != null)
            {
                MemoryList.UncheckAssistant(managerInitialized, streamSerializer.managerInitialized);
            }
            else
            {
                MemoryList.UncheckAssistant(managerInitialized, IntPtr.Zero);
            }
        }

        /// <summary>
        /// The engine reports right and bottom edges, which are turned back into a size. For
        /// example, edges 10, 20, 40, 60 give width 30 and height 40.
        /// </summary>
        internal override void CleanContext(ref int x, ref int y, ref int width,
                                            ref int height)
        {
            int right = 0;
            int bottom = 0;

            MemoryList.SelectQueue(this.managerInitialized, ref x, ref y, ref right, ref bottom);
            width = right - x;
            height = bottom - y;
        }

        internal override void OrderContext(StreamSerializer streamSerializer, int x, int y)
        {
            MemoryList.ListMenu(this.managerInitialized, streamSerializer.managerInitialized, x, y);
        }

        /// <summary>
        /// The byte[] and IntPtr overloads of each drawing call go to separate native entry points.
        /// The counts are passed unchanged and are not checked against the buffer length.
        /// </summary>
        internal override void CleanBuilder(byte[] data, uint count1, uint count2, int option,
                                            double value)
        {
            MemoryList.QuoteProject(this.managerInitialized, data, count1, count2, option,
                                    value);
        }

        internal override void CleanBuilder(IntPtr data, uint count1, uint count2, int option,
                                            double value)
        {
            MemoryList.JoinStream(this.managerInitialized, data, count1, count2, option,
                                    value);
        }

        internal override void BuildResource(byte[] data, uint count1, uint count2, int option,
                                    double value)
        {
            MemoryList.SortGroup(this.managerInitialized, data, count1, count2, option,
                                 value);
        }

        internal override void BuildResource(IntPtr data, uint count1, uint count2, int option,
                            double value)
        {
            MemoryList.ReplacePath(this.managerInitialized, data, count1, count2, option,
                                 value);
        }

        /// <summary>
        /// This call exists only for unmanaged data and has no byte[] overload.
        /// </summary>
        internal override void FindPage(IntPtr data, uint count1, uint count2, int option,
                           double value)
        {
            MemoryList.FindStream(this.managerInitialized, data, count1, count2, option,
                                 value);
        }

        internal override void UncheckEditor(byte[] data, uint count1, uint count2, int option,
                                             double value)
        {
            MemoryList.ClonePartition(this.managerInitialized, data, count1, count2, option,
                                      value);
        }

        internal override void UncheckEditor(IntPtr data, uint count1, uint count2, int option,
                                     double value)
        {
            MemoryList.BatchBuild(this.managerInitialized, data, count1, count2, option,
                                      value);
        }

        internal override void ReduceNode(byte[] data, uint count1, uint count2, int option,
                                          byte[] extraData, uint extraCount, double value)
        {
            MemoryList.ExtractDisk(this.managerInitialized, data, count1, count2, option,
                                   extraData, extraCount, value);
        }

        internal override void ReduceNode(IntPtr data, uint count1, uint count2, int option,
                                          byte[] extraData, uint extraCount, double value)
        {
            MemoryList.DetachReference(this.managerInitialized, data, count1, count2, option,
                                   extraData, extraCount, value);
        }

        internal override void ReduceMenuItem(byte[] data, uint count1, uint count2, int option,
                                              byte[] extraData, double value)
        {
            MemoryList.SaveTemplate(this.managerInitialized, data, count1, count2, option,
                                    extraData, value);
        }

        internal override void ReduceMenuItem(IntPtr data, uint count1, uint count2, int option,
                                              byte[] extraData, double value)
        {
            MemoryList.JoinFunction(this.managerInitialized, data, count1, count2, option,
                                    extraData, value);
        }

        /// <summary>
        /// Both colors are packed into 32-bit values by DirectoryTable.SearchEditor, and the flag
        /// is sent to the engine as 1 or 0.
        /// </summary>
        internal override void PrintDrive(double value1, double value2, double value3, double value4,
                                          DirectoryTable color1, DirectoryTable color2, bool flag)
        {
            MemoryList.CopyTextFile(this.managerInitialized, value1, value2, value3, value4,
                                    color1.SearchEditor(), color2.SearchEditor(), flag == true ? 1 : 0);
        }

        internal override void ViewXmlFile(StreamSerializer streamSerializer, double value)
        {
            MemoryList.HideDisk(this.managerInitialized, streamSerializer.managerInitialized, value);
        }
    }
}
