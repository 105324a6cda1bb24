/*
 * Builds a PluginToken from a file path or a stream: a local WindowInvoker parses the stream, and
 * the WindowType it returns becomes ProcessMenu. messageCollection is then derived from
 * ProcessMenu's SelectionLoader.firstMessage entry. The path constructors open a FileStream and
 * dispose it as soon as CopyLine returns. AttachNetwork and ReduceDialog read and write two
 * numeric ProcessMenu entries. CloneMenuItem lets a caller test a stream before choosing this
 * type.
 */
using System;
using System.IO;
namespace MivaFen.Inspector
{
    public class ConnectionTable : PluginToken
    {
        /// <summary>
        /// Chains to the two-argument form with a flag that is true exactly when SaveLine(1392362)
        /// returns a nonzero value.
        /// </summary>
        public ConnectionTable(string lineAvailable):this(lineAvailable,PaneManagerContextEditor.SaveLine(1392362)!=0)
        {
        }
        public ConnectionTable(string lineAvailable,bool managerInitialized)
        {
            // Mode, access and share are SaveLine values cast to the FileStream enums. The stream
            // is closed when the using block ends, so all reading must finish inside CopyLine.
            using (var fileStream = new FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(1392366), (FileAccess)PaneManagerContextEditor.SaveLine(1392370), (FileShare)PaneManagerContextEditor.SaveLine(1392374)))
            {
                CopyLine(fileStream,managerInitialized);
            }
        }
        public ConnectionTable(Stream lineAvailable):this(lineAvailable,PaneManagerContextEditor.SaveLine(1392378)!=0)
        {
        }
        public ConnectionTable(Stream lineAvailable,bool managerInitialized)
        {
            CopyLine(lineAvailable,managerInitialized);
        }
        private void CopyLine(Stream lineAvailable,bool managerInitialized)
        {
            // The same flag is passed to both EditConfig and RemoveProcess. The parser is a local,
            // so only the ProcessMenu taken from it outlives this call.
            WindowInvoker windowInvoker  = new WindowInvoker();
            windowInvoker.EditConfig(lineAvailable,managerInitialized);
            this.ProcessMenu = windowInvoker.RemoveProcess(managerInitialized);
            // Uses ProcessMenu, so it has to follow the assignment above.
            messageCollection = SolutionOptions.ViewVector(ProcessMenu[SelectionLoader.firstMessage]);
        }
        public override int AttachNetwork
        {
            get
            {
                return this.ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554),PaneManagerContextEditor.SaveLine(1392338));
            }
            set
            {
                // Throws ArgumentOutOfRangeException when the 0/1 result of comparing value with
                // SaveLine(1392342) equals SaveLine(1392346). Otherwise value is stored as a
                // double in a Component under SelectionLoader.lockList.
                if ((value > PaneManagerContextEditor.SaveLine(1392342) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392346))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923), IconConverterContextEditor.NavigateXmlFile(95739));
                }
                this.ProcessMenu[SelectionLoader.lockList] = (OptionsConverter)new Component((double)value);
            }
        }
        public override int ReduceDialog
        {
            get
            {
                return this.ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567),PaneManagerContextEditor.SaveLine(1392350));
            }
            set
            {
                // Same check as AttachNetwork but with its own SaveLine bounds, and the value is
                // stored under SelectionLoader.handlerDisposed.
                if ((value > PaneManagerContextEditor.SaveLine(1392354) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392358))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
                }
                this.ProcessMenu[SelectionLoader.handlerDisposed] = (OptionsConverter)new Component((double)value);
            }
        }
        internal static bool CloneMenuItem(Stream lineAvailable)
        {
            // The position is saved and restored around ExitAssistant, so a caller can probe a
            // stream and then pass it unmoved to a constructor. Setting Position requires a
            // seekable stream.
            long position = lineAvailable.Position;
            bool isProcessOp = WindowInvoker.ExitAssistant(lineAvailable);
            lineAvailable.Position = position;
            return isProcessOp;
        }
    }
}
