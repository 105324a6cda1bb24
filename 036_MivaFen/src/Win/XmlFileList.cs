/*
 * Carries all state for the incremental parser in ComponentFactory: the input buffer and its
 * positions, the current parse state, and the lists of parsed segments and preset attributes.
 */
using System.Collections.Generic;
using BitMiracle.Jpeg2k;
using MivaFen;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class XmlFileList
    {
        internal IconQueue reasonSet;

        internal XmlFileList wrapperSet;

        internal byte[] queryID;

        internal int containerHeader;

        internal uint valuesSet;

        /// <summary>
        /// Write position; pending bytes end here.
        /// </summary>
        internal uint dataPosition;

        internal LineContext messageMap;

        internal byte colorToken;

        internal int nodeSet;

        internal int variableLength;

        internal List<BuilderCollection> keywordsSet;

        internal int containerToken;

        internal int session;

        internal int versionList;

        internal int parentCaption;

        internal List<DomainAttribute> rootLine;
    }
}
