/*
 * Collection of groups or sets that can mirror every change into a backing COS array and can be
 * frozen. With the array constructor, inserts, replacements, removals and clears also update that
 * array, which a content set uses as its group list. With the flag constructor there is no array,
 * and a name map supports lookup through AddNamed and the string indexer. AllowAdd gates every
 * change: when it is false, adding, replacing, removing or clearing throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentBase>
    {
        private PdfCosArray _arrObj;
        private bool _allowAdd;
        private Dictionary<string, PdfOptionalContentBase> _nameToGroupMap;

        /// <summary>
        /// Only this constructor creates the name map. The array-backed constructor leaves it null,
        /// so named lookup belongs to collections built here.
        /// </summary>
        internal PdfOptionalContentGroupCollection(bool allowAdd) : base()
        {
            _allowAdd = allowAdd;
            _nameToGroupMap = new Dictionary<string, PdfOptionalContentBase>();
        }        

        internal PdfOptionalContentGroupCollection(PdfCosArray arrObj) : base()
        {
            _allowAdd = true;
            _arrObj = arrObj;
        }

        internal bool AllowAdd
        {
            get
            {
                return _allowAdd;
            }
            set
            {
                _allowAdd = value;
            }
        }
                
        internal PdfOptionalContentBase this[string name]
        {
            get
            {
                PdfOptionalContentBase ret = null;
                // An unknown name yields null rather than an exception.
                bool exists = _nameToGroupMap.TryGetValue(name, out ret);
                return ret;
            }
        }

        /// <summary>
        /// The item is added first, so a refused add (AllowAdd false) throws before the name is
        /// mapped.
        /// </summary>
        internal void AddNamed(string name, PdfOptionalContentBase group)
        {
            Add(group);
            _nameToGroupMap[name] = group;
        }

        protected override void InsertItem(int index, PdfOptionalContentBase item)
        {
            if (!_allowAdd)
            {
                throw new InvalidOperationException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88232));
            }
            if (_arrObj != null)
            {
                // An array-backed collection accepts only groups, not sets.
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88355));
                }
                // The item's dictionary goes into the array only if it is not there yet, and the
                // item joins the list only if absent. A repeated add therefore changes neither.
                if (_arrObj.IndexOf(item.CosObject) == -1)
                {
                    _arrObj.Insert(index, item.CosObject);
                }
            }
            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void SetItem(int index, PdfOptionalContentBase item)
        {
            if (!_allowAdd)
            {
                throw new InvalidOperationException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88232));
            }
            if (_arrObj != null)
            {
                if (item is PdfOptionalContentSet)
                {
                    throw new InvalidOperationException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88355));
                }
                if (_arrObj.IndexOf(item.CosObject) == -1)
                {
                    _arrObj[index] = item.CosObject;
                }
            }
            if (IndexOf(item) == -1)
            {
                base.SetItem(index, item);
            }
        }

        protected override void ClearItems()
        {
            if (!_allowAdd)
            {
                throw new InvalidOperationException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88478));
            }
            base.ClearItems();
            if (_arrObj != null)
            {
                _arrObj.Clear();
            }
        }

        protected override void RemoveItem(int index)
        {
            if (!_allowAdd)
            {
                throw new InvalidOperationException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88478));
            }
            if (_arrObj != null)
            {
                // Removal uses the same index in the array and in the list, so the two are
                // expected to share one order.
                _arrObj.RemoveAt(index);
            }

            base.RemoveItem(index);
        }
        
    }
}
