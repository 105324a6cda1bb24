/*
 * Describes one scope as an inclusive window [startPosition, endPosition] into a ProcessLayout
 * array, plus bookkeeping values that callers fill in later. The constructor fixes the window and
 * resets the rest: zero delimiters, generatorHandle for both kinds, and null nested children and
 * parent. FirstChild, LastChild and ChildCount all derive from the two bounds, while the other
 * values are plain settable storage.
 */
namespace MivaFen.Mono
{
    internal class StreamScope
    {
        #region fields
        /// <summary>
        /// Only the constructor sets the two bounds, because their properties have no setters,
        /// unlike the counts and kinds below.
        /// </summary>
        private int startPosition; // inclusive
        private int endPosition; // inclusive
        private int scopeLength;
        private int delimiterCount;
        private int directivePosition;
        private int generationId;
        private AssemblyTree leadingKind;
        private AssemblyTree trailingKind;
        private ProcessLayout[] nestedChildren;
        #endregion fields

        #region constructors

        /// <summary>
        /// The bounds are stored as given, with no check against the children array's length or
        /// against each other.
        /// </summary>
        internal StreamScope(int scopeLength, ProcessLayout[] children, int startPosition, int endPosition, int directivePosition, int generationId)
        {
            this.scopeLength = scopeLength;
            // Only the array reference is kept, so later changes to its elements show through
            // FirstChild and LastChild.
            Children = children;
            this.startPosition = startPosition;
            this.endPosition = endPosition;
            this.directivePosition = directivePosition;
            this.generationId = generationId;
            this.delimiterCount = 0;
            this.leadingKind = AssemblyTree.generatorHandle;
            this.trailingKind = AssemblyTree.generatorHandle;
            this.nestedChildren = null;
            Parent = null;
        }
        #endregion constructors

        #region properties

        internal StreamScope Parent { get; set; }

        internal ProcessLayout[] Children { get; set; }

        /// <summary>
        /// inclusive
        /// </summary>
        internal int StartPosition
        {
            get
            {
                return startPosition;
            }
        }

        internal ProcessLayout FirstChild
        {
            get
            {
                if (Children == null)
                {
                    return null;
                }
                // A null array yields null, but a bound outside the array throws
                // IndexOutOfRangeException, and an empty window is not checked for.
                return Children[startPosition];
            }
        }


        /// <summary>
        /// inclusive
        /// </summary>
        internal int EndPosition
        {
            get
            {
                return endPosition;
            }
        }
        internal ProcessLayout LastChild
        {
            get
            {
                if (Children == null)
                {
                    return null;
                }
                return Children[endPosition];
            }
        }

        internal int ChildCount
        {
            get
            {
                // Both ends count, so start 2 and end 5 give 4, and start 5 with end 4 gives 0.
                return endPosition - startPosition + 1;
            }
        }

        /// <summary>
        /// Kept apart from ChildCount: nothing here ties it to the bounds, and unlike them it can
        /// be reassigned after construction.
        /// </summary>
        internal int ScopeLength
        {
            get
            {
                return scopeLength;
            }
            set
            {
                scopeLength = value;
            }
        }

        internal int DelimiterCount
        {
            get
            {
                return delimiterCount;
            }
            set
            {
                delimiterCount = value;
            }
        }

        internal int DirectivePosition
        {
            get
            {
                return directivePosition;
            }
            set
            {
                directivePosition = value;
            }
        }

        internal AssemblyTree LeadingKind
        {
            get
            {
                return leadingKind;
            }
            set
            {
                leadingKind = value;
            }
        }

        internal AssemblyTree TrailingKind
        {
            get
            {
                return trailingKind;
            }
            set
            {
                trailingKind = value;
            }
        }

        /// <summary>
        /// Null until a caller assigns it, and FirstChild, LastChild and ChildCount read only
        /// Children, never this array.
        /// </summary>
        internal ProcessLayout[] NestedChildren
        {
            get
            {
                return nestedChildren;
            }
            set
            {
                nestedChildren = value;
            }
        }
        #endregion properties
    }
}
