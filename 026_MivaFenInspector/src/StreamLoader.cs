using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// <para>Stream loader container for the serialized data.</para>
    /// <para>Note: This class also partly supports deserialization.</para>
    /// </summary>
    internal class StreamLoader : ReferenceConverter
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal StreamLoader()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <returns>New object.</returns>
        internal static StreamLoader UnregisterDomain(Stream stream)
        {
            long originPoint = stream.Position;
            StreamLoader output = new StreamLoader();

            output.lastQuery = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort changeToken = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort index = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort dataEntries = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort lastDialog = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort validEvent = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort[] contactMenuItem = new ushort[validEvent];
            ViewCollection.ReplaceVector(stream, contactMenuItem, 
                ref output.uriToken);

            if (changeToken > PaneManagerContextEditor.SaveLine(1629563))
            {
                stream.Seek(originPoint + changeToken,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629567));
                output.logInitialized = PathAttribute.QuotePackage(stream);
            }

            if (index > PaneManagerContextEditor.SaveLine(1629571))
            {
                long result = stream.Seek(originPoint + index,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629575));
                output.firstUri = DialogContext.QuotePackage(stream);
            }

            if (dataEntries > PaneManagerContextEditor.SaveLine(1629579))
            {
                long secondNames = stream.Seek(originPoint + dataEntries,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629583));
                output.previousNames = DialogContext.QuotePackage(stream);
            }

            if (lastDialog > PaneManagerContextEditor.SaveLine(1629587))
            {
                stream.Seek(originPoint + lastDialog,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629591));
                output.timerInitialized = DialogContext.QuotePackage(stream);
            }

            output.optionsMap = new DialogQueue[validEvent][];

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629595);
                i < validEvent; i += (int)PaneManagerContextEditor.SaveLine(1629619))
            {
                if (contactMenuItem[i] > 
                    (uint)PaneManagerContextEditor.SaveLine(1629599))
                {
                    long documentsInstance = stream.Seek(
                        originPoint + contactMenuItem[i],
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(1629603));
                    ushort secondUri = ViewCollection.UpdateAddin(stream,
                        ref output.uriToken);
                    ushort[] magnetKeywords = new ushort[secondUri];
                    ViewCollection.ReplaceVector(stream, magnetKeywords,
                        ref output.uriToken);
                    output.optionsMap[i] = new DialogQueue[secondUri];

                    for (int j = 
                        (int)PaneManagerContextEditor.SaveLine(1629607);
                        j < secondUri; j += (int)PaneManagerContextEditor.
                            SaveLine(1629615))
                    {
                        long mapLength = stream.Seek(
                            originPoint + contactMenuItem[i] + magnetKeywords[j],
                            (SeekOrigin)PaneManagerContextEditor.SaveLine(1629611));
                        output.optionsMap[i][j] = DialogQueue.QuotePackage(stream);
                    }
                }
            }

            return output;
        }


        /// <summary>
        /// Get the updated list with changed indexes.
        /// </summary>
        /// <param name="indexList">Original index list.</param>
        /// <returns>Updated index list.</returns>
        internal override ushort[] RebuildTreeNode(
            params ushort[] indexList)
        {
            List<ushort> results = new List<ushort>(indexList.Length);

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629623);
                i < indexList.Length; i += (int)PaneManagerContextEditor.SaveLine(1629755))
            {
                bool validPosition = PaneManagerContextEditor.SaveLine(1629627) != 0;
                int index = logInitialized.UncheckDockingPane(indexList[i]);

                if (index != PaneManagerContextEditor.SaveLine(1629631))
                {
                    index = previousNames.ProcessForm(indexList[i]);

                    if (index != PaneManagerContextEditor.SaveLine(1629639) && 
                        index < optionsMap.Length)
                    {
                        DialogQueue[] testUri = optionsMap[index];

                        for (int j = PaneManagerContextEditor.SaveLine(1629647);
                            testUri != null && j < testUri.Length; j += PaneManagerContextEditor.SaveLine(1629747))
                        {
                            DialogQueue checkExpression = testUri[j];
                            int k = (int)PaneManagerContextEditor.SaveLine(1629651);
                            int posUri = i + (int)PaneManagerContextEditor.SaveLine(1629655);

                            for (; posUri < indexList.Length &&
                                k < checkExpression.ConnectMenuItem.Length; posUri++, 
                                k += (int)PaneManagerContextEditor.SaveLine(1629667))
                            {
                                index = previousNames.ProcessForm(
                                    indexList[posUri]);

                                if ((index == 
                                    checkExpression.ConnectMenuItem[k] ? 1 : 0) ==
                                        PaneManagerContextEditor.SaveLine(1629659))
                                {
                                    break;
                                }
                            }

                            if (k == checkExpression.ConnectMenuItem.Length)
                            {
                                k = (int)PaneManagerContextEditor.SaveLine(1629675);
                                posUri = i - (int)PaneManagerContextEditor.SaveLine(1629679);

                                for (; posUri >= (int)PaneManagerContextEditor.
                                    SaveLine(1629695) && k < checkExpression.SortComponent.Length; 
                                    posUri--, k += (int)PaneManagerContextEditor.
                                        SaveLine(1629691))
                                {
                                    index = firstUri.ProcessForm(
                                        indexList[posUri]);

                                    if ((index == 
                                        checkExpression.SortComponent[k] ? 1 : 0) ==
                                            PaneManagerContextEditor.SaveLine(1629683))
                                    {
                                        break;
                                    }
                                }

                                if (k == checkExpression.SortComponent.Length)
                                {
                                    k = (int)PaneManagerContextEditor.SaveLine(1629703);
                                    posUri = i + checkExpression.ConnectMenuItem.Length +
                                        (int)PaneManagerContextEditor.SaveLine(1629707);

                                    for (; posUri < indexList.Length && 
                                        k < checkExpression.SelectEmulator.Length; posUri++, 
                                        k += (int)PaneManagerContextEditor.SaveLine(1629719))
                                    {
                                        index = timerInitialized.ProcessForm(
                                            indexList[posUri]);

                                        if ((index == 
                                            checkExpression.SelectEmulator[k] ? 1 : 0) ==
                                                PaneManagerContextEditor.SaveLine(1629711))
                                        {
                                            break;
                                        }
                                    }

                                    if (k == checkExpression.SelectEmulator.Length)
                                    {

                                        int[] testResult = checkExpression.RebuildDirectory;

                                        ushort[] glyphs = indexList.Skip(i).Take(checkExpression.ConnectMenuItem.Length + 1).ToArray();

                                        for (k = (int)PaneManagerContextEditor.
                                            SaveLine(1629727); k < testResult.Length; 
                                            k += (int)PaneManagerContextEditor.
                                                SaveLine(1629739))
                                        {
                                            if (k + 1 >= testResult.Length)
                                            {
                                                break;
                                            }

                                            int argIndex = testResult[k];
                                            int subIndex = testResult[k + 1];

                                            if (argIndex < 0 || argIndex > 
                                                checkExpression.ConnectMenuItem.Length)
                                            {
                                                continue;
                                            }

                                            int lcid = glyphs[argIndex];
                                            lcid = (FormatPlugin.LoadContext.
                                                InsertCondition[subIndex] as SymbolScope).
                                                    NavigateGroup(lcid);
                                            glyphs[argIndex] = (ushort)lcid;
                                        }

                                        results.AddRange(glyphs);

                                        validPosition = 
                                            PaneManagerContextEditor.SaveLine(1629743) != 0;
                                        i += checkExpression.ConnectMenuItem.Length;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if ((validPosition ? 1 : 0) == PaneManagerContextEditor.SaveLine(1629751))
                {
                    results.Add(indexList[i]);
                }
            }

            return results.ToArray();
        }


        /// <summary>
        /// Check whether the current container modifies the supplied block index.
        /// </summary>
        /// <param name="index">Block index.</param>
        /// <returns>True / false.</returns>
        internal override bool ReplaceStream(int index)
        {
            return logInitialized != null && logInitialized.ReplaceStream(index);
        }
        
        /// <summary>
        /// Returns a string representation (the name of the container).
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return IconConverterContextEditor.NavigateXmlFile(179896);
        }
        #endregion


        #region Properties
        /// <summary>
        /// Save toolbar property.
        /// </summary>
        internal PathAttribute SaveToolbar
        {
            get { return logInitialized; }
        }

        /// <summary>
        /// Increase directory property.
        /// </summary>
        internal DialogContext IncreaseDirectory
        {
            get { return firstUri; }
        }

        /// <summary>
        /// Unregister action property.
        /// </summary>
        internal DialogContext UnregisterAction
        {
            get { return previousNames; }
        }

        /// <summary>
        /// Build function property.
        /// </summary>
        internal DialogContext BuildFunction
        {
            get { return timerInitialized; }
        }

        /// <summary>
        /// Find vector property.
        /// </summary>
        internal DialogQueue[][] FindVector
        {
            get { return optionsMap; }
        }
        #endregion


        #region Private fields
        private PathAttribute logInitialized;
        private DialogContext firstUri;
        private DialogContext previousNames;
        private DialogContext timerInitialized;
        private DialogQueue[][] optionsMap;
        #endregion
    }

}
