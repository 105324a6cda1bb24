/*
 * Keeps a per-code table of text and a per-code flag, and answers text lookups for character
 * codes. Built from an AssistantAttribute, it copies that source's text for codes 0–255 and flags
 * each one with 1. Built from a DirectoryResolver, every later AllocateCommand stores 2 whatever
 * value it is given. TestControl and RemoveVector read the flags, ResolveIcon fills the text
 * table, and DeleteVector returns a code's text with a lone ligature character spelled out as
 * separate letters.
 */
using MivaFen.Core.Encodings;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class DeploymentList : AssistantContext
    {
        /// <summary>
        /// Flag per code, stored by the constructor or AllocateCommand; TestControl treats 1 as
        /// mapped outright, and RemoveVector reports true only for 2.
        /// </summary>
        private Dictionary<int, int> handlerSet;

        private Dictionary<int, string> messageList;

        /// <summary>
        /// While -1, AllocateCommand stores the caller's flag; any other value replaces that flag,
        /// and the constructor sets 2 only for a DirectoryResolver source.
        /// </summary>
        private int rootCancel = -1;

        internal DeploymentList()
        {
            messageList = new Dictionary<int, string>();
            handlerSet = new Dictionary<int, int>();
        }

        internal DeploymentList(PdfEncoding keywordsSet)
            : this()
        {
            AssistantAttribute messageGroup = keywordsSet as AssistantAttribute;

            if (messageGroup != null)
            {
                char[] handlerRoot = null;

                // Covers all 256 single-byte codes, so each ends with a string (possibly empty)
                // and flag 1, which makes TestControl true for every one of them.
                for (int nodePlayer = 0; nodePlayer < 256; nodePlayer++)
                {
                    handlerRoot = messageGroup.DeleteVector(nodePlayer);
                    messageList[nodePlayer] = new string(handlerRoot);
                    handlerSet[nodePlayer] = 1;
                }
                // Returning here skips the DirectoryResolver check, so rootCancel stays -1 for
                // this source.
                return;
            }

            if (keywordsSet is DirectoryResolver)
            {
                rootCancel = 2;
            }
        }

        internal bool SplitTreeNode
        {
            get
            {
                // True only while no text has been stored, even if flags have been set.
                return messageList.Count == 0;
            }
        }

        internal bool TestControl(int keywordsSet)
        {
            bool groupMax = false;

            if (handlerSet.ContainsKey(keywordsSet))
            {
                if (handlerSet[keywordsSet] == 1)
                {
                    groupMax = true;
                }
                else
                {
                    // For a flag other than 1, the code counts as mapped only when text has been
                    // stored for it.
                    groupMax = messageList.ContainsKey(keywordsSet);
                }
            }

            return groupMax;
        }

        internal bool RemoveVector(int keywordsSet)
        {
            bool generatorServer = false;

            if (handlerSet.ContainsKey(keywordsSet))
            {
                if (handlerSet[keywordsSet] == 2)
                {
                    generatorServer = true;
                }
            }

            return generatorServer;
        }

        internal void AllocateCommand(int keywordsSet, int handlerInstance)
        {
            if (rootCancel == -1)
            {
                handlerSet[keywordsSet] = handlerInstance;
            }
            else
            {
                handlerSet[keywordsSet] = rootCancel;
            }
        }

        internal override void ResolveIcon(int keywordsSet, string handlerInstance)
        {
            messageList[keywordsSet] = handlerInstance;
        }

        internal override int DisconnectMenuItem(char keywordsSet)
        {
            // Always returns -1, because this table has no lookup from a character back to a code.
            return -1;
        }

        internal override char[] DeleteVector(int keywordsSet)
        {
            string gitCloner = "";

            if (messageList.ContainsKey(keywordsSet))
            {
                gitCloner = messageList[keywordsSet];
            }

            // Code 0 mapped to a lone NUL character gives empty text instead.
            if (keywordsSet == 0)
            {
                if (gitCloner == "\0")
                {
                    gitCloner = "";
                }
            }

            // Null can reach here only if null was stored through ResolveIcon; it ends as an empty
            // array.
            if (gitCloner != null)
            {
                int archiveWindow = gitCloner.Length;

                // Only text of exactly one character is expanded; for example, a stored U+FB01
                // becomes "fi". Longer text that contains ligatures is returned unchanged.
                if (archiveWindow == 1)
                {
                    switch (gitCloner[0])
                    {
                        case 'ﬀ':
                            gitCloner = "ff";
                            break;

                        case 'ﬁ':
                            gitCloner = "fi";
                            break;

                        case 'ﬂ':
                            gitCloner = "fl";
                            break;

                        case 'ﬃ':
                            gitCloner = "ffi";
                            break;

                        case 'ﬄ':
                            gitCloner = "ffl";
                            break;

                        case 'ﬅ':
                            gitCloner = "ft";
                            break;

                        case 'ﬆ':
                            gitCloner = "st";
                            break;
                    }
                }
            }

            return gitCloner != null ? gitCloner.ToCharArray() : new char[0];
        }

        /// <summary>
        /// The byte conversion members return fixed null or 0 values here.
        /// </summary>
        internal override byte[] ViewActivator(string keywordsSet)
        {
            return null;
        }

        internal override int ViewActivator(string keywordsSet, byte[] handlerInstance, int wrapperCollection)
        {
            return 0;
        }

        internal override string DeployPackage(byte[] keywordsSet, int handlerInstance, int wrapperCollection)
        {
            return null;
        }
    }
}
