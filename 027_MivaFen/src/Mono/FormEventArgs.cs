/*
 * Keeps a singly linked list of AspectType nodes chained through ProcessDrive. DisposeDomain sorts
 * the list by each node's DisposeDomain key. CheckTemplate then treats each node's DisposeDomain
 * and CheckTemplate as a pair of positions in a TextFileStack's ViewContext array. For each pair
 * it may rewrite the ShowBuilder kind of the elements at, between and after those positions.
 */
namespace MivaFen.Mono
{
    internal class FormEventArgs
    {
        private AspectType rootPath;

        internal FormEventArgs()
        {
        }

        /// <summary>
        /// Each append walks to the tail. The added node keeps its own ProcessDrive, so any nodes
        /// already chained after it join the list too.
        /// </summary>
        internal void FindBuilder(AspectType rootPath)
        {
            if (this.rootPath == null)
            {
                this.rootPath = rootPath;
            }
            else
            {
                AspectType a = this.rootPath;
                while (a.ProcessDrive != null)
                {
                    a = a.ProcessDrive;
                }

                a.ProcessDrive = rootPath;
            }
        }

        internal void FindCommand()
        {
            rootPath = null;
        }

        internal bool ProcessDrive
        {
            get { return rootPath == null; }
        }

        internal void DisposeDomain()
        {
            AspectType a = null;
            AspectType b = rootPath;
            int c = 0;
            // A list longer than 64 nodes, a cycle included, makes this return with the list
            // unchanged.
            for (AspectType e = rootPath; e != null; e = e.ProcessDrive)
            {
                if (++c > 64)
                {
                    return;
                }
            }
            c = 0;
            while (b != null)
            {
                if (c > 63)
                {
                    return;
                }
                c++;
                // The next link is read before CloneView, because inserting b overwrites
                // b.ProcessDrive.
                AspectType d = b.ProcessDrive;
                a = CloneView(a, b);
                b = d;
            }

            rootPath = a;
        }

        internal void CheckTemplate(TextFileStack rootPath)
        {
            AspectType a = this.rootPath;
            while (a != null)
            {
                NavigateImage(rootPath, a.DisposeDomain, a.CheckTemplate);
                a = a.ProcessDrive;
            }
        }

        /// <summary>
        /// Inserts one node into the already sorted list and returns the new head. A node after the
        /// head goes behind the last node whose key is less than or equal to its own, so equal keys
        /// keep input order. Inserting key 5 into 2→5→8 places it between the existing 5 and 8.
        /// </summary>
        private AspectType CloneView(AspectType rootPath, AspectType captionCollection)
        {
            if (rootPath == null)
            {
                captionCollection.ProcessDrive = null;
                return captionCollection;
            }
            else
            {
                AspectType a = rootPath;
                if (captionCollection.DisposeDomain < a.DisposeDomain)
                {
                    captionCollection.ProcessDrive = a;
                    return captionCollection;
                }
                while (a != null && captionCollection.DisposeDomain >= a.DisposeDomain)
                {
                    AspectType b = a.ProcessDrive;
                    if ((a.ProcessDrive) == null)
                    {
                        captionCollection.ProcessDrive = null;
                        a.ProcessDrive = captionCollection;
                        return rootPath;
                    }
                    else if ((captionCollection.DisposeDomain < b.DisposeDomain))
                    {
                        a.ProcessDrive = captionCollection;
                        captionCollection.ProcessDrive = b;
                        return rootPath;
                    }
                    a = b;
                }
            }

            return rootPath;
        }

        private void NavigateImage(TextFileStack rootPath, int captionCollection, int addressHeader)
        {
            int a = 0;
            int b = a + rootPath.CloneView - 1;
            int c = a + captionCollection;
            int d = a + addressHeader;
            ViewContext[] e = rootPath.CheckTemplate;
            // f is nextWrapper when NavigateImage % 2 is 1 and addressHeader otherwise; g is the
            // other kind.
            LineSerializer f = (rootPath.NavigateImage % 2) == 1 ? LineSerializer.nextWrapper : LineSerializer.addressHeader;
            LineSerializer g = f == LineSerializer.addressHeader ? LineSerializer.nextWrapper : LineSerializer.addressHeader;
            bool h = false;
            if (captionCollection < addressHeader - 1)
            {
                for (int i = c + 1; i <= d - 1; i++)
                {
                    // An element counts as nextWrapper if its ShowBuilder is nextWrapper or its
                    // ViewOutline flag is set, as addressHeader if ShowBuilder is addressHeader,
                    // and otherwise as captionCollection.
                    LineSerializer j = e[i].ShowBuilder == LineSerializer.nextWrapper || (e[i].ViewOutline) ? LineSerializer.nextWrapper : (e[i].ShowBuilder == LineSerializer.addressHeader ? LineSerializer.addressHeader : LineSerializer.captionCollection);
                    // The first element of kind f applies f at once; a g element only sets h, so f
                    // wins whenever both kinds appear.
                    if (j == f)
                    {
                        SearchBitmap(e, c, d, b, f);
                        return;
                    }
                    else if (j == g)
                    {
                        h = true;
                    }
                }
            }
            // When only g appears, g is applied if BookmarkSite's check for that kind passes with
            // 0 and c, and f is applied otherwise. Adjacent positions skip the scan and change
            // nothing.
            if (h)
            {
                if ((g == LineSerializer.addressHeader && BookmarkSite.PrintWindow(e, a, c, rootPath.SearchBitmap)) || (g == LineSerializer.nextWrapper && BookmarkSite.DisableMenuItem(e, a, c, rootPath.SearchBitmap)))
                {
                    SearchBitmap(e, c, d, b, g);
                }
                else
                {
                    SearchBitmap(e, c, d, b, f);
                }
            }
        }

        /// <summary>
        /// Sets both pair ends to the chosen kind. It then spreads that kind forward from each end
        /// over elements whose EnableDirectory is colorSet, skips elements whose UpdateNetwork is
        /// -1, and stops at the first other element; the second sweep may run to the last index.
        /// </summary>
        private void SearchBitmap(ViewContext[] rootPath, int captionCollection, int addressHeader, int lockHandle, LineSerializer nextWrapper)
        {
            rootPath[captionCollection].ShowBuilder = nextWrapper;
            rootPath[addressHeader].ShowBuilder = nextWrapper;
            for (int a = captionCollection + 1; a <= addressHeader - 1; a++)
            {
                if (rootPath[a].EnableDirectory == LineSerializer.colorSet)
                {
                    rootPath[a].ShowBuilder = nextWrapper;
                }
                else if (rootPath[a].UpdateNetwork != -1)
                {
                    break;
                }
            }
            for (int b = addressHeader + 1; b <= lockHandle; b++)
            {
                if (rootPath[b].EnableDirectory == LineSerializer.colorSet)
                {
                    rootPath[b].ShowBuilder = nextWrapper;
                }
                else if (rootPath[b].UpdateNetwork != -1)
                {
                    break;
                }
            }
        }
    }
}
