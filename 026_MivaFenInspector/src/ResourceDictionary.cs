/*
 * Exposes typed settings that are all stored as entries in one AddinHelper, keyed by
 * SelectionLoader fields, converting each value to and from its stored form on every get and set.
 * A menu style can be set before any owner exists: it is held locally and handed to the owner once
 * one is attached. From then on, the menu style is read from and written to the owner.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class ResourceDictionary
    {
        /// <summary>
        /// Backing store for every property below; the internal constructor and RebuildAddin let
        /// another object's store be used in its place.
        /// </summary>
        private AddinHelper dictionary;
        private SymbolStack owner;
        private MenuType menuType = null;

        /// <summary>
        /// Only this constructor seeds the categoryHandle entry; the internal one keeps the given
        /// store exactly as passed.
        /// </summary>
        public ResourceDictionary()
        {
            dictionary = new AddinHelper();
            dictionary[SelectionLoader.categoryHandle] = SelectionLoader.fontDisposed;
        }

        internal ResourceDictionary(AddinHelper dictionary)
        {
            this.dictionary = dictionary;
        }

        internal AddinHelper RebuildAddin
        {
            get { return dictionary; }
            set { dictionary = value; }
        }

        internal SymbolStack ReplaceComponent
        {
            get { return owner; }
            // A menu style set before an owner exists is held in menuType and passed on here once
            // an owner is attached; null means none was set.
            set
            {
                owner = value;
                if (owner != null && menuType != null)
                {
                    owner.AttachSymbol(menuType);
                }
            }
        }

        public BookmarkEditor AttachDrive
        {
            get
            {
                BookmarkEditor result = BookmarkEditor.lineAvailable;

                // A missing entry reads as an empty string, which matches no case below and so
                // yields lineAvailable, the same as "DE".
                string userAgent = dictionary.CleanPackage(SelectionLoader.userDataPosition, "");

                switch (userAgent)
                {
                    case "DE": result = BookmarkEditor.lineAvailable; break;
                    case "US": result = BookmarkEditor.managerInitialized; break;
                    case "GB": result = BookmarkEditor.activeMessage; break;
                    case "JP": result = BookmarkEditor.lastPropStore; break;
                    case "VI": result = BookmarkEditor.childVariable; break;
                }

                return result;
            }

            set
            {
                string type = "DE";

                // Values without a case are stored as "DE", so reading back gives lineAvailable.
                switch (value)
                {
                    case BookmarkEditor.lineAvailable: type = "DE"; break;
                    case BookmarkEditor.managerInitialized: type = "US"; break;
                    case BookmarkEditor.activeMessage: type = "GB"; break;
                    case BookmarkEditor.lastPropStore: type = "JP"; break;
                    case BookmarkEditor.childVariable: type = "VI"; break;
                }

                // Stored wrapped in a DriveLoader. The getter reads it back through CleanPackage,
                // falling back to "" when the entry is missing.
                dictionary[SelectionLoader.userDataPosition] = new DriveLoader(type);
            }
        }

        public double[] ToggleDatabase
        {
            // A null result means no outputLength entry exists, or the entry is not a
            // SolutionList.
            get
            {
                double[] result = null;
                var memberList = (dictionary[SelectionLoader.outputLength] as SolutionList);

                if (memberList != null)
                {
                    result = memberList.SavePage();
                }

                return result;
            }

            set
            {
                // Setting null removes the entry rather than storing it, so the getter then
                // returns null again.
                if (value != null)
                {
                    dictionary[SelectionLoader.outputLength] = new SolutionList(value);
                }
                else
                {
                    dictionary.QuoteWindow(SelectionLoader.outputLength);
                }
            }
        }

        public double EditConfig
        {
            // The fallback of 10 is also the smallest value the setter accepts: 9.5 throws, while
            // 10 is stored.
            get { return dictionary.SaveStub(SelectionLoader.builderIndex, 10f); }

            set
            {
                if (value < 10f)
                {
                    throw new ArgumentOutOfRangeException("sizeInPoints", value, "");
                }

                // Writes builderIndex, the same entry the getter reads.
                dictionary[SelectionLoader.builderIndex] = new Component(value);
            }
        }

        public MenuType RemoveProcess
        {
            get
            {
                // Once an owner is attached, reads and writes go to the owner only, and menuType
                // is no longer updated.
                return owner != null ? owner.CleanOptions() : menuType;
            }

            set
            {
                if (owner != null)
                {
                    owner.AttachSymbol(value);
                }
                else
                {
                    menuType = value;
                }
            }
        }
    }
}
