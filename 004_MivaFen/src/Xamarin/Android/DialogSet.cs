/*
 * Keeps the state of a DialogSet built around a TIFF compression setting. The constructor stores
 * the compression, four integers and a list of byte arrays, and derives a byte count from the
 * first integer. All other fields keep their declared initial values here.
 */
using System;
using System.Collections.Generic;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.Android
{
    #region DialogSet Class

    internal partial class DialogSet
    {

        #region Private Fields

        private int versionCache = 0;

        private int rootContainer = 0;

        private int containerCache = 0;

        private List<byte[]> cancelEnabled = null;

        private int outputList = 0;

        private int activeCancel = 0;

        private byte[] optionsMap = null;

        private bool reasonHeader = false;

        private const int pathEnabled = 1;
        private const Byte lastName = 0x00;
        private const Byte parentValues = 0x01;
        private const Byte nextOptions = 0x02;
        private const Byte nextManager = 0x03;
        private const Byte messageCount = 0x04;
        private const Byte lastGenerator = 0x05;
        private const Byte address = 0x06;
        private const Byte nodeID = 0x07;
        private const Byte colorAvailable = 0x08;
        private const Byte generatorEnabled = 0x09;
        private const Byte namePosition = 0x0A;
        private const Byte childSession = 0x0B;
        private const Byte optionsDisposed = 0x0C;
        private int optionsHandle = 0;
        private int fontCache = 0;
        private int containerInitialized = 0;
        private int[] dataInstance = null;
        private int timerHeader = 0;
        private int propStoreEnabled = 0;
        private int cancelLength = 0;
        private int urlDisposed = 0;
        private int colorID = 0;
        private int parentWrapper = 0;
        private int firstFont = 0;
        private byte[] variableCache = null;
        private int windowLength = 0;
        private TiffCompression containerID;

        private int addressCache = 0;

        private int containerLength = 0;

        private byte[] activeLog = null;

        #endregion Private Fields


        #region Internal Constructors

        /// <summary>
        /// Parameter names match field names but feed different fields. For example, the parameter
        /// rootContainer is stored in this.versionCache, and the List parameter outputList is
        /// stored in this.cancelEnabled.
        /// </summary>
        internal DialogSet(TiffCompression versionCache, int rootContainer, int containerCache, int cancelEnabled, List<byte[]> outputList, int activeCancel)
        {

            // Unqualified names in this body refer to the parameters, which shadow the fields.
            // Only the this-qualified targets are fields.
            this.containerID = versionCache;
            this.versionCache = rootContainer;
            this.rootContainer = containerCache;
            this.containerCache = cancelEnabled;
            this.cancelEnabled = outputList;
            this.outputList = activeCancel;
            this.reasonHeader = false;
            // Rounds the rootContainer parameter (the value stored in versionCache) up to whole
            // bytes of 8 bits. For example, 10 gives (10 + 7) / 8 = 2, 16 gives 2, and 0 gives 0.
            this.activeCancel = (rootContainer + 7) / 8;
        }


        #endregion Internal Constructors

    }

    #endregion DialogSet Class

}
