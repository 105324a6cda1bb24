/*
 * Two plain data holders: FormEditor carries three ints, and ControlSerializer carries a flag, an
 * int and a list of FormEditor entries. Each has an empty constructor that leaves the defaults.
 */
namespace MivaFen.Mono
{
    using System.Collections.Generic;

    internal class FormEditor
    {
        internal int categoryList;

        internal int parentValues;

        internal int nodeCache;

        internal FormEditor()
        {
        }

        internal FormEditor(int categoryList, int parentValues, int nodeCache)
        {
            this.categoryList = categoryList;
            this.parentValues = parentValues;
            this.nodeCache = nodeCache;
        }
    }

    internal class ControlSerializer
    {
        internal bool categoryList;

        internal int parentValues;

        internal List<FormEditor> nodeCache;

        internal ControlSerializer()
        {
        }

        internal ControlSerializer(bool categoryList, int parentValues, FormEditor[] nodeCache)
        {
            this.categoryList = categoryList;
            this.parentValues = parentValues;
            // The list copies the array's references, so replacing array slots later leaves the
            // list unchanged; a null array throws ArgumentNullException.
            this.nodeCache = new List<FormEditor>(nodeCache);
        }
    }
}
