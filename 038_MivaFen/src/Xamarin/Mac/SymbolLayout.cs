/*
 * Mutable record built from an integer and a StubList. The constructor wraps the StubList in a new
 * FunctionContext, copies its DetachQueue value, and fills the remaining fields with a shared
 * static default or null. After that, every property simply reads or replaces one field. The
 * SymbolLayout-typed field lets one instance refer to another.
 */
using AppKit;
using Foundation;


using MivaFen;
using MivaFen.Display;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

using Xamarin.Mac;

namespace MivaFen.Xamarin.Mac {
    #pragma warning disable 1591

    internal class SymbolLayout {

        private SymbolLayout activeOptions;

        private FunctionContext parentFilter;

        private FunctionContext messageCount;

        private int cancelID;

        private int versionPosition;

        private int pathSet;

        private AssemblyContext namesInstance;

        private AssemblyContext pathInitialized;

        private AssemblySerializer[] lastFilter;

        /// <summary>
        /// The activeOptions argument is kept in versionPosition and read back through
        /// PrintXmlFile. cancelID is never set here and stays 0 until InsertXmlFile assigns it.
        /// </summary>
        internal SymbolLayout(int activeOptions, StubList parentFilter) {
            // One FunctionContext goes into both parentFilter and messageCount, so RebuildSolution
            // and DisableComponent return the same object until either setter replaces it, and
            // changes made through one are visible through the other.
            FunctionContext parser = new FunctionContext();
            parser.IncreaseDevice = parentFilter;
            this.versionPosition = activeOptions;
            // The value is copied once into an int field, so later changes to the StubList's
            // DetachQueue do not update ClearBookmark.
            this.pathSet = parentFilter.DetachQueue;
            this.parentFilter = parser;
            this.messageCount = parser;
            // Both AssemblyContext fields start as the same static AssemblyContext.parentFilter
            // reference.
            this.namesInstance = AssemblyContext.parentFilter;
            this.pathInitialized = AssemblyContext.parentFilter;
            // ClearMenu and FindPane return null until their setters are called, so readers must
            // handle null.
            this.lastFilter = null;
            this.activeOptions = null;
        }

        internal SymbolLayout FindPane {
            get {
                return activeOptions;
            }
            set {
                activeOptions = value;
            }
        }

        internal FunctionContext RebuildSolution {
            get {
                return parentFilter;
            }
            set {
                parentFilter = value;
            }
        }

        internal FunctionContext DisableComponent {
            get {
                return messageCount;
            }
            set {
                messageCount = value;
            }
        }

        internal int InsertXmlFile {
            get {
                return cancelID;
            }
            set {
                cancelID = value;
            }
        }

        internal int PrintXmlFile {
            get {
                return versionPosition;
            }
            set {
                versionPosition = value;
            }
        }

        internal int ClearBookmark {
            get {
                return pathSet;
            }
            set {
                pathSet = value;
            }
        }

        internal AssemblyContext OrderProcess {
            get {
                return namesInstance;
            }
            set {
                namesInstance = value;
            }
        }

        internal AssemblyContext CheckDomain {
            get {
                return pathInitialized;
            }
            set {
                pathInitialized = value;
            }
        }

        internal AssemblySerializer[] ClearMenu {
            get {
                return lastFilter;
            }
            set {
                lastFilter = value;
            }
        }

    } // class

    #pragma warning restore 1591

} // namespace MivaFen.Xamarin.Mac
