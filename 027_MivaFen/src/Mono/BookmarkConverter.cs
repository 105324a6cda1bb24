/*
 * Runs one of three matching routines, chosen by the ResolveBuilder value of the FileEventArgs
 * given to the constructor. Each routine works on the current item read from
 * rootPath.DeleteConfig. It looks up that item's ViewOutline value in the format's tables and
 * returns false on a miss. On a hit it builds a DatabaseCollection and hands a sequence to
 * PrintQueue, which then applies the result or rolls it back.
 */
namespace MivaFen.Mono
{
    internal class BookmarkConverter : ControlProvider
    {
        private FileEventArgs addressHeader;
        /// <summary>
        /// Scratch buffer of 64 entries that InsertTeltanex fills and ImageConverter.DeleteConfig
        /// reads; every call on this instance reuses the same array.
        /// </summary>
        protected int[] lockHandle = new int[64];

        internal BookmarkConverter(FileEventArgs rootPath)
        {
            addressHeader = rootPath;
        }

        public override bool DisposeDomain(MenuOptions rootPath)
        {
            // Only values 1, 2 and 3 are handled; any other ResolveBuilder value falls through to
            // return false.
            switch (addressHeader.ResolveBuilder)
            {

                case 1:
                    {
                        return EnableDirectory(rootPath, (ImageDesigner)(object)addressHeader);
                    }
                case 2:
                    {
                        return ViewOutline(rootPath, (TreeNodeStack)(object)addressHeader);
                    }
                case 3:
                    {
                        return CleanIcon(rootPath, (DatabaseDesigner)(object)addressHeader);
                    }
            }
            return false;
        }

        private bool EnableDirectory(MenuOptions rootPath, ImageDesigner captionCollection)
        {
            // SelectConnection gives -1 when the value is not covered; any other result indexes
            // NavigateConnection, whose entry is an array of candidate sequences.
            int a = captionCollection.AttachDatabase.SelectConnection(rootPath.DeleteConfig.UncheckReference().ViewOutline);
            if (a == -1)
            {
                return false;
            }
            ControlList[] b = captionCollection.NavigateConnection[a];
            DatabaseCollection c = new DatabaseCollection(null, null, new MethodStream.ServerProvider(), null, null, null);
            return FormatSymbol(b, rootPath, c);
        }

        private bool FormatSymbol(ControlList[] rootPath, MenuOptions captionCollection, DatabaseCollection addressHeader)
        {
            bool a = false;
            // Candidates are tried in array order, and the first one PrintQueue accepts ends the
            // loop, so earlier entries win; an empty array returns false.
            for (int b = 0; b < rootPath.Length; b++)
            {
                if (DisposeNetwork(rootPath[b], captionCollection, addressHeader))
                {
                    return true;
                }
            }
            return a;
        }

        private bool DisposeNetwork(ControlList rootPath, MenuOptions captionCollection, DatabaseCollection addressHeader)
        {
            return PrintQueue(captionCollection, rootPath.OrderReference.Length, rootPath.OrderReference, 0, rootPath.ClearQueue, addressHeader);
        }

        private bool ViewOutline(MenuOptions rootPath, TreeNodeStack captionCollection)
        {
            // Membership is tested with ChangeServer on the stored FileEventArgs before
            // IncreaseAssistant turns the value into the NavigateConnection index.
            if (!addressHeader.ChangeServer(rootPath.DeleteConfig.UncheckReference().ViewOutline))
            {
                return false;
            }
            ToolbarLayout a = captionCollection.FindDeployment;
            int b = a.IncreaseAssistant(rootPath.DeleteConfig.UncheckReference().ViewOutline);
            ControlList[] c = captionCollection.NavigateConnection[b];
            DatabaseCollection d = new DatabaseCollection(null, null, new ImageConverter.ProcessService(), a, null, null);
            return FormatSymbol(c, rootPath, d);
        }

        private bool CleanIcon(MenuOptions rootPath, DatabaseDesigner captionCollection)
        {
            // Only DetachToolbox[0] is checked. PrintQueue then gets DetachToolbox.Length - 1 as
            // the count and 1 as the start index, so three entries give a count of 2 starting at
            // index 1.
            if (captionCollection.DetachToolbox[0].SelectConnection(rootPath.DeleteConfig.UncheckReference().ViewOutline) == -1)
            {
                return false;
            }
            int[] a = captionCollection.ClearQueue;
            ImageConverter.ControlConverter b = new ImageConverter.ControlConverter(captionCollection.DetachToolbox);
            DatabaseCollection c = new DatabaseCollection(null, null, b, b.ProcessDrive, null, null);
            return PrintQueue(rootPath, captionCollection.DetachToolbox.Length - 1, b.ProcessDrive, 1, a, c);
        }

        private bool PrintQueue(MenuOptions rootPath, int captionCollection, int[] addressHeader, int lockHandle, int[] nextWrapper, DatabaseCollection queryHandle)
        {
            int a = 0;
            // InsertTeltanex writes a value into a by ref and fills this.lockHandle. On success
            // that value goes to FormatFunction and to ImageConverter.DeleteConfig, which also
            // receives captionCollection + 1. On failure, RemoveQueue gets whatever a then holds.
            if (MethodStream.InsertTeltanex(rootPath, captionCollection, addressHeader, lockHandle, queryHandle.SearchBitmap, queryHandle.AllocateProject, ref a, this.lockHandle, null))
            {
                rootPath.DeleteConfig.FormatFunction(rootPath.DeleteConfig.SortFile, a);
                ImageConverter.DeleteConfig(rootPath, captionCollection + 1, this.lockHandle, nextWrapper, a);
                return true;
            }
            rootPath.DeleteConfig.RemoveQueue(rootPath.DeleteConfig.SortFile, a);
            return false;
        }
    }
}
