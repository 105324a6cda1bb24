/*
 * Mutable per-entry record that serves as the element type of MenuItemList's item arrays. It
 * carries an object number, two Control references, existence and dirty flags, a storage index, an
 * XML file type, and index, position and length integers. Every property is a plain get/set on its
 * field with no validation, so callers must keep any relation between Index, Position and Length
 * themselves.
 */
using System;

namespace MivaFen.Uwp
{
    internal class MethodEventArgs
    {
        private int
           objectNumber;
        private Control
            firstItemChildControl;
        private Control
            lastItemChildControl;
        private bool
            exists;
        private bool
            isDirty;
        private int
            docStorageIndex;
        private XmlFileType
            xmlFileType;
        private int
            index;
        private int
            position;
        private int
            length;

        /// <summary>
        /// DocStorageIndex starts at -1 and XmlFileType at None. Every other field keeps its
        /// default of zero, null or false until a setter runs.
        /// </summary>
        internal MethodEventArgs()
        {
            this.docStorageIndex = -1;
            this.xmlFileType = XmlFileType.None;
        }

        #region ..Properties..

        internal int ObjectNumber
        {
            get { return this.objectNumber; }
            set { this.objectNumber = value; }
        }

        internal Control FirstItemChildControl
        {
            get { return this.firstItemChildControl; }
            set { this.firstItemChildControl = value; }
        }

        internal Control LastItemChildControl
        {
            get { return this.lastItemChildControl; }
            set { this.lastItemChildControl = value; }
        }

        internal bool Exists
        {
            get { return this.exists; }
            set { this.exists = value; }
        }

        internal bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }

        internal int DocStorageIndex
        {
            get { return this.docStorageIndex; }
            set { this.docStorageIndex = value; }
        }

        internal XmlFileType XmlFileType
        {
            get { return this.xmlFileType; }
            set { this.xmlFileType = value; }
        }

        internal int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        internal int Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        /// <summary>
        /// Not checked against Position or Index, so a negative or overlong value is stored as
        /// given.
        /// </summary>
        internal int Length
        {
            get { return this.length; }
            set { this.length = value; }
        }

        #endregion
    }
}
