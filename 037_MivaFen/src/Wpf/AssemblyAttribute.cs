/*
 * Holds a set of string, number, flag and array values behind plain get/set properties, each
 * seeded with a fixed default in the constructor. RegisterClient builds an integer bit mask from
 * five of these properties every time it is read, so setting a property changes the mask with no
 * other call needed. The four auto-properties at the end start at zero.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class AssemblyAttribute
    {
        string queryToken;
        string dataInitialized;
        string currentNames;
        string nextTimer;
        double activeValues;
        bool parentNames;
        string queryCount;
        /// <summary>
        /// Four-element default set in the constructor. BuildPage returns this same array instance,
        /// so changes made through the returned array are seen here.
        /// </summary>
        double[] managerEnabled;
        double filterLength;
        double handlerMap;
        string lastSession;
        double rootOptions;
        double rootOutput;
        double firstTimer;
        double reasonSet;
        double generatorList;
        double windowCount;

        /// <summary>
        /// Readonly fixes only the reference. NavigateFunction has no setter, but callers can still
        /// add and remove entries, and the dictionary starts empty.
        /// </summary>
        readonly Dictionary<int, double> queryMap;

        internal AssemblyAttribute()
        {
            queryToken = "";
            dataInitialized = "";
            currentNames = "";
            nextTimer = "";
            activeValues = 0.0;
            parentNames = false;
            queryCount = "";
            managerEnabled = new double[] { -50, -200, 1000, 900 };
            filterLength = -100;
            handlerMap = 50;
            // EditBuilder's default comes from ActivityToken.DeleteMenu, not a literal.
            // RegisterClient compares it with two fixed strings to choose between bit 32 and bit
            // 4.
            lastSession = ActivityToken.DeleteMenu(72985);
            rootOptions = 700;
            rootOutput = 480;
            firstTimer = 800;
            reasonSet = -200;
            generatorList = 0;
            windowCount = 80;

            queryMap = new Dictionary<int, double>();
        }

        internal string OpenCommand { get { return queryToken; } set { queryToken = value; } }
        internal string OpenDockingPane { get { return dataInitialized; } set { dataInitialized = value; } }
        internal string ReduceMenuItem { get { return currentNames; } set { currentNames = value; } }
        internal string DisposeServer { get { return nextTimer; } set { nextTimer = value; } }

        internal double TestFunction { get { return activeValues; } set { activeValues = value; } }
        internal bool HideEditor { get { return parentNames; } set { parentNames = value; } }
        internal string BatchBuildIcon { get { return queryCount; } set { queryCount = value; } }
        internal double[] BuildPage { get { return managerEnabled; } set { managerEnabled = value; } }
        internal double ReplaceDatabase { get { return filterLength; } set { filterLength = value; } }
        internal double HideReference { get { return handlerMap; } set { handlerMap = value; } }
        internal string EditBuilder { get { return lastSession; } set { lastSession = value; } }
        internal double RegisterMenuItem { get { return rootOptions; } set { rootOptions = value; } }
        internal double HideDisk { get { return rootOutput; } set { rootOutput = value; } }
        internal double DetachActivity { get { return firstTimer; } set { firstTimer = value; } }
        internal double ListAspect { get { return reasonSet; } set { reasonSet = value; } }
        internal double NavigateSolution { get { return generatorList; } set { generatorList = value; } }
        internal double CloseSymbol { get { return windowCount; } set { windowCount = value; } }
        internal Dictionary<int, double> NavigateFunction { get { return queryMap; } }

        /// <summary>
        /// Recomputed from the current property values on each read. Exactly one of bits 32 and 4
        /// is always set. Example: HideEditor true, EditBuilder neither listed string, TestFunction
        /// -1, and OpenCommand and DisposeServer matching nothing gives 1 | 4 | 64 = 69.
        /// </summary>
        internal int RegisterClient
        {
            get
            {
                var generateMode = 0;
                if (HideEditor)
                {
                    generateMode |= 1;
                }

                if (EditBuilder == "Bitmap" || EditBuilder == "MetadataStream")
                {
                    generateMode |= 32;
                }
                else
                {
                    generateMode |= 4;
                }

                if (TestFunction < 0)
                {
                    generateMode |= 64;
                }

                // With the empty default, IndexOf returns -1 and EndsWith is false, so this bit
                // stays clear until OpenCommand is set. Both tests are case-sensitive.
                if (OpenCommand.IndexOf("OpacityMask") >= 0 || OpenCommand.EndsWith("Brush"))
                {
                    generateMode |= 131072;
                }

                if (DisposeServer == "Blue")
                {
                    generateMode |= 262144;
                }

                return generateMode;
            }
        }

        internal double OpenPath { get; set; }

        internal double DisconnectPlugin { get; set; }

        internal int ProcessPlugin { get; set; }

        internal int RemoveTemplate { get; set; }
    }
}
