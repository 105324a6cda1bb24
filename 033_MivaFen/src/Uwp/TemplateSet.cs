/*
 * Keeps parallel per-entry arrays (two int arrays, one byte array and one Connection array) plus a
 * PaneSite and a flag. One constructor fills the arrays from ReferenceSerializer items, and the
 * other copies a slice out of existing arrays. DisconnectQueue uses the slicing constructor to cut
 * a set into pieces around entries whose byte is nonzero. ExitDockingPane totals the Connection
 * values.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class TemplateSet
    {
        private PaneSite keywordsSet;
        private byte[] handlerInstance;
        private int[] wrapperCollection;
        private int[] pathInitialized;
        private Connection[] sessionLength;
        private bool messageList;

        /// <summary>
        /// The count sets every array length, so both input arrays need at least that many items or
        /// indexing and Array.Copy throw. Each serializer's three members land at the same index of
        /// their matching arrays.
        /// </summary>
        internal TemplateSet(ReferenceSerializer[] keywordsSet, Connection[] handlerInstance, int wrapperCollection)
        {
            this.keywordsSet = PaneSite.handlerInstance;
            this.pathInitialized = new int[wrapperCollection];
            this.wrapperCollection = new int[wrapperCollection];
            this.handlerInstance = new byte[wrapperCollection];
            for (var i = 0; i < pathInitialized.Length; i++)
            {
                this.wrapperCollection[i] = keywordsSet[i].DisconnectMenuItem;
                pathInitialized[i] = keywordsSet[i].CloneFunction;
                this.handlerInstance[i] = keywordsSet[i].DisconnectQueue;
            }

            sessionLength = new Connection[wrapperCollection];
            System.Array.Copy(handlerInstance, 0, sessionLength, 0, wrapperCollection);
        }

        /// <summary>
        /// Copies messageList entries starting at index sessionLength from each source array into
        /// new arrays. The PaneSite starts at its default and the flag starts false, so callers set
        /// them afterwards.
        /// </summary>
        internal TemplateSet(int[] keywordsSet, int[] handlerInstance, byte[] wrapperCollection,
            Connection[] pathInitialized, int sessionLength, int messageList)
        {
            this.keywordsSet = PaneSite.handlerInstance;
            this.wrapperCollection = new int[messageList];
            this.pathInitialized = new int[messageList];
            this.handlerInstance = new byte[messageList];
            System.Array.Copy(keywordsSet, sessionLength, this.wrapperCollection, 0, messageList);
            System.Array.Copy(handlerInstance, sessionLength, this.pathInitialized, 0, messageList);
            System.Array.Copy(wrapperCollection, sessionLength, this.handlerInstance, 0, messageList);
            this.sessionLength = new Connection[messageList];
            System.Array.Copy(pathInitialized, sessionLength, this.sessionLength, 0, messageList);
        }

        internal PaneSite UnregisterNetwork
        {
            get { return keywordsSet; }
            set { keywordsSet = value; }
        }

        internal byte[] FormatDomain
        {
            get { return handlerInstance; }
        }

        internal int[] CopyDeployment
        {
            get { return wrapperCollection; }
        }

        internal int[] AddMenu
        {
            get { return pathInitialized; }
        }

        internal Connection[] AddPlugin
        {
            get { return sessionLength; }
        }

        internal double ExitDockingPane
        {
            get
            {
                var advanceWidth = 0.0;
                // Totals CopyDeployment over all Connections; an empty set gives 0.0.
                for (var i = 0; i < sessionLength.Length; i++) advanceWidth += sessionLength[i].CopyDeployment;
                return advanceWidth;
            }
        }

        internal bool CheckGroup
        {
            // True only for a one-entry set whose byte is nonzero, which is the shape of the
            // single pieces DisconnectQueue emits.
            get { return handlerInstance.Length == 1 && handlerInstance[0] != 0; }
        }

        internal bool FindXmlFile
        {
            get { return messageList; }
            set { messageList = value; }
        }

        /// <summary>
        /// Walks the entries in order. Each run of zero-byte entries becomes one piece and each
        /// nonzero-byte entry becomes a one-entry piece, so bytes [0,0,5,0] give slices (0,2),
        /// (2,1) and (3,1). Every piece takes this set's PaneSite, but only the runs copy the flag.
        /// </summary>
        internal List<TemplateSet> DisconnectQueue()
        {
            var keywordsInstance = new List<TemplateSet>();
            var keywordsStruct = 0;
            var sessionManager = 0;
            for (var i = 0; i < pathInitialized.Length; i++)
            {
                if (handlerInstance[i] != 0)
                {
                    // A pending run is emitted before the nonzero entry so the pieces keep source
                    // order.
                    if (sessionManager > 0)
                    {
                        var keywordsStruct2 = new TemplateSet(wrapperCollection, pathInitialized,
                            handlerInstance, sessionLength, keywordsStruct, sessionManager);
                        keywordsStruct2.FindXmlFile = messageList;
                        keywordsStruct2.keywordsSet = keywordsSet;
                        keywordsInstance.Add(keywordsStruct2);
                        sessionManager = 0;
                    }

                    var keywordsStruct3 = new TemplateSet(wrapperCollection, pathInitialized, handlerInstance,
                        sessionLength, i, 1);
                    keywordsStruct3.keywordsSet = keywordsSet;
                    keywordsInstance.Add(keywordsStruct3);
                }
                else
                {
                    // The first zero byte after an emitted run marks where the new run starts.
                    if (sessionManager == 0) keywordsStruct = i;
                    sessionManager += 1;
                }
            }

            // A run that reaches the end of the arrays is emitted here; with no pending run the
            // list is returned unchanged.
            if (sessionManager <= 0) return keywordsInstance;
            {
                var keywordsStruct2 = new TemplateSet(wrapperCollection, pathInitialized, handlerInstance,
                    sessionLength, keywordsStruct, sessionManager);
                keywordsStruct2.FindXmlFile = messageList;
                keywordsStruct2.keywordsSet = keywordsSet;
                keywordsInstance.Add(keywordsStruct2);
                sessionManager = 0;
            }

            return keywordsInstance;
        }
    }
}
