using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// <para>Outline stack container for the serialized data.</para>
    /// <para>Note: This class also partly supports deserialization.</para>
    /// </summary>
    internal class OutlineStack : ReferenceConverter
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal OutlineStack()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <returns>New object.</returns>
        internal static OutlineStack RebuildDevice(Stream stream)
        {
            long originPoint = stream.Position;
            OutlineStack output = new OutlineStack();

            output.lastQuery = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort changeToken = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort validEvent = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort[] contactMenuItem = new ushort[validEvent];
            ViewCollection.ReplaceVector(stream, contactMenuItem, 
                ref output.uriToken);

            if (changeToken > PaneManagerContextEditor.SaveLine(1629399))
            {
                long result = stream.Seek(originPoint + changeToken,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629403));
                output.logInitialized = PathAttribute.QuotePackage(stream);
            }

            output.lastGenerator = new ImageSerializer[validEvent][];

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629407);
                i < validEvent; i += (int)PaneManagerContextEditor.SaveLine(1629431))
            {
                if (contactMenuItem[i] > 
                    (uint)PaneManagerContextEditor.SaveLine(1629411))
                {
                    long documentsInstance = stream.Seek(
                        originPoint + contactMenuItem[i],
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(1629415));
                    ushort secondUri = ViewCollection.UpdateAddin(stream,
                        ref output.uriToken);
                    ushort[] magnetKeywords = new ushort[secondUri];
                    ViewCollection.ReplaceVector(stream, magnetKeywords,
                        ref output.uriToken);
                    output.lastGenerator[i] = new ImageSerializer[secondUri];

                    for (int j = 
                        (int)PaneManagerContextEditor.SaveLine(1629419);
                        j < secondUri; j += (int)PaneManagerContextEditor.
                            SaveLine(1629427))
                    {
                        long mapLength = stream.Seek(
                            originPoint + contactMenuItem[i] + magnetKeywords[j],
                            (SeekOrigin)PaneManagerContextEditor.SaveLine(1629423));
                        output.lastGenerator[i][j] = ImageSerializer.QuotePackage(stream);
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

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629435);
                i < indexList.Length; i += (int)PaneManagerContextEditor.SaveLine(1629559))
            {
                bool validPosition = PaneManagerContextEditor.SaveLine(1629439) != 0;
                int index = logInitialized.UncheckDockingPane(indexList[i]);

                if (index != PaneManagerContextEditor.SaveLine(1629443) && 
                    index < lastGenerator.Length)
                {
                    ImageSerializer[] testUri = lastGenerator[index];

                    for (int j = PaneManagerContextEditor.SaveLine(1629451);
                        testUri != null && j < testUri.Length; j += PaneManagerContextEditor.SaveLine(1629551))
                    {
                        ImageSerializer checkExpression = testUri[j];
                        int k = (int)PaneManagerContextEditor.SaveLine(1629455);
                        int posUri = i + (int)PaneManagerContextEditor.SaveLine(1629459);

                        for (; posUri < indexList.Length &&
                            k < checkExpression.ConnectMenuItem.Length; posUri++, 
                            k += (int)PaneManagerContextEditor.SaveLine(1629471))
                        {
                            if ((indexList[posUri] == 
                                checkExpression.ConnectMenuItem[k] ? 1 : 0) ==
                                    PaneManagerContextEditor.SaveLine(1629463))
                            {
                                break;
                            }
                        }

                        if (k == checkExpression.ConnectMenuItem.Length)
                        {
                            k = (int)PaneManagerContextEditor.SaveLine(1629479);
                            posUri = i - (int)PaneManagerContextEditor.SaveLine(1629483);

                            for (; posUri >= (int)PaneManagerContextEditor.
                                SaveLine(1629499) && k < checkExpression.SortComponent.Length; 
                                posUri--, k += (int)PaneManagerContextEditor.
                                    SaveLine(1629495))
                            {
                                if ((indexList[posUri] == 
                                    checkExpression.SortComponent[k] ? 1 : 0) ==
                                        PaneManagerContextEditor.SaveLine(1629487))
                                {
                                    break;
                                }
                            }

                            if (k == checkExpression.SortComponent.Length)
                            {
                                k = (int)PaneManagerContextEditor.SaveLine(1629507);
                                posUri = i + checkExpression.ConnectMenuItem.Length +
                                    (int)PaneManagerContextEditor.SaveLine(1629511);

                                for (; posUri < indexList.Length && 
                                    k < checkExpression.SelectEmulator.Length; posUri++, 
                                    k += (int)PaneManagerContextEditor.SaveLine(1629523))
                                {
                                    if ((indexList[posUri] == 
                                        checkExpression.SelectEmulator[k] ? 1 : 0) ==
                                            PaneManagerContextEditor.SaveLine(1629515))
                                    {
                                        break;
                                    }
                                }

                                if (k == checkExpression.SelectEmulator.Length)
                                {

                                    int[] testResult = checkExpression.RebuildDirectory;
                                    // Lookups replace only the glyphs they name; the rest are kept.
                                    ushort[] glyphs = new ushort[checkExpression.ConnectMenuItem.Length + 1];
                                    System.Array.Copy(indexList, i, glyphs, 0, glyphs.Length);

                                    for (k = (int)PaneManagerContextEditor.
                                        SaveLine(1629531); k < testResult.Length; 
                                        k += (int)PaneManagerContextEditor.
                                            SaveLine(1629543))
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

                                        int lcid = argIndex == 0 ? indexList[i] : 
                                            checkExpression.ConnectMenuItem[
                                                argIndex - 
                                                    PaneManagerContextEditor.SaveLine(1629539)];
                                        lcid = (FormatPlugin.LoadContext.
                                            InsertCondition[subIndex] as SymbolScope).
                                                NavigateGroup(lcid);
                                        glyphs[argIndex] = (ushort)lcid;
                                    }
                                    results.AddRange(glyphs);

                                    validPosition = 
                                        PaneManagerContextEditor.SaveLine(1629547) != 0;
                                    i += checkExpression.ConnectMenuItem.Length;
                                    break;
                                }
                            }
                        }
                    }
                }

                if ((validPosition ? 1 : 0) == PaneManagerContextEditor.SaveLine(1629555))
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
            return IconConverterContextEditor.NavigateXmlFile(179827);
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
        /// Clear activity property.
        /// </summary>
        internal ImageSerializer[][] ClearActivity
        {
            get { return lastGenerator; }
        }
        #endregion


        #region Private fields
        private PathAttribute logInitialized;
        private ImageSerializer[][] lastGenerator;
        #endregion
    }

}
