/*
 * Configures a GroupStack subclass from a token string that an AssistantScope returns for a fixed
 * key. Tokens starting with 't' or 'c' mark indices through EnableRegistry. The next value token
 * is then applied to the whole stack, to the marked indices, or to each marked pair. If the tokens
 * leave no overall value set, the constructor derives one from the versionInstance grid. The
 * boolean members then compare stored values against two of the TemplateToken strings.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Adds no fields. All state is inherited from GroupStack and set through its methods.
    /// </summary>
    internal sealed class ConnectionScope : GroupStack
    {
        internal ConnectionScope(int rootSyncObject, int childReason, byte uriLength)
            : base(rootSyncObject, childReason, uriLength)
        {
        }

        /// <summary>
        /// Builds the stack as the three-argument constructor does, then configures it from options
        /// that timerList supplies.
        /// </summary>
        internal ConnectionScope(int rootSyncObject, int childReason, byte uriLength, AssistantScope timerList)
            : base(rootSyncObject, childReason, uriLength)
        {
            string argList = timerList.FreeBitmap(TemplateToken.ListMethod(512267));

            // With no option string, the overall value is chosen by the CheckDatabase flag, and no
            // per-index values are set.
            if (argList == null)
            {
                if (timerList.CheckDatabase(TemplateToken.ListMethod(512278)))
                {
                    BatchBuildSelection(TemplateToken.ListMethod(512229));
                }
                else
                {
                    BatchBuildSelection(TemplateToken.ListMethod(512295));
                }
                return;
            }

            AspectStream.RegistryLoader argOldValue = new AspectStream.RegistryLoader(argList);
            string argOptions;
            // arg0 records which marker tokens came before the next value token: 0 for none, 1 for
            // 'c' only, 2 for 't' only, 3 for both. For example, the tokens "t…", "c…" and then a
            // value move arg0 from 0 to 2 to 3.
            byte arg0 = 0;
            bool[] arg4 = null;
            bool[] argAttempt = null;

            while (argOldValue.FormatAssembly())
            {
                // Tokens are lowercased, so the switch on the first character ignores case. An
                // empty token would make argOptions[0] throw IndexOutOfRangeException.
                argOptions = argOldValue.ShowControl().ToLower();

                switch (argOptions[0])
                {
                    case 'c':
                        // The 'c' flags are sized by fontMap. A second 'c' before a value token
                        // replaces the earlier flags.
                        argAttempt = EnableRegistry(argOptions, fontMap);
                        arg0 = arg0 == 2 ? (byte)3 : (byte)1;
                        break;

                    case 'r':
                    case 'd':
                    case 'e':
                        // A value token must match one of three TemplateToken strings, compared
                        // case-insensitively. Any other token starting with r, d or e throws.
                        if ((!argOptions.ToUpper().Equals(TemplateToken.ListMethod(512229).ToUpper())) && (!argOptions.ToUpper().Equals(TemplateToken.ListMethod(512250).ToUpper())) && (!argOptions.ToUpper().Equals(TemplateToken.ListMethod(512295).ToUpper())))
                            throw new ArgumentException(TemplateToken.ListMethod(512314) + argOptions);

                        // When the CheckDatabase flag is set, only the 512229 string is accepted
                        // as a value.
                        if (timerList.CheckDatabase(TemplateToken.ListMethod(512278)))
                        {
                            if (argOptions.ToUpper().Equals(TemplateToken.ListMethod(512250).ToUpper()) || argOptions.ToUpper().Equals(TemplateToken.ListMethod(512295).ToUpper()))
                                throw new ArgumentException(TemplateToken.ListMethod(512393));
                        }

                        // The value goes to BatchBuildSelection, InsertProcess, FormatDatabase or
                        // BatchBuildConfig, depending on which markers came before it. Loops run
                        // from the highest index down and skip indices whose flag is false.
                        if (arg0 == 0)
                        {
                            BatchBuildSelection(argOptions);
                        }
                        else if (arg0 == 2)
                        {
                            if (arg4 != null)
                            {
                                for (int i = arg4.Length - 1; i >= 0; i--)
                                {
                                    if (arg4[i])
                                    {
                                        InsertProcess(i, argOptions);
                                    }
                                }
                            }
                        }
                        else if (arg0 == 1)
                        {
                            if (argAttempt != null)
                            {
                                for (int j = argAttempt.Length - 1; j >= 0; j--)
                                {
                                    if (argAttempt[j])
                                    {
                                        FormatDatabase(j, argOptions);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With arg0 at 3, every pair of a set 't' flag and a set 'c' flag gets
                            // the value. For example, 't' flags set at 0 and 2 with a 'c' flag set
                            // at 1 produce calls for (2,1) and (0,1).
                            if (arg4 != null)
                            {
                                for (int j = arg4.Length - 1; j >= 0; j--)
                                {
                                    if (argAttempt != null)
                                    {
                                        for (int i = argAttempt.Length - 1; i >= 0; i--)
                                        {
                                            if ((arg4[j]) && (argAttempt[i]))
                                            {
                                                BatchBuildConfig(j, i, argOptions);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Resetting here makes markers apply only to the next value token. Markers
                        // that no value token follows are dropped when the loop ends.
                        arg0 = 0;
                        arg4 = null;
                        argAttempt = null;
                        break;

                    case 't':
                        // The 't' flags are sized by activeLine. The state moves to 3 if a 'c'
                        // token already came first.
                        arg4 = EnableRegistry(argOptions, activeLine);
                        arg0 = arg0 == 1 ? (byte)3 : (byte)2;
                        break;

                    default:
                        throw new ArgumentException(TemplateToken.ListMethod(512314) + argOptions);
                }
            }

            // This fallback runs only when no bare value token, and no earlier default, set the
            // overall value.
            if (ShowMemory() == null)
            {
                int argFxlen = 0;

                // Counts the zero cells in the rootSyncObject by childReason area of
                // versionInstance, using the constructor arguments rather than activeLine and
                // fontMap.
                for (int rootSyncObj = rootSyncObject - 1; rootSyncObj >= 0; rootSyncObj--)
                {
                    for (int ChildProceSs = childReason - 1; ChildProceSs >= 0; ChildProceSs--)
                    {
                        if (versionInstance[rootSyncObj][ChildProceSs] == 0)
                        {
                            argFxlen++;
                        }
                    }
                }

                // If any cell in that area is zero, the overall value falls back to the same
                // choice as when no options string exists.
                if (argFxlen != 0)
                {
                    if (timerList.CheckDatabase(TemplateToken.ListMethod(512278)))
                    {
                        BatchBuildSelection(TemplateToken.ListMethod(512229));
                    }
                    else
                    {
                        BatchBuildSelection(TemplateToken.ListMethod(512295));
                    }
                    return;
                }

                // With every cell nonzero, the value at (0,0) becomes the overall value. The
                // switch then clears the entries that carried it.
                BatchBuildSelection(PublishVector(0, 0));

                // The code in cell (0,0) picks what is cleared. Code 1 clears matching cells in
                // column 0, code 2 clears matching cells in row 0, and code 3 clears only the cell
                // itself plus an optionsID entry.
                switch (versionInstance[0][0])
                {
                    case 1:
                        for (int rootSyncObj = rootSyncObject - 1; rootSyncObj >= 0; rootSyncObj--)
                        {
                            if (versionInstance[rootSyncObj][0] == 1)
                            {
                                versionInstance[rootSyncObj][0] = 0;
                            }
                        }
                        windowMap[0] = null;
                        break;

                    case 2:
                        for (int ChildProceSs = childReason - 1; ChildProceSs >= 0; ChildProceSs--)
                        {
                            if (versionInstance[0][ChildProceSs] == 2)
                            {
                                versionInstance[0][ChildProceSs] = 0;
                            }
                        }
                        lastSyncObject[0] = null;
                        break;

                    case 3:
                        versionInstance[0][0] = 0;
                        optionsID[TemplateToken.ListMethod(510759)] = null;
                        break;
                }
            }
        }

        /// <summary>
        /// True only when the overall value equals the 512229 string and every versionInstance cell
        /// over activeLine by fontMap is zero. If ShowMemory returns null, the cast yields null and
        /// the Equals call throws NullReferenceException.
        /// </summary>
        internal bool UncheckDisk
        {
            get
            {
                if (((string)ShowMemory()).Equals(TemplateToken.ListMethod(512229)))
                {
                    for (int rootSyncObj = activeLine - 1; rootSyncObj >= 0; rootSyncObj--)
                    {
                        for (int childReason = fontMap - 1; childReason >= 0; childReason--)
                        {
                            if (versionInstance[rootSyncObj][childReason] != 0)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True when no cell's QuoteClient value equals the 512229 string. It is also true when
        /// activeLine or fontMap is zero, because the loops then do not run.
        /// </summary>
        internal bool ClosePackage
        {
            get
            {
                for (int rootSyncObj = activeLine - 1; rootSyncObj >= 0; rootSyncObj--)
                {
                    for (int childReason = fontMap - 1; childReason >= 0; childReason--)
                    {
                        if (((string)QuoteClient(rootSyncObj, childReason)).Equals(TemplateToken.ListMethod(512229)))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Compares the PublishVector value at the given indices with the 512250 string. A null
        /// value throws NullReferenceException rather than returning false.
        /// </summary>
        internal bool HideFile(int rootSyncObject, int childReason)
        {
            if (((string)PublishVector(rootSyncObject, childReason)).Equals(TemplateToken.ListMethod(512250)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same check as HideFile, but against the 512229 string, the same string that UncheckDisk
        /// and ClosePackage test.
        /// </summary>
        internal bool CheckAspect(int rootSyncObject, int childReason)
        {
            if (((string)PublishVector(rootSyncObject, childReason)).Equals(TemplateToken.ListMethod(512229)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
