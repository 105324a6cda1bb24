namespace MivaFen.Graphics.OptionalContent
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents optional content properties.
    /// </summary>
    public class PdfOptionalContentProperties
    {
        private PdfCosDictionary cosOCPropertiesDictionary;
        private PdfOptionalContentGroupList cosOCGList;
        private PdfOptionalContentGroupList defaultONList;
        private PdfOptionalContentGroupList defaultOFFList;
        private PdfOptionalContentGroupList lockedList;

        // Optional Content Display Tree
        private PdfOptionalContentDisplayTree displayTree;

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentProperties class.
        /// </summary>
        public PdfOptionalContentProperties()
        {
            // Builds an empty set of properties: an OCGs array and a default configuration D with
            // empty ON, OFF and Locked arrays. Each list wraps the PDF array it writes to.
            this.cosOCPropertiesDictionary = new PdfCosDictionaryContainer();

            // OCGs array (REQUIRED)
            this.cosOCGList = new PdfOptionalContentGroupList();
            this.cosOCPropertiesDictionary[PdfNames.OCGs] = this.cosOCGList.CosOCGArray;

            // Default Config Dictionary
            PdfCosDictionary cosDConfigDictionary = new PdfCosDictionary();

            // Config Name for Display (OPTIONAL)
            cosDConfigDictionary[PdfNames.Name] = new PdfCosString("MIVOZA.PDF:OptionalContent");

            // ON Array (OPTIONAL, Present by default) - Create it to be explicit
            this.defaultONList = new PdfOptionalContentGroupList();
            cosDConfigDictionary[PdfNames.ON] = this.defaultONList.CosOCGArray;

            // Off Array (OPTIONAL, Default is empty array)
            this.defaultOFFList = new PdfOptionalContentGroupList();
            cosDConfigDictionary[PdfNames.OFF] = this.defaultOFFList.CosOCGArray;

            // Locked Array (OPTIONAL, Default is empty array)
            this.lockedList = new PdfOptionalContentGroupList();
            cosDConfigDictionary[PdfNames.Locked] = this.lockedList.CosOCGArray;

            // Assign it to the Optional Content Properties Dictionary as its default config (REQUIRED)
            this.cosOCPropertiesDictionary[PdfNames.D] = cosDConfigDictionary;

            // Create new display tree
            this.displayTree = new PdfOptionalContentDisplayTree();
        }

        // Constructor called from parsed PDF
        internal PdfOptionalContentProperties(PdfCosDictionary cosOCPropertiesDictionary)
        {
            // Wraps a parsed dictionary. Missing D, ON, OFF, Locked and Order entries are created
            // empty and written back, so the dictionary is changed as it is read.
            this.cosOCPropertiesDictionary = cosOCPropertiesDictionary;

            // Read in the OCGs array value
            this.cosOCGList = new PdfOptionalContentGroupList(cosOCPropertiesDictionary);

            // Parse the config dictionary
            PdfCosDictionary cosDConfigDictionary = cosOCPropertiesDictionary[PdfNames.D] as PdfCosDictionary;
            if (cosDConfigDictionary == null)
            {
                cosDConfigDictionary = new PdfCosDictionary();
                cosOCPropertiesDictionary[PdfNames.D] = cosDConfigDictionary;
            }

            // ON array (OPTIONAL, default is all the OCGs defined in OCG array)
            bool usedDefaultOn = false;
            PdfCosArray cosDOCGOnArray = cosDConfigDictionary[PdfNames.ON] as PdfCosArray;
            if (cosDOCGOnArray == null)
            {
                // If missing, all OCGs in the OCGs array are on by default
                cosDOCGOnArray = new PdfCosArray();
                cosDConfigDictionary[PdfNames.ON] = cosDOCGOnArray;
                // A missing ON array means every group starts On. The array is then filled below,
                // so the default is written out explicitly.
                usedDefaultOn = true;
            }

            this.defaultONList = new PdfOptionalContentGroupList();
            // The list is given the existing array. Adds below skip dictionaries already in it, so
            // listed groups are not written twice.
            this.defaultONList.CosOCGArray = cosDOCGOnArray;

            // Off array (OPTIONAL, default is empty array)
            PdfCosArray cosDOCGOffArray = cosDConfigDictionary[PdfNames.OFF] as PdfCosArray;
            if (cosDOCGOffArray == null)
            {
                cosDOCGOffArray = new PdfCosArray();
                cosDConfigDictionary[PdfNames.OFF] = cosDOCGOffArray;
            }

            this.defaultOFFList = new PdfOptionalContentGroupList();
            this.defaultOFFList.CosOCGArray = cosDOCGOffArray;

            // Locked Array (OPTIONAL, default is empty array)
            // indicates this OCG's visibility state should not be changeable within the UI
            PdfCosArray cosDOCGLockedArray = cosDConfigDictionary[PdfNames.Locked] as PdfCosArray;
            if (cosDOCGLockedArray == null)
            {
                cosDOCGLockedArray = new PdfCosArray();
                cosDConfigDictionary[PdfNames.Locked] = cosDOCGLockedArray;
            }

            this.lockedList = new PdfOptionalContentGroupList();
            this.lockedList.CosOCGArray = cosDOCGLockedArray;

            // Update state of OCGs
            for (int i = 0; i < this.cosOCGList.Count; i++)
            {
                // The checks do not exclude each other. A group in both ON and OFF ends up Off,
                // because the OFF check runs second and overwrites the state.
                if (cosDOCGOnArray.IndexOf(this.cosOCGList[i].CosOCG) != -1 || usedDefaultOn)
                {
                    this.cosOCGList[i].DefaultState = PdfOptionalContentGroupDefaultState.On;
                    this.defaultONList.Add(this.cosOCGList[i]);
                }

                if (cosDOCGOffArray.IndexOf(this.cosOCGList[i].CosOCG) != -1)
                {
                    this.cosOCGList[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    this.defaultOFFList.Add(this.cosOCGList[i]);
                }

                if (cosDOCGLockedArray.IndexOf(this.cosOCGList[i].CosOCG) != -1)
                {
                    this.cosOCGList[i].Locked = true;
                    this.lockedList.Add(this.cosOCGList[i]);
                }
            }

            // Order defines the display tree. A missing Order gives an empty tree.
            PdfCosArray cosOrderArray = cosDConfigDictionary[PdfNames.Order] as PdfCosArray;
            if (cosOrderArray == null)
            {
                cosOrderArray = new PdfCosArray();
                cosDConfigDictionary[PdfNames.Order] = cosOrderArray;
            }

            // Load display tree from the Order array
            this.displayTree = new PdfOptionalContentDisplayTree(cosOrderArray, this.cosOCGList);
        }

        /// <summary>
        /// Gets or sets cos optional content properties dictionary.
        /// </summary>
        public PdfCosDictionary CosOCPropertiesDictionary
        {
            get
            {
                return this.cosOCPropertiesDictionary;
            }

            set
            {
                this.cosOCPropertiesDictionary = value;
            }
        }

        /// <summary>
        /// Gets list of cos objects in OCGs.
        /// </summary>
        internal PdfOptionalContentGroupList CosOCGList
        {
            get
            {
                return this.cosOCGList;
            }
        }

        internal PdfOptionalContentGroupList DefaultONList
        {
            get
            {
                return this.defaultONList;
            }
        }

        internal PdfOptionalContentGroupList DefaultOFFList
        {
            get
            {
                return this.defaultOFFList;
            }
        }

        internal PdfOptionalContentGroupList LockedList
        {
            get
            {
                return this.lockedList;
            }
        }

        /// <summary>
        /// Gets the display tree.
        /// </summary>
        public PdfOptionalContentDisplayTree DisplayTree
        {
            get
            {
                return this.displayTree;
            }
        }
    }
}
