using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent {
    /// <summary>
    /// Holds the optional content properties dictionary and keeps the lists of all, on, off and
    /// locked groups and the display tree tied to the arrays inside it. The public constructor
    /// builds a new structure, and the internal one reads an existing dictionary.
    /// </summary>
    public class PdfOptionalContentProperties {
        /// <summary>
        /// The dictionary that is exposed through CosOptionalContentCProperties. The group lists
        /// below write into arrays that hang off this dictionary or off its D entry.
        /// </summary>
        private PdfCosDictionary properties;
        private PdfOptionalContentGroupList groups;
        private PdfOptionalContentGroupList onGroups;
        private PdfOptionalContentGroupList offGroups;
        private PdfOptionalContentGroupList lockedGroups;
        /// <summary>
        /// Built from the Order array of the default configuration when loading. A new document
        /// gets an empty tree that is not linked to any array.
        /// </summary>
        private PdfOptionalContentDisplayTree displayTree;

        /// <summary>
        /// Builds a new structure: an OCGs array from an empty group list, and a D entry with a
        /// name string plus empty ON, OFF and Locked arrays, each owned by its own list.
        /// </summary>
        public PdfOptionalContentProperties() {
            properties = new PdfCosDictionaryContainer();
            groups = new PdfOptionalContentGroupList();
            properties[PdfNames.OCGs] = groups.CosOCGArray;

            PdfCosDictionary defaultConfig = new PdfCosDictionary();
            // The configuration name comes from a fixed string returned by BatchBuildMethod.
            defaultConfig[PdfNames.Name] = new PdfCosString(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88619));
            onGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.ON] = onGroups.CosOCGArray;
            offGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.OFF] = offGroups.CosOCGArray;
            lockedGroups = new PdfOptionalContentGroupList();
            defaultConfig[PdfNames.Locked] = lockedGroups.CosOCGArray;
            properties[PdfNames.D] = defaultConfig;

            displayTree = new PdfOptionalContentDisplayTree();
        }

        /// <summary>
        /// Loads existing properties. Any missing D dictionary, or missing ON, OFF, Locked or Order
        /// array, is created and stored back into the dictionary, so loading always leaves these
        /// entries in place.
        /// </summary>
        internal PdfOptionalContentProperties(PdfCosDictionary properties) {
            this.properties = properties;
            groups = new PdfOptionalContentGroupList(properties);

            PdfCosDictionary defaultConfig = properties[PdfNames.D] as PdfCosDictionary;
            if (defaultConfig == null) {
                defaultConfig = new PdfCosDictionary();
                properties[PdfNames.D] = defaultConfig;
            }
            // Returns an empty string when BaseState is absent. An empty string matches neither
            // comparison further down, so unlisted groups keep whatever DefaultState they already
            // had.
            string baseState = defaultConfig.GetKeyValueAsString(PdfNames.BaseState, "");

            // Records whether the ON array had to be created. In that case every group that is not
            // listed in OFF is treated as on, instead of falling through to the BaseState rules.
            bool onArrayCreated = false;
            PdfCosArray onArray = defaultConfig[PdfNames.ON] as PdfCosArray;
            if (onArray == null) {
                onArray = new PdfCosArray();
                defaultConfig[PdfNames.ON] = onArray;
                onArrayCreated = true;
            }
            onGroups = new PdfOptionalContentGroupList();
            // IsInitialization is set while the loaded array is attached and existing groups are
            // added back. It is cleared only after the loop, so the flag covers every Add made
            // during loading.
            onGroups.IsInitialization = true;
            onGroups.CosOCGArray = onArray;

            PdfCosArray offArray = defaultConfig[PdfNames.OFF] as PdfCosArray;
            if (offArray == null) {
                offArray = new PdfCosArray();
                defaultConfig[PdfNames.OFF] = offArray;
            }
            offGroups = new PdfOptionalContentGroupList();
            offGroups.IsInitialization = true;
            offGroups.CosOCGArray = offArray;

            PdfCosArray lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
            if (lockedArray == null) {
                lockedArray = new PdfCosArray();
                defaultConfig[PdfNames.Locked] = lockedArray;
            }
            lockedGroups = new PdfOptionalContentGroupList();
            // Unlike the on and off lists, the locked list is attached without setting
            // IsInitialization.
            lockedGroups.CosOCGArray = lockedArray;

            // Each group gets exactly one state source. OFF is checked first, so a group listed in
            // both OFF and ON ends up Off. Locked is checked independently of the on or off state.
            // Example: groups A, B and C, OFF = [B], no ON array: A is On, B is Off and C is On,
            // and BaseState is never consulted.
            for (int index = 0; index < groups.Count; index++) {
                var group = groups[index];
                bool stateAssigned = false;
                // The value from group.GenerateIcon is the key searched in each array, and -1 from
                // IndexOf means the group is not listed.
                if (offArray.IndexOf(group.GenerateIcon) != -1) {
                    group.DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    offGroups.Add(group);
                    stateAssigned = true;
                }
                else if (onArrayCreated || onArray.IndexOf(group.GenerateIcon) != -1) {
                    group.DefaultState = PdfOptionalContentGroupDefaultState.On;
                    onGroups.Add(group);
                    stateAssigned = true;
                }

                if (lockedArray.IndexOf(group.GenerateIcon) != -1) {
                    group.Locked = true;
                    lockedGroups.Add(group);
                }

                // Only reached when the ON array existed and the group is in neither ON nor OFF.
                // BaseState is then compared with two fixed strings to pick On or Off. Any other
                // value leaves DefaultState untouched.
                if (!stateAssigned) {
                    if (baseState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88147)) {
                        group.DefaultState = PdfOptionalContentGroupDefaultState.On;
                    }
                    else if (baseState == MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88154)) {
                        group.DefaultState = PdfOptionalContentGroupDefaultState.Off;
                    }
                }
            }
            // Cleared only after every group has been placed, so Add calls made by later callers
            // run without the initialization flag.
            onGroups.IsInitialization = false;
            offGroups.IsInitialization = false;

            PdfCosArray orderArray = defaultConfig[PdfNames.Order] as PdfCosArray;
            if (orderArray == null) {
                orderArray = new PdfCosArray();
                defaultConfig[PdfNames.Order] = orderArray;
            }
            // The tree is built from the Order array together with the full group list. This means
            // it is built after the group states have been assigned.
            displayTree = new PdfOptionalContentDisplayTree(orderArray, groups);
        }

        public PdfCosDictionary CosOptionalContentCProperties {
            get { return properties; }
        }

        internal PdfOptionalContentGroupList Groups {
            get { return groups; }
        }

        internal PdfOptionalContentGroupList OnGroups {
            get { return onGroups; }
        }

        internal PdfOptionalContentGroupList OffGroups {
            get { return offGroups; }
        }

        internal PdfOptionalContentGroupList LockedGroups {
            get { return lockedGroups; }
        }

        public PdfOptionalContentDisplayTree DisplayTree {
            get { return displayTree; }
        }
    }
}

namespace MivaFen.Graphics.Operators {
    /// <summary>
    /// Holds an inline image: its dictionary, the raw sample bytes, an optional visual object, and
    /// a color space name and object that can be swapped back before the image is written.
    /// </summary>
    public class PdfBeginImageDataOperator : PdfContentStreamOperator {
        private PdfCosDictionary imageDictionary;
        /// <summary>
        /// Name that replaces the ColorSpace entry on write, but only while that entry is still the
        /// very object held in originalColorSpace.
        /// </summary>
        private PdfCosName originalColorSpaceId;
        private PdfCosObject originalColorSpace;
        private byte[] imageData;
        private PdfImageVisualObject imageVisualObject;

        public PdfBeginImageDataOperator() : base(PdfContentStreamOperatorType.BeginImageData) {
        }

        public PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData) : this(imageDictionary, imageData, null) {
        }

        /// <summary>
        /// The visual object can only be supplied here. The public three-argument path passes null,
        /// and there is no setter.
        /// </summary>
        internal PdfBeginImageDataOperator(PdfCosDictionary imageDictionary, byte[] imageData, PdfImageVisualObject imageVisualObject) : base(PdfContentStreamOperatorType.BeginImageData) {
            this.imageDictionary = imageDictionary;
            this.imageData = imageData;
            this.imageVisualObject = imageVisualObject;
        }

        public PdfCosDictionary ImageDictionary {
            get { return imageDictionary; }
            set {
                if (value == null) {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88674));
                }
                imageDictionary = value;
            }
        }

        public PdfCosName OriginalColorSpaceID {
            get { return originalColorSpaceId; }
            set { originalColorSpaceId = value; }
        }

        public PdfCosObject OriginalColorSpace {
            get { return originalColorSpace; }
            set { originalColorSpace = value; }
        }

        public byte[] ImageData {
            get { return imageData; }
            set { imageData = value; }
        }

        public PdfImageVisualObject ImageVisualObject {
            get { return imageVisualObject; }
        }

        /// <summary>
        /// Writes the whole inline image sequence itself and does not call base.JoinActivator. The
        /// order is: an opening string, each dictionary entry as key, space, value and line feed,
        /// then a second string, the raw bytes, a line feed, and a closing string. A null
        /// dictionary writes nothing at all.
        /// </summary>
        internal override void JoinActivator(Stream stream) {
            if (imageDictionary == null) {
                return;
            }

            // The check is by reference, so a color space that has been replaced by an equal but
            // different object is written as it is. The swap changes the stored dictionary
            // permanently, not only the output.
            if (ReferenceEquals(imageDictionary[PdfNames.ColorSpace], originalColorSpace) && originalColorSpaceId != null) {
                imageDictionary[PdfNames.ColorSpace] = originalColorSpaceId;
            }

            MivaFen.Wpf.PackageInvoker.BatchBuildMethod(stream, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88705));
            // One writer instance is shared by every direct value in the loop below.
            MivaFen.Wpf.ComponentTable writer = new MivaFen.Wpf.ComponentTable(0, stream, new MivaFen.Wpf.ImageInvoker(), false);
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in imageDictionary.CloseFunction) {
                MivaFen.Wpf.PackageInvoker.BatchBuildMethod(stream, entry.Key.Value);
                stream.WriteByte(32);
                // Container dictionaries are written as their TestDisk number through
                // AttachEmulator, followed by a fixed string, instead of being serialized inline.
                PdfCosDictionaryContainer indirect = entry.Value as PdfCosDictionaryContainer;
                if (indirect != null) {
                    MivaFen.Wpf.PackageInvoker.AttachEmulator(stream, new long[] { indirect.TestDisk });
                    MivaFen.Wpf.PackageInvoker.BatchBuildMethod(stream, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88712));
                }
                else {
                    entry.Value.ConnectClient(writer, 0L);
                }
                stream.WriteByte(10);
            }

            MivaFen.Wpf.PackageInvoker.BatchBuildMethod(stream, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88719));
            // Writes the raw bytes unchanged, with no filtering or escaping. A null imageData
            // throws at this line, after the dictionary has already been written.
            stream.Write(imageData, 0, imageData.Length);
            stream.WriteByte(10);
            MivaFen.Wpf.PackageInvoker.BatchBuildMethod(stream, MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88726));
        }
    }

    /// <summary>
    /// Writes an optional tag name followed by a space, then leaves the rest to the base operator.
    /// </summary>
    public class PdfBeginMarkedContentOperator : PdfContentStreamOperator {
        private PdfCosName tag;

        public PdfBeginMarkedContentOperator() : base(PdfContentStreamOperatorType.BeginMarkedContent) {
        }

        public PdfBeginMarkedContentOperator(PdfCosName tag) : base(PdfContentStreamOperatorType.BeginMarkedContent) {
            this.tag = tag;
        }

        public PdfCosName Tag {
            get { return tag; }
            set {
                if (value == null) {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88733));
                }
                tag = value;
            }
        }

        /// <summary>
        /// When tag is null, for example after the parameterless constructor, only the base output
        /// is written.
        /// </summary>
        internal override void JoinActivator(Stream stream) {
            if (tag != null) {
                MivaFen.Wpf.PackageInvoker.BatchBuildMethod(stream, tag.Value);
                stream.WriteByte(32);
            }
            base.JoinActivator(stream);
        }
    }

    /// <summary>
    /// Writes a tag and a property list, which may be a name or a dictionary, each followed by a
    /// space, before the base output.
    /// </summary>
    public class PdfBeginMarkedContentPropertyListOperator : PdfContentStreamOperator {
        private PdfCosName tag;
        private PdfCosObject properties;

        public PdfBeginMarkedContentPropertyListOperator() : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
        }

        /// <summary>
        /// The constructor does not run the null or type checks that the Properties setter does.
        /// </summary>
        public PdfBeginMarkedContentPropertyListOperator(PdfCosName tag, PdfCosObject properties) : base(PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
            this.tag = tag;
            this.properties = properties;
        }

        public PdfCosName Tag {
            get { return tag; }
            set {
                if (value == null) {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88733));
                }
                tag = value;
            }
        }

        public PdfCosObject Properties {
            get { return properties; }
            set {
                if (value == null) {
                    throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88740));
                }
                // Only Name and Dictionary objects are accepted. Any other COS type throws before
                // the field is changed.
                if (value.Type != PdfCosObjectType.Name && value.Type != PdfCosObjectType.Dictionary) {
                    throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88740), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(88761));
                }
                properties = value;
            }
        }

        internal override void JoinActivator(Stream stream) {
            // Unlike the plain marked content operator, the tag here is written through
            // ConnectClient with the writer rather than as its raw Value.
            MivaFen.Wpf.ComponentTable writer = new MivaFen.Wpf.ComponentTable(0, stream, new MivaFen.Wpf.ImageInvoker(), false);
            if (tag != null) {
                tag.ConnectClient(writer, 0L);
                stream.WriteByte(32);
            }
            if (properties != null) {
                properties.ConnectClient(writer, 0L);
                stream.WriteByte(32);
            }
            base.JoinActivator(stream);
        }
    }

    /// <summary>
    /// Stores the three points of a cubic curve segment. All coordinates default to 0 when the
    /// parameterless constructor is used.
    /// </summary>
    public class PdfCCurveToOperator : PdfContentStreamOperator {
        private double x1;
        private double y1;
        private double x2;
        private double y2;
        private double x3;
        private double y3;

        public PdfCCurveToOperator() : base(PdfContentStreamOperatorType.CCurveTo) {
        }

        public PdfCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3) : base(PdfContentStreamOperatorType.CCurveTo) {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
            this.x3 = x3;
            this.y3 = y3;
        }

        public double X1 {
            get { return x1; }
            set { x1 = value; }
        }

        public double Y1 {
            get { return y1; }
            set { y1 = value; }
        }

        public double X2 {
            get { return x2; }
            set { x2 = value; }
        }

        public double Y2 {
            get { return y2; }
            set { y2 = value; }
        }

        public double X3 {
            get { return x3; }
            set { x3 = value; }
        }

        public double Y3 {
            get { return y3; }
            set { y3 = value; }
        }

        internal override void JoinActivator(Stream stream) {
            // The six numbers are passed as one array in the order x1 y1 x2 y2 x3 y3, and that
            // order sets their order in the output before base.JoinActivator runs.
            MivaFen.Wpf.PackageInvoker.GenerateIcon(stream, new double[] { x1, y1, x2, y2, x3, y3 });
            base.JoinActivator(stream);
        }
    }

    /// <summary>
    /// Stores a transformation matrix as six numbers. With the parameterless constructor all six
    /// are 0, so the matrix stays all zeros until the properties are set.
    /// </summary>
    public class PdfConcatenateMatrixOperator : PdfContentStreamOperator {
        private double m11;
        private double m12;
        private double m21;
        private double m22;
        private double dx;
        private double dy;

        public PdfConcatenateMatrixOperator() : base(PdfContentStreamOperatorType.ConcatenateMatrix) {
        }

        public PdfConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy) : base(PdfContentStreamOperatorType.ConcatenateMatrix) {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.dx = dx;
            this.dy = dy;
        }

        public double M11 {
            get { return m11; }
            set { m11 = value; }
        }

        public double M12 {
            get { return m12; }
            set { m12 = value; }
        }

        public double M21 {
            get { return m21; }
            set { m21 = value; }
        }

        public double M22 {
            get { return m22; }
            set { m22 = value; }
        }

        public double DX {
            get { return dx; }
            set { dx = value; }
        }

        public double DY {
            get { return dy; }
            set { dy = value; }
        }

        internal override void JoinActivator(Stream stream) {
            // Written in the order m11 m12 m21 m22 dx dy, which lines up with the a b c d e f
            // operand order of the PDF cm operator. For example, 1 0 0 1 10 20 moves content by 10
            // and 20 units.
            MivaFen.Wpf.PackageInvoker.GenerateIcon(stream, new double[] { m11, m12, m21, m22, dx, dy });
            base.JoinActivator(stream);
        }
    }
}
