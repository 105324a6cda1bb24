/*
 * Wraps a path or stream as a PluginToken whose ProcessMenu.RemoveImage holds the data. A flag
 * picks between StubService.DisposeMethod and a plain DirectoryContext. With the flag set,
 * ProcessMenu also gets SelectionLoader.activeOutput under queryHandle. The path constructors
 * close their FileStream once CopyLine returns. AttachNetwork and ReduceDialog use the same
 * range-checked storage as the sibling types.
 */
using System;
using System.IO;
namespace MivaFen.Inspector
{
    public class TemplateTable : PluginToken
    {
        /// <summary>
        /// The default flag is true exactly when SaveLine(1392406) is nonzero.
        /// </summary>
        public TemplateTable(string lineAvailable):this(lineAvailable,PaneManagerContextEditor.SaveLine(1392406)!=0)
        {
        }
        public TemplateTable(string lineAvailable,bool managerInitialized)
        {
            using(var fileStream = new FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(1392410), (FileAccess)PaneManagerContextEditor.SaveLine(1392414), (FileShare)PaneManagerContextEditor.SaveLine(1392418)))
            {
                CopyLine(fileStream,managerInitialized);
            }
        }
        public TemplateTable(Stream lineAvailable):this(lineAvailable,PaneManagerContextEditor.SaveLine(1392422)!=0)
        {
        }
        public TemplateTable(Stream lineAvailable,bool managerInitialized)
        {
            CopyLine(lineAvailable,managerInitialized);
        }
        private void CopyLine(Stream lineAvailable,bool managerInitialized)
        {
            // Both branches set source, so RemoveImage is always assigned after either one.
            DirectoryContext source = null;
            if (managerInitialized)
            {
                // Only this branch writes the queryHandle entry; the other leaves whatever
                // ProcessMenu already holds there.
                source = StubService.DisposeMethod(lineAvailable);
                ProcessMenu[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            }
            else
            {
                source = new DirectoryContext(lineAvailable);
            }
            // ProcessMenu is indexed and assigned here without being created in this type, so it
            // must already exist when CopyLine runs.
            ProcessMenu.RemoveImage = source;
        }
        public override int AttachNetwork
        {
            get
            {
                return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554),PaneManagerContextEditor.SaveLine(1392382));
            }
            set
            {
                // The 0/1 result of value > SaveLine(1392386) is compared with SaveLine(1392390),
                // and a match throws before any entry is written.
                if ((value > PaneManagerContextEditor.SaveLine(1392386) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392390))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923), IconConverterContextEditor.NavigateXmlFile(95739));
                }
                ProcessMenu[SelectionLoader.lockList] = (OptionsConverter)new Component((double)value);
            }
        }
        public override int ReduceDialog
        {
            get
            {
                return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567),PaneManagerContextEditor.SaveLine(1392394));
            }
            set
            {
                // Same check with its own constants, and the value is stored under
                // handlerDisposed.
                if ((value > PaneManagerContextEditor.SaveLine(1392398) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1392402))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
                }
                this.ProcessMenu[SelectionLoader.handlerDisposed] = (OptionsConverter)new Component((double)value);
            }
        }
    }
}
