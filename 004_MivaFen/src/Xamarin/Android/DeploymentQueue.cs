/*
 * Describes an inclusive range left..right inside a FormDesigner array, exposing the range's end
 * elements and its length alongside mutable counters, two TreeNode references and an optional
 * second array. PrintFile links one queue to the next, so instances can form a singly linked
 * chain. Only the end-element and length getters compute anything; the rest is plain storage.
 */
namespace MivaFen.Xamarin.Android
{
    internal class DeploymentQueue
    {
        private DeploymentQueue word;
        private FormDesigner[] syntax;
        private int left;
        private int right;
        private int firstColumn;
        private int breakFlag;
        private int fNPCache;
        private int cchBmpBuffer;
        private TreeNode hKey;
        private TreeNode sLine;
        private FormDesigner[] mod;
        /// <summary>
        /// The first argument becomes DisconnectNode and the fifth becomes ResolveTreeNode, while
        /// the sixth is stored in the firstColumn field. ExtractBuilder starts at zero, both
        /// TreeNode references start at TreeNode.currentSession, and the second array and the chain
        /// link start null.
        /// </summary>
        internal DeploymentQueue(int application, FormDesigner[] syntax, int left, int right, int firstColumn, int breakFlag)
        {
            this.breakFlag = application;
            this.syntax = syntax;
            this.left = left;
            this.right = right;
            this.fNPCache = firstColumn;
            this.firstColumn = breakFlag;
            this.cchBmpBuffer = 0;
            this.hKey = TreeNode.currentSession;
            this.sLine = TreeNode.currentSession;
            this.mod = null;
            this.word = null;
        }

        /// <summary>
        /// Next queue in the chain; it is null until assigned.
        /// </summary>
        internal DeploymentQueue PrintFile {
            get {
                return word;
            }
            set {
                word = value;
            }
        }

        internal FormDesigner[] InsertDatabase {
            get {
                return syntax;
            }
            set {
                syntax = value;
            }
        }

        internal int EnablePackage {
            get {
                return left;
            }
        }

        /// <summary>
        /// Returns null when no array is set; otherwise it returns the element at left, which may
        /// itself be null and throws if left lies outside the array.
        /// </summary>
        internal FormDesigner CloneClient {
            get {
                if (syntax == null)
                    return null;
                return syntax[left];
            }
        }

        internal int ProcessClient {
            get {
                return right;
            }
        }

        internal FormDesigner GenerateOptions {
            get {
                if (syntax == null)
                    return null;
                return syntax[right];
            }
        }

        /// <summary>
        /// Counts both ends, so left 2 and right 5 give 4; right one less than left gives 0.
        /// </summary>
        internal int ResolveDirectory {
            get {
                return right - left + 1;
            }
        }

        internal int DisconnectNode {
            get {
                return breakFlag;
            }
            set {
                breakFlag = value;
            }
        }

        internal int ExtractBuilder {
            get {
                return cchBmpBuffer;
            }
            set {
                cchBmpBuffer = value;
            }
        }

        internal int ResolveTreeNode {
            get {
                return fNPCache;
            }
            set {
                fNPCache = value;
            }
        }

        internal TreeNode BatchBuildTemplate {
            get {
                return hKey;
            }
            set {
                hKey = value;
            }
        }

        internal TreeNode OrderEditor {
            get {
                return sLine;
            }
            set {
                sLine = value;
            }
        }

        internal FormDesigner[] InsertClient {
            get {
                return mod;
            }
            set {
                mod = value;
            }
        }
    }
}
