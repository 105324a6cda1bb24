/*
 * Keeps the document's optional content properties dictionary in step with four group lists (all
 * groups, on, off, locked) and a display tree. The public constructor builds a new dictionary,
 * storing the lists' own arrays under OCGs and in a default configuration under D. The internal
 * constructor wraps an existing dictionary instead. It adds empty D, ON, OFF, Locked and Order
 * entries where they are missing. It then sorts every group into the on, off and locked lists by
 * its membership in those arrays. Groups listed in neither ON nor OFF fall back to the BaseState
 * value.
 */
using MivaFen.Xamarin.Android;
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents optional content properties of the document.
    /// </summary>
    public class PdfOptionalContentProperties
    {
        #region Fields

        /// <summary>
        /// Root dictionary; each list's CosOCGArray is stored either here or in its D entry.
        /// </summary>
        private PdfCosDictionary m_dictionary;
        private PdfOptionalContentGroupList m_groups;
        private PdfOptionalContentGroupList m_onGroups;
        private PdfOptionalContentGroupList m_offGroups;
        private PdfOptionalContentGroupList m_lockedGroups;
        private PdfOptionalContentDisplayTree m_displayTree;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of optional content properties.
        /// </summary>
        public PdfOptionalContentProperties()
        {
            m_dictionary = new PdfCosDictionaryContainer();

            m_groups = new PdfOptionalContentGroupList();
            m_dictionary[PdfNames.OCGs] = m_groups.CosOCGArray;

            PdfCosDictionary defaultConfig = new PdfCosDictionary();
            defaultConfig[PdfNames.Name] = new PdfCosString(FunctionResolver.OpenNode(88547));

            m_onGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.ON] = m_onGroups.CosOCGArray;

            m_offGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.OFF] = m_offGroups.CosOCGArray;

            m_lockedGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.Locked] = m_lockedGroups.CosOCGArray;

            m_dictionary[PdfNames.D] = defaultConfig;

            m_displayTree = new PdfOptionalContentDisplayTree();
        }
        internal PdfOptionalContentProperties(PdfCosDictionary cachedObj)
        {
            m_dictionary = cachedObj;

            m_groups = new PdfOptionalContentGroupList(cachedObj);

            // A D entry that is absent or not a dictionary is replaced by an empty one, and the
            // replacement is written into the cached dictionary.
            PdfCosDictionary defaultConfig = cachedObj[PdfNames.D] as PdfCosDictionary;
            if (defaultConfig == null)
            {
                defaultConfig = new PdfCosDictionary();

                m_dictionary[PdfNames.D] = defaultConfig;
            }
            // Empty when BaseState is absent. Empty matches neither comparison in the loop, so
            // unlisted groups keep their current DefaultState.
            string baseState = defaultConfig.GetKeyValueAsString(PdfNames.BaseState, "");

            // Set when ON was absent. In that case every group not in OFF is treated as on: with
            // OFF = [A] and groups A, B, C, A is off and B and C are on.
            bool onArrayCreated = false;
            PdfCosArray onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
            if (onArray == null)
            {
                onArray = new PdfCosArray();

                defaultConfig[PdfNames.ON] = onArray;

                onArrayCreated = true;
            }

            m_onGroups = new PdfOptionalContentGroupList();
            // The ON and OFF lists carry this flag while the loop adds groups, and it is cleared
            // afterwards; the locked list never has it set.
            m_onGroups.IsInitialization = true;
            // The list is attached to the array found in, or just added to, the dictionary rather
            // than to an array of its own.
            m_onGroups.CosOCGArray = onArray;

            PdfCosArray offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
            if (offArray == null)
            {
                offArray = new PdfCosArray();

                defaultConfig[PdfNames.OFF] = offArray;
            }

            m_offGroups = new PdfOptionalContentGroupList();
            m_offGroups.IsInitialization = true;
            m_offGroups.CosOCGArray = offArray;

            PdfCosArray lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
            if (lockedArray == null)
            {
                lockedArray = new PdfCosArray();

                defaultConfig[PdfNames.Locked] = lockedArray;
            }

            m_lockedGroups = new PdfOptionalContentGroupList();
            m_lockedGroups.CosOCGArray = lockedArray;

            bool stateSet;
            for (int i = 0; i < m_groups.Count; ++i)
            {
                stateSet = false;

                // OFF is tested first, so a group listed in both OFF and ON becomes off and is
                // added only to the off list.
                if (offArray.IndexOf(m_groups[i].NavigateMenuItem) != -1)
                {
                    m_groups[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    m_offGroups.Add(m_groups[i]);

                    stateSet = true;
                }
                else if (onArrayCreated || onArray.IndexOf(m_groups[i].NavigateMenuItem) != -1)
                {
                    m_groups[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                    m_onGroups.Add(m_groups[i]);

                    stateSet = true;
                }

                // Locking is checked separately from on/off, so a locked group also appears in the
                // on or off list.
                if (lockedArray.IndexOf(m_groups[i].NavigateMenuItem) != -1)
                {
                    m_groups[i].Locked = true;

                    m_lockedGroups.Add(m_groups[i]);
                }

                // Only groups found in neither array reach this step. If BaseState equals neither
                // resolved string, DefaultState is left as it was.
                if (!stateSet)
                {
                    if (baseState == FunctionResolver.OpenNode(88075))
                    {
                        m_groups[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                    }
                    else if (baseState == FunctionResolver.OpenNode(88082))
                    {
                        m_groups[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    }
                }
            }

            // Cleared only after every group has been sorted into its list.
            m_onGroups.IsInitialization = false;
            m_offGroups.IsInitialization = false;

            // A missing Order array is created empty, so the display tree always receives an array
            // together with the full group list.
            PdfCosArray orderArray = defaultConfig[PdfNames.Order] as PdfCosArray;
            if (orderArray == null)
            {
                orderArray = new PdfCosArray();

                defaultConfig[PdfNames.Order] = orderArray;
            }

            m_displayTree = new PdfOptionalContentDisplayTree(orderArray, m_groups);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets OptionalContent dictionary internal object.
        /// </summary>
        public PdfCosDictionary CosOptionalContentCProperties
        {
            get { return m_dictionary; }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// These internal accessors return the same list instances the constructors filled, not
        /// copies.
        /// </summary>
        internal PdfOptionalContentGroupList EnableMenu
        {
            get { return m_groups; }
        }
        internal PdfOptionalContentGroupList RebuildToolbar
        {
            get { return m_onGroups; }
        }
        internal PdfOptionalContentGroupList NavigateRegistry
        {
            get { return m_offGroups; }
        }
        internal PdfOptionalContentGroupList RemoveStream
        {
            get { return m_lockedGroups; }
        }
        /// <summary>
        /// Gets DisplayTree object.
        /// </summary>
        public PdfOptionalContentDisplayTree DisplayTree
        {
            get { return m_displayTree; }
        }

        #endregion
    }
}
