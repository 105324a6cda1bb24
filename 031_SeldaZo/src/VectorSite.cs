/*
 * Declares the state of the partial VectorSite class, a DatabaseList: per-instance lookup maps and
 * tables, plus static byte, integer and string tables and string-to-integer maps that every
 * instance shares.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using Rect = System.Windows.Rect;

namespace SeldaZo
{
    internal partial class VectorSite : DatabaseList
    {
        /// <summary>
        /// This map belongs to each instance, so every VectorSite keeps its own keys, unlike the
        /// static maps below.
        /// </summary>
        private Dictionary<string, int> nodeList;
        private byte[][] logInitialized;

        /// <summary>
        /// Static reference fields start as null until assigned, and an assignment is seen by every
        /// instance.
        /// </summary>
        static byte[][] cancelPosition, childHandler, rootData, handlerInstance, versionList, cancelAvailable, nextVersion, firstFont;

        static int[] firstGenerator, log, session, activeContainer, queryMap, captionCollection, propStoreInitialized, currentTimer, variableCollection, nextGenerator, windowInitialized;

        static Dictionary<string, int> lockList;
        private OtfEncodingRecordTable[] activeVariable;

        static Dictionary<string, int> keywordsID;

        static Dictionary<string, int> rootColor, messageInstance, addressEnabled, lastSyncObject, namesHeader, categoryInitialized, activeMessage, parentQuery, windowInstance;
        static Dictionary<string, int> lastColor, handlerPosition, parentColor;

        static byte[][] namesCount, firstName;

        static int[] dataAvailable, filterHeader;

        static byte[][] outputEnabled, previousSyncObject;

        static byte[][] valuesInitialized;

        static int[] lastSession;

        static byte[][] categoryLength;

        /// <summary>
        /// This is a jagged array, so each inner row may have its own length.
        /// </summary>
        static string[][] activeFont;
    }
}
