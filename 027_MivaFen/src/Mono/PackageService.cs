/*
 * Holds the state for one instance, built from a TiffCompression value, four integers and a list
 * of byte arrays, alongside byte constants numbered 0 through 12. The constructor stores each
 * argument in a field whose name differs from the parameter's, so go by the assignments, not the
 * names.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using MivaFen.Imaging.Tiff;

#pragma warning disable 1591

namespace MivaFen.Mono
{
    internal partial class PackageService
    {
        private int parentOptions;

        private int valuesPosition;

        private int addressCollection;

        private List<byte[]> fontMap;

        private int reasonCache;

        private int timer;

        private byte[] containerCount;

        private bool nextData;

        private const int optionsAvailable = 1;

        private const byte currentFilter = 0;

        private const byte logAvailable = 1;

        private const byte wrapperHeader = 2;

        private const byte nameHeader = 3;

        private const byte rootName = 4;

        private const byte addressID = 5;

        private const byte uriHeader = 6;

        private const byte syncObjectPosition = 7;

        private const byte parentVersion = 8;

        private const byte lineInitialized = 9;

        private const byte rootTimer = 10;

        private const byte cancelLength = 11;

        private const byte nextLock = 12;

        private int categoryList;

        private int childKeywords;

        private int activeVariable;

        private int[] currentNames;

        private int dataAvailable;

        private int categorySet;

        private int userDataInstance;

        private int rootUri;

        private int nextManager;

        private int outputHeader;

        private int activePath;

        private byte[] rootCaption;

        private int childMessage;

        private TiffCompression lastUrl;

        private int dataMap;

        private int logHandle;

        private byte[] timerCollection;

        internal PackageService(TiffCompression parentOptions, int valuesPosition, int addressCollection, int fontMap, List<byte[]> reasonCache, int timer) {
            // Each argument goes to the field named after the previous parameter: the
            // TiffCompression goes to lastUrl, valuesPosition goes to parentOptions, and timer
            // goes to reasonCache.
            this.lastUrl=parentOptions;
            this.parentOptions=valuesPosition;
            this.valuesPosition=addressCollection;
            this.addressCollection=fontMap;
            this.fontMap=reasonCache;
            this.reasonCache=timer;
            nextData=false;
            // This rounds the second argument up to a whole number of eights, so it always matches
            // the parentOptions field. For example, (12 + 7) / 8 = 2 and (16 + 7) / 8 = 2, while 0
            // gives 0.
            this.timer=(valuesPosition + 7) / 8;
        }
    }
}
