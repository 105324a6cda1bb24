/*
 * Walks a StubInvoker's ReplaceControl entries and dispatches those whose DeployFile matches the
 * current window state by their ResolveBuilder code. For code 0 it builds a ServerSet that writes
 * through the font and layout held in the fields. DisposeDomain starts the walk only when the
 * first entry has code 0. Each walk first clears the layout and resets the lockHandle counter.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    partial class RegistryStream
    {
        private SolutionOptions rootPath;

        private OtfFont captionCollection;

        private ReferenceLayout addressHeader;

        /// <summary>
        /// Counts the entries visited in the current walk and is reset to 0 at the start of each
        /// walk.
        /// </summary>
        private int lockHandle;

        public RegistryStream(SolutionOptions rootPath, OtfFont captionCollection, ReferenceLayout addressHeader)
        {
            this.rootPath = rootPath;
            this.captionCollection = captionCollection;
            this.addressHeader = addressHeader;
            this.lockHandle = 0;
        }

        internal void DisposeDomain(StubInvoker rootPath)
        {
            // An empty list, or a first entry with a nonzero code, skips the walk.
            if (rootPath.ReplaceControl.Length > 0)
            {
                if (rootPath.ReplaceControl[0].ResolveBuilder == 0)
                {
                    bool match = CheckTemplate(rootPath);
                }
            }
        }

        private bool CheckTemplate(StubInvoker rootPath)
        {
            addressHeader.RemoveQueue(0, -1);
            bool matched = false;
            bool searched = false;
            lockHandle = 0;
            // lockHandle rises for every entry, matched or not, so after the loop it equals the
            // entry count.
            for (int count = rootPath.ReplaceControl.Length, i = 0; i < count; i++)
            {
                NetworkResolver firstCaption = rootPath.ReplaceControl[i];
                if (ClientStack.ReplacePane(addressHeader.PrintWindow.captionCollection) == firstCaption.DeployFile)
                {
                    // True when ConnectActivator differs from whether captionCollection equals
                    // addressHeader or nextWrapper. For example, ConnectActivator true with any
                    // other value gives true.
                    bool indentOnce = firstCaption.ConnectActivator != (addressHeader.PrintWindow.captionCollection == EditorStack.addressHeader || addressHeader.PrintWindow.captionCollection == EditorStack.nextWrapper);
                    // Only the first matching entry with PrintDrive set marks the first
                    // DisconnectPartition SplitProcess items with EnableDirectory 2 and a
                    // ShowBuilder of -1 or 1.
                    if (!searched && firstCaption.PrintDrive)
                    {
                        searched = true;
                        var cookies = addressHeader.SplitProcess;
                        for (int n = addressHeader.DisconnectPartition, j = 0; j < n; j++)
                        {
                            cookies[j].EnableDirectory = 2;
                            cookies[j].ShowBuilder = (short)(addressHeader.PrintWindow.captionCollection == EditorStack.captionCollection || addressHeader.PrintWindow.captionCollection == EditorStack.lockHandle ? -1 : 1);
                        }
                    }

                    // When indentOnce holds, CheckConnection runs once before and once after the
                    // dispatch, so the two calls pair up around it.
                    if (indentOnce)
                    {
                        addressHeader.CheckConnection();
                    }
                    matched |= CheckTemplate(firstCaption);
                    if (indentOnce)
                    {
                        addressHeader.CheckConnection();
                    }
                }

                ++lockHandle;
            }
            return matched;
        }

        private bool CheckTemplate(NetworkResolver rootPath)
        {
            switch (rootPath.ResolveBuilder)
            {
                case 0:
                    {
                        return CloneView(rootPath);
                    }
                case 2:
                    {
                        return NavigateImage(rootPath);
                    }
            }
            return false;
        }

        private bool CloneView(NetworkResolver rootPath)
        {
            // Nothing is built when EditBitmap is off or the entry has ConnectActivator set.
            if (!this.rootPath.EditBitmap)
            {
                return false;
            }

            if (rootPath.ConnectActivator)
            {
                return false;
            }

            ServerSet setupConfig = new ServerSet(rootPath, rootPath.PrintDrive);
            setupConfig.FindCommand(captionCollection, addressHeader, this.rootPath.PrintWindow, true);

            return true;
        }
    }
}
