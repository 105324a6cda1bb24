/*
 * Keeps a stack of DialogSet records, each pairing an int, a ViewOptions value and a flag. The two
 * factory methods only build records and do not push them. EditAspect pushes a record while the
 * stack holds fewer than ReduceOutline + 2 entries of the given GroupSerializer. DeleteAddin pops
 * and BuildPage peeks, and both return null on an empty stack instead of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal class BuilderSerializer
    {
        private Stack<DialogSet> stack;

        internal BuilderSerializer()
        {
            stack = new Stack<DialogSet>();
        }

        /// <summary>
        /// Current number of records on the stack.
        /// </summary>
        internal int NavigateProcess => stack.Count;

        internal DialogSet DisconnectForm(int index, ViewOptions options)
        {
            return new DialogSet
            {
                ResolveServer = index,
                EditAspect = options,
                DeleteAddin = false
            };
        }

        internal DialogSet ResolveServer(int index, ViewOptions options, bool flag)
        {
            return new DialogSet
            {
                ResolveServer = index,
                EditAspect = options,
                DeleteAddin = flag
            };
        }

        internal void EditAspect(GroupSerializer state, DialogSet entry)
        {
            // The size cap comes from the state passed in. With ReduceOutline 3, pushes succeed
            // until five records are held, and any further record is dropped without notice.
            if (stack.Count < state.ReduceOutline + 2)
            {
                stack.Push(entry);
            }
        }

        internal DialogSet DeleteAddin()
        {
            DialogSet entry;
            entry = null;

            if (stack.Count > 0)
            {
                entry = stack.Pop();
            }

            return entry;
        }

        internal DialogSet BuildPage()
        {
            DialogSet entry;
            entry = null;

            if (stack.Count > 0)
            {
                entry = stack.Peek();
            }

            return entry;
        }
    }
}
