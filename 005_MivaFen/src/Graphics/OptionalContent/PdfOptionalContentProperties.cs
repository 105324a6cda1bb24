/*
 * Wraps a PDF optional content properties dictionary and keeps in-memory lists for all groups and
 * for the ON, OFF and Locked groups of its default configuration (the D entry). The public
 * constructor builds a new dictionary whose arrays come from fresh group lists. The internal
 * constructor reads an existing dictionary, creates any missing D, ON, OFF, Locked or Order
 * entries, and sorts each group into the lists, setting its default state and locked flag. Both
 * constructors also set up a display tree, built from the Order array when reading.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represent the optional content properties of a document.
    /// </summary>
    public class PdfOptionalContentProperties
    {
        private PdfCosDictionary cosOptionalContentCProperties;

        private PdfOptionalContentGroupList ocgList;
        private PdfOptionalContentGroupList onList;
        private PdfOptionalContentGroupList offList;
        private PdfOptionalContentGroupList lockedList;

        private PdfOptionalContentDisplayTree displayTree;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptionalContentProperties"/> class. 
        /// </summary>
        public PdfOptionalContentProperties()
        {
            // OCGs holds the array of the list of all groups.
            cosOptionalContentCProperties = new PdfCosDictionaryContainer();

            ocgList = new PdfOptionalContentGroupList();

            cosOptionalContentCProperties[PdfNames.OCGs] = ocgList.CosOCGArray;

            // The default configuration dictionary stores the CosOCGArray of each new list under
            // ON, OFF and Locked.
            PdfCosDictionary d = new Core.Cos.PdfCosDictionary();
            d[Core.PdfNames.Name] = new PdfCosString("Content");

            onList = new PdfOptionalContentGroupList();
            d[Core.PdfNames.ON] = onList.CosOCGArray;

            offList = new PdfOptionalContentGroupList();
            d[Core.PdfNames.OFF] = offList.CosOCGArray;

            lockedList = new PdfOptionalContentGroupList();
            d[Core.PdfNames.Locked] = lockedList.CosOCGArray;

            cosOptionalContentCProperties[Core.PdfNames.D] = d;


            displayTree = new PdfOptionalContentDisplayTree();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptionalContentProperties"/> class. 
        /// </summary>
        /// <param name="cosOptionalContentCProperties">OC Content Properties dictionary.</param>
        internal PdfOptionalContentProperties(PdfCosDictionary cosOptionalContentCProperties)
        {
            this.cosOptionalContentCProperties = cosOptionalContentCProperties;

            // The list of all groups is read from the given dictionary.
            ocgList = new PdfOptionalContentGroupList(cosOptionalContentCProperties);

            // A missing or non-dictionary D entry is replaced with an empty dictionary, which is
            // written back into the source.
            PdfCosDictionary d = cosOptionalContentCProperties[Core.PdfNames.D] as PdfCosDictionary;
            if (d == null)
            {
                d = new Core.Cos.PdfCosDictionary();
                cosOptionalContentCProperties[Core.PdfNames.D] = d;
            }


            // A missing BaseState reads as an empty string, which matches neither "ON" nor "OFF"
            // below.
            string strBaseState = d.GetKeyValueAsString(Core.PdfNames.BaseState, "");


            // Stays true only when ON had to be created. In that case every group not listed in
            // OFF is treated as on.
            bool containsOnList = false;
            PdfCosArray onArray = d[Core.PdfNames.ON] as PdfCosArray;
            if (onArray == null)
            {
                onArray = new PdfCosArray();
                d[Core.PdfNames.ON] = onArray;
                containsOnList = true;
            }

            onList = new PdfOptionalContentGroupList();
            // Initialization mode is switched on while the ON and OFF lists are filled from arrays
            // that already hold those groups, and switched off after the loop.
            onList.IsInitialization = true;
            onList.CosOCGArray = onArray;


            PdfCosArray offArray = d[Core.PdfNames.OFF] as PdfCosArray;
            if (offArray == null)
            {
                offArray = new PdfCosArray();
                d[Core.PdfNames.OFF] = offArray;
            }

            offList = new PdfOptionalContentGroupList();
            offList.IsInitialization = true;
            offList.CosOCGArray = offArray;


            PdfCosArray lockedArray = d[Core.PdfNames.Locked] as PdfCosArray;
            if (lockedArray == null)
            {
                lockedArray = new PdfCosArray();
                d[Core.PdfNames.Locked] = lockedArray;
            }

            // The locked list is filled the same way but without initialization mode.
            lockedList = new PdfOptionalContentGroupList();
            lockedList.CosOCGArray = lockedArray;

            bool hasOffArray;
            bool hasOnArray;
            PdfCosArray orderArray;
            for (int i = 0; i < ocgList.Count; i++)
            {
                hasOffArray = false;
                hasOnArray = false;

                // OFF is checked first, so a group listed in both OFF and ON ends up off.
                if (offArray.IndexOf(ocgList[i].CosOptionalContentGroup) != -1)
                {
                    ocgList[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    offList.Add(ocgList[i]);
                    hasOffArray = true;
                }
                else if (containsOnList || onArray.IndexOf(ocgList[i].CosOptionalContentGroup) != -1)
                {
                    ocgList[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                    onList.Add(ocgList[i]);
                    hasOnArray = true;
                }

                // The locked flag is separate from the on/off state.
                if (lockedArray.IndexOf(ocgList[i].CosOptionalContentGroup) != -1)
                {
                    ocgList[i].Locked = true;
                    lockedList.Add(ocgList[i]);
                }

                // A group in neither array takes BaseState "ON" or "OFF". For any other value its
                // existing default state is kept.
                if (!hasOffArray && !hasOnArray)
                {
                    if (strBaseState == "ON")
                    {
                        ocgList[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                    }
                    else if (strBaseState == "OFF")
                    {
                        ocgList[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    }
                }

            }

            onList.IsInitialization = false;
            offList.IsInitialization = false;

            // A missing Order array is created empty before the display tree is built from it.
            orderArray = d[Core.PdfNames.Order] as PdfCosArray;
            if (orderArray == null)
            {
                orderArray = new PdfCosArray();
                d[Core.PdfNames.Order] = orderArray;
            }

            displayTree = new PdfOptionalContentDisplayTree(orderArray, ocgList);
        }

        #region Public Members

        /// <summary>
        /// Gets OC Content Properties dictionary.
        /// </summary>
        public PdfCosDictionary CosOptionalContentCProperties
        {
            get
            {
                return cosOptionalContentCProperties;
            }
        }

        #endregion

        #region Internal Members
        internal PdfOptionalContentGroupList OCGList
        {
            get
            {
                return ocgList;
            }
        }

        internal PdfOptionalContentGroupList OnList
        {
            get
            {
                return onList;
            }
        }

        internal PdfOptionalContentGroupList OffList
        {
            get
            {
                return offList;
            }
        }

        internal PdfOptionalContentGroupList LockedList
        {
            get
            {
                return lockedList;
            }
        }

        /// <summary>
        /// Gets PDF optional content display tree.
        /// </summary>
        public PdfOptionalContentDisplayTree DisplayTree
        {
            get
            {
                return displayTree;
            }
        }

        #endregion

    }
}
