/*
 * Holds the state for one image setup built around a Tiff compression setting: the constructor
 * records the compression value, column and row counts, an options value, a list of byte-array
 * lines and a line count, then derives a row width in bytes. The constructor sets valuesEnabled to
 * false, and the byte constants give fixed codes from 0 to 12.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
    internal partial class EditorTree
    {
        private int nodeInitialized;
        private int nextData;
        private int childId;
        private List<byte[]> sessionLength;
        private int containerSet;
        private int syncObjectSet;
        private byte[] userDataHeader;
        private bool valuesEnabled;
        private const int parentCancel = 1;
        private const byte parentAddress = 0;
        private const byte filterAvailable = 1;
        private const byte parentSession = 2;
        private const byte valuesList = 3;
        private const byte childNames = 4;
        private const byte logID = 5;
        private const byte rootNames = 6;
        private const byte lineHandle = 7;
        private const byte userDataInstance = 8;
        private const byte currentCancel = 9;
        private const byte generatorID = 10;
        private const byte nodeID = 11;
        private const byte reason = 12;
        private int nodeDisposed;
        private int firstGenerator;
        private int wrapperDisposed;
        private int[] lineAvailable;
        private int lockSet;
        private int cancelHeader;
        private int queryHeader;
        private int addressToken;
        private int managerEnabled;
        private int activeMessage;
        private int timerHandle;
        private byte[] activeData;
        private int firstHandler;
        private Imaging.Tiff.TiffCompression queryPosition;
        private int categoryList;
        private int lineToken;
        private byte[] addressID;

        internal EditorTree(Imaging.Tiff.TiffCompression compression,
            int columns,
            int rows,
            int options,
            List<byte[]> lines,
            int lineCount
        )
        {
            queryPosition = compression;
            this.nodeInitialized = columns;
            this.nextData = rows;
            this.childId = options;
            // The list is kept by reference rather than copied, so later changes the caller makes
            // to it are seen through sessionLength.
            this.sessionLength = lines;
            this.containerSet = lineCount;
            valuesEnabled = false;
            // This rounds columns up to whole bytes at one bit per column. For example, 10 columns
            // give (10 + 7) / 8 = 2, 16 give 2, 17 give 3, and 0 give 0.
            this.syncObjectSet = (columns + 7) / 8;
        }
    }
}
