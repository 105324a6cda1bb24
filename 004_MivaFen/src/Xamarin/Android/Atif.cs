using System;
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents the platform text file context.
    /// </summary>
    internal class TextFileContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextFileContext" /> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="directoryName">The directory name.</param>
        /// <param name="fileNames">The file names.</param>
        internal TextFileContext(string fileName, string directoryName, string[] fileNames)
        {
            // The arguments are stored without checks, so any of them may be null or empty.
            FileName = fileName;
            DirectoryName = directoryName;
            // The caller's array is kept by reference, so later changes to it show through
            // FileNames.
            FileNames = fileNames;
        }
        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>
        /// The file name.
        /// </value>
        internal string FileName { get; set; }

        /// <summary>
        /// Gets or sets the directory name.
        /// </summary>
        /// <value>
        /// The directory name.
        /// </value>
        internal string DirectoryName { get; set; }

        /// <summary>
        /// Gets or sets the file names.
        /// </summary>
        /// <value>
        /// The file names.
        /// </value>
        internal string[] FileNames { get; set; }

        /// <summary>
        /// Gets or sets the context options type.
        /// </summary>
        /// <value>
        /// The context options type.
        /// </value>
        internal OptionsType FileProperties { get; set; }
    }

    /// <summary>
    /// Platform stream context.
    /// </summary>
    internal class PlatformStream
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until the Formatter setter is called.
        /// </summary>
        private PdfStandardFormatter _formatter;

        /// <summary>
        /// Held as a raw int and only read back through FileAccess; no value is checked here.
        /// </summary>
        private int _fileAccess;
        private Stream _stream;
        private PdfSecurityHandler _securityHandler;
        /// <summary>
        /// Starts null and stays null until ResizePositionOffsets or the setter assigns it, so
        /// readers must check it before indexing.
        /// </summary>
        private long[] _positionOffsets;
        /// <summary>
        /// Kept as a long, apart from the int length of _positionOffsets, and nothing here keeps
        /// the two in range of each other.
        /// </summary>
        private long _positionIndex;
        private bool _dataLinkSupport;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformStream"/> class.
        /// </summary>
        /// <param name="fileAccess">The file access.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="securityHandler">The security handler.</param>
        /// <param name="dataLinkSupport">if set to <c>true</c> [data link support].</param>
        internal PlatformStream(int fileAccess, Stream stream, PdfSecurityHandler securityHandler, 
                                                                                                  bool dataLinkSupport)
        {
            _fileAccess = fileAccess;
            // The stream is kept by reference, not copied, and no method here closes or disposes
            // it.
            _stream = stream;

            _dataLinkSupport = dataLinkSupport;
            // May be null; it is stored as given and can be replaced later through
            // SecurityHandler.
            _securityHandler = securityHandler;
        }

        /// <summary>
        /// Gets or sets the formatter.
        /// </summary>
        /// <value>
        /// The formatter.
        /// </value>
        internal PdfStandardFormatter Formatter
        {
            get
            {
                return _formatter;
            }
            set
            {
                _formatter = value;
            }
        }

        /// <summary>
        /// Gets the file access.
        /// </summary>
        /// <value>
        /// The file access.
        /// </value>
        internal int FileAccess
        {
            get
            {

                return _fileAccess;
            }
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <value>
        /// The stream.
        /// </value>
        internal Stream Stream
        {
            get
            {
                return _stream;
            }
        }

        /// <summary>
        /// Gets or sets the security handler.
        /// </summary>
        /// <value>
        /// The security handler.
        /// </value>
        internal PdfSecurityHandler SecurityHandler
        {
            get
            {
                return _securityHandler;
            }
            set
            {
                _securityHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the position offsets.
        /// </summary>
        /// <value>
        /// The position offsets.
        /// </value>
        internal long[] PositionOffsets
        {
            get
            {
                return _positionOffsets;
            }
            set
            {
                _positionOffsets = value;
            }
        }

        /// <summary>
        /// Gets or sets the position index.
        /// </summary>
        /// <value>
        /// The position index.
        /// </value>
        internal long PositionIndex
        {
            get
            {
                return _positionIndex;
            }
            set
            {
                _positionIndex = value;
            }
        }


        /// <summary>
        /// Gets a value indicating whether [data link support enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [data link support enabled]; otherwise, <c>false</c>.
        /// </value>
        internal bool DataLinkSupportEnabled
        {
            get
            {
                return _dataLinkSupport;
            }
        }


        /// <summary>
        /// Resizes the position offsets.
        /// </summary>
        /// <param name="currentPosition">The current position.</param>
        internal void ResizePositionOffsets(long currentPosition)
        {
            // Sets the array length to currentPosition + 1, so index currentPosition becomes
            // valid; e.g. 7 gives a length of 8. Entries already present keep their values, new
            // ones start at 0, and a smaller position shrinks the array and drops the tail. A null
            // array is allocated fresh at the new size.
            Array.Resize<long>(ref _positionOffsets, (int) (currentPosition + 1));
        }
    }
}
