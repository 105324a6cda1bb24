/*
 * Wraps an image object whose data lives in a TeltanexManager stream held in _image. ProcessImage
 * and the AllocateBookmark setter fill that stream, SaveMenu returns a decoded result by running
 * it through the filters StubService lists for this object, and AllocateBookmark reads the bytes
 * back. When writing, FormatTeltanex decides whether this pass still needs the object and
 * AttachCommand emits it: it records the pass, optionally transforms the data with BuildBitmap,
 * stores the length, records the start offset, then writes the fixed leading bytes, the dictionary
 * via SortRegistry, the stream data and the closing bytes in that order. With
 * UseInternalResolutionForModification set, SaveMenu shares and updates _image.Position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace MivaFen.Inspector {
    /// <summary>
    /// Represents the PDF Image object.
    /// </summary>
    public class WindowType : AspectStack {
        private bool _onlyRaster;
        private bool _hasMask;
        private bool _useInternalResolutionForModification;
        /// <summary>
        /// Exposed only through InternalImageModificationOffset; starts at zero.
        /// </summary>
        private long _obsoleteMask = 0;
        private TeltanexManager _image;

        /// <summary>
        /// Initializes a new instance of the WindowType class.
        /// </summary>
        public WindowType() {

        }

        internal WindowType(Dictionary<DriveLoader, OptionsConverter> p) :
            base(p) {
        }

        internal bool OnlyRaster {
            get { return _onlyRaster; }
            set { _onlyRaster = value; }
        }

        internal bool HasMask {
            get { return _hasMask; }
            set { _hasMask = value; }
        }

        internal bool UseInternalResolutionForModification {
            get { return _useInternalResolutionForModification; }
            set { _useInternalResolutionForModification = value; }
        }

        internal long InternalImageModificationOffset {
            get { return _obsoleteMask; }
            set { _obsoleteMask = value; }
        }

        /// <summary>
        /// Gets or sets internal implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TeltanexManager RemoveImage {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets a decoded copy of the image.
        /// </summary>
        public TeltanexManager SaveMenu {
            get {
                if (_image == null) {
                    return null;
                }

                // With the flag set, mask's Position is first moved to a fixed value for
                // ListFilters, then restored from _image before decoding.
                TeltanexManager mask = _image.SelectProcess();

                if (_useInternalResolutionForModification == true) {
                    mask.Position = PaneManagerContextEditor.SaveLine(2628189);
                }

                SolutionList filterList = new SolutionList();
                SolutionList disposeOfDecodeParameters = new SolutionList();
                // ListFilters fills two parallel lists, filters and their decode parameters, which
                // DecodeStream consumes together.
                StubService.ListFilters(this, filterList, disposeOfDecodeParameters);

                if (_useInternalResolutionForModification == true) {
                    mask.Position = _image.Position;
                }

                TeltanexManager resultMask = StubService.DecodeStream(mask, filterList, disposeOfDecodeParameters, _useInternalResolutionForModification);

                if (_useInternalResolutionForModification == true) {
                    // Copies the position reached while decoding back into _image, so this getter
                    // changes _image's state when the flag is set.
                    _image.Position = mask.Position;
                }

                return resultMask;
            }
        }

        /// <summary>
        /// Gets or sets image data as byte array.
        /// </summary>
        public byte[] AllocateBookmark {
            get {
                if (_image != null) {
                    // Expects _image to be a DirectoryContext, as the setter and the second
                    // ProcessImage branch create; a stream of another type makes the cast yield
                    // null.
                    return (_image as DirectoryContext).DetachVector();
                }

                return null;
            }

            set {
                if (value != null) {
                    _image = new DirectoryContext();
                    // The whole array is written from the fixed offset, and a null value clears
                    // the image instead.
                    _image.Write(value, PaneManagerContextEditor.SaveLine(2628193), value.Length);
                } else {
                    _image = null;
                }
            }
        }

        /// <summary>
        /// Initializes image from stream.
        /// </summary>
        /// <param name="lineAvailable">Stream with image data.</param>
        /// <param name="managerInitialized">Image format.</param>
        public void ProcessImage(Stream lineAvailable, RegistrySerializer managerInitialized) {
            if (lineAvailable == null) {
                throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(650893));
            }

            // Each recognised format also stores a matching entry under
            // SelectionLoader.queryHandle; a value matching neither case leaves the object
            // unchanged.
            switch (managerInitialized) {
                case RegistrySerializer.lineAvailable: {
                        this[SelectionLoader.queryHandle] = (OptionsConverter)SelectionLoader.activeOutput;
                        _image = StubService.DisposeMethod(lineAvailable);
                        break;
                    }

                case RegistrySerializer.managerInitialized: {
                        this[SelectionLoader.queryHandle] = (OptionsConverter)SelectionLoader.parentNames;
                        // The reader decodes the input into a fresh DirectoryContext, so
                        // AllocateBookmark can read it back.
                        EditorStack reader = new EditorStack(new AddinHelper());
                        DirectoryContext resultImage = new DirectoryContext();
                        reader.ReduceDialog(lineAvailable, resultImage);
                        _image = resultImage;
                        break;
                    }

            }

        }

        public override string ToString() {
            // Formats with the invariant culture, so the result does not depend on the machine's
            // locale.
            return string.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(650717),
                SaveComponent,
                CleanAssistant,
                base.ToString());
        }

        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized) {
            bool write;

            // Outside the fixed branch, whether to write depends on whether the writer's current
            // pass equals the one AttachCommand last stored.
            if (FreeActivator || !lineAvailable.ReduceDialog || SelectMenu != SaveComponent) {
                write = (lineAvailable.RemoveProcess == sessionEnabled ? 1 : 0) == PaneManagerContextEditor.SaveLine(2628217);
            } else {
                write = PaneManagerContextEditor.SaveLine(2628221) != 0;
            }

            if (write) {
                AttachCommand(lineAvailable, managerInitialized);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AttachCommand(object lineAvailable, long managerInitialized) {
            // lineAvailable must be a DeviceStream; any other object leaves writer null.
            DeviceStream writer = lineAvailable as DeviceStream;

            // The pass is recorded before writing, which is what the check in FormatTeltanex
            // compares against.
            sessionEnabled = writer.RemoveProcess;
            TeltanexManager m = _image;

            if (m != null) {
                if (writer.ExitAssistant is OutlineProvider) {
                    // The transformed stream replaces m for this write only; _image itself is kept
                    // as it was.
                    m = m.BuildBitmap(writer.ExitAssistant, (int)SaveComponent, PaneManagerContextEditor.SaveLine(2628229));
                }

                // The length entry is taken after any transform, so it matches the bytes actually
                // written below.
                this[IconConverterContextEditor.NavigateXmlFile(496465)] = (OptionsConverter)new Component(m.Length);
            }

            // The offset is recorded before anything of this object is written, so it points at
            // the object's start.
            writer.EditSymbol[SaveComponent] = writer.DisposeMethod.Position;
            BookmarkLoader.RebuildAddin(writer.DisposeMethod, new long[] { SaveComponent });
            writer.DisposeMethod.Write(OptionsConverter.firstPath, PaneManagerContextEditor.SaveLine(2628241), OptionsConverter.lineHeader);
            SortRegistry(writer, SaveComponent);

            // Without image data, only the leading bytes, the dictionary and the closing bytes are
            // written.
            if (m != null) {
                writer.DisposeMethod.Write(OptionsConverter.currentCategory, PaneManagerContextEditor.SaveLine(2628245), OptionsConverter.currentSyncObject);
                m.WriteTo(writer.DisposeMethod);
                writer.DisposeMethod.Write(OptionsConverter.pathCount, PaneManagerContextEditor.SaveLine(2628249), OptionsConverter.windowSet);
            }

            // The closing bytes are written whether or not there was image data.
            writer.DisposeMethod.Write(OptionsConverter.reasonPosition, PaneManagerContextEditor.SaveLine(2628253), OptionsConverter.nameCount);
        }

        protected internal override bool CheckAddin(OptionsConverter p) {
            WindowType image = p as WindowType;

            if (image == null) {
                // A non-WindowType or null argument gets a fixed answer.
                return PaneManagerContextEditor.SaveLine(2628257) != 0;
            } else if (image._image != null && _image != null) {
                // Only lengths are compared, not contents; equal lengths give a fixed answer,
                // while different lengths fall through to the base comparison.
                if (image._image.Length == _image.Length) {
                    return PaneManagerContextEditor.SaveLine(2628269) != 0;
                }
            } else {
                // Reached when either side, or both, has no image, and gives a fixed answer
                // without consulting the base.
                return PaneManagerContextEditor.SaveLine(2628273) != 0;
            }

            return base.CheckAddin(p);
        }
    }
}
