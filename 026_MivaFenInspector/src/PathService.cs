using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// <para>Path service container for the serialized data.</para>
    /// <para>Note: This class also partly supports deserialization.</para>
    /// </summary>
    internal class PathService : ReferenceConverter
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal PathService()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <returns>New object.</returns>
        internal static PathService ViewActivity(Stream stream)
        {
            long originPoint = stream.Position;
            PathService output = new PathService();

            // count, array with offsets from the beginning of this object
            output.lastQuery = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort lockToken = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort[] validEvent = new ushort[lockToken];
            ViewCollection.ReplaceVector(stream, validEvent, 
                ref output.uriToken);
            output.firstKeywords = new PathAttribute[lockToken];
            // count, array with offsets from the beginning of this object
            ushort registerLength = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort[] propCommand = new ushort[registerLength];
            ViewCollection.ReplaceVector(stream, propCommand, 
                ref output.uriToken);
            output.outputInstance = new PathAttribute[registerLength];
            // count, array with offsets from the beginning of this object
            ushort actionInitialized = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort[] lastGenerator = new ushort[actionInitialized];
            ViewCollection.ReplaceVector(stream, lastGenerator, 
                ref output.uriToken);
            output.propStoreHandle = new PathAttribute[actionInitialized];
            ushort registerEnable = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            output.sessionMap = new int[registerEnable * 
                (int)PaneManagerContextEditor.SaveLine(1629759)];
            ViewCollection.HideDevice(stream, output.sessionMap, 
                ref output.uriToken);

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629763);
                i < lockToken; i += (int)PaneManagerContextEditor.SaveLine(1629775))
            {
                if (validEvent[i] > PaneManagerContextEditor.SaveLine(1629767))
                {
                    long result = stream.Seek(originPoint + validEvent[i],
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(1629771));
                    output.firstKeywords[i] = PathAttribute.QuotePackage(stream);
                }
            }

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629779);
                i < registerLength; i += (int)PaneManagerContextEditor.SaveLine(1629791))
            {
                if (propCommand[i] > PaneManagerContextEditor.SaveLine(1629783))
                {
                    long result = stream.Seek(originPoint + propCommand[i],
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(1629787));
                    output.outputInstance[i] = PathAttribute.QuotePackage(stream);
                }
            }

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629795);
                i < actionInitialized; i += (int)PaneManagerContextEditor.SaveLine(1629807))
            {
                if (lastGenerator[i] > PaneManagerContextEditor.SaveLine(1629799))
                {
                    long result = stream.Seek(originPoint + lastGenerator[i],
                        (SeekOrigin)PaneManagerContextEditor.SaveLine(1629803));
                    output.propStoreHandle[i] = PathAttribute.QuotePackage(stream);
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

            for (int i = (int)PaneManagerContextEditor.
                SaveLine(1629811); i < indexList.Length; i += 
                    (int)PaneManagerContextEditor.SaveLine(1629923))
            {
                bool validPosition = PaneManagerContextEditor.SaveLine(1629815) != 0;

                int checkLength = PaneManagerContextEditor.SaveLine(1629819);
                int posUri = i;
                for (; posUri < indexList.Length && checkLength < 
                    outputInstance.Length; posUri++, checkLength++)
                {
                    if (outputInstance[checkLength].UncheckDockingPane(indexList[posUri]) ==
                        PaneManagerContextEditor.SaveLine(1629823))
                    {
                        break;
                    }
                }

                if (checkLength == outputInstance.Length)
                {
                    checkLength = PaneManagerContextEditor.SaveLine(1629839);
                    posUri = i - PaneManagerContextEditor.SaveLine(1629843);

                    for (; posUri >= PaneManagerContextEditor.SaveLine(1629859) && 
                        checkLength < firstKeywords.Length; posUri--, checkLength++)
                    {
                        if (firstKeywords[checkLength].UncheckDockingPane(
                            indexList[posUri]) == PaneManagerContextEditor.SaveLine(1629847))
                        {
                            break;
                        }
                    }

                    if (checkLength == firstKeywords.Length)
                    {
                        posUri = i + outputInstance.Length;
                        checkLength = PaneManagerContextEditor.SaveLine(1629867);

                        for (; posUri < indexList.Length && checkLength < propStoreHandle.Length; 
                            posUri++, checkLength++)
                        {
                            if (propStoreHandle[checkLength].
                                UncheckDockingPane(indexList[posUri]) ==
                                    PaneManagerContextEditor.SaveLine(1629871))
                            {
                                break;
                            }
                        }

                        if (checkLength == propStoreHandle.Length)
                        {
                            ushort[] glyphs = new ushort[outputInstance.Length];
                            Array.Copy(indexList, i, glyphs, 0, glyphs.Length);

                            checkLength = (int)PaneManagerContextEditor.
                                SaveLine(1629891);

                            for (; checkLength < sessionMap.Length; 
                                checkLength += (int)PaneManagerContextEditor.
                                    SaveLine(1629907))
                            {
                                int offPosUri = sessionMap[checkLength] &
                                    (int)PaneManagerContextEditor.SaveLine(1629895);
                                int index = sessionMap[checkLength + 
                                    (int)PaneManagerContextEditor.
                                        SaveLine(1629899)] &
                                    (int)PaneManagerContextEditor.
                                        SaveLine(1629903);
 
                                if (offPosUri < 0 || offPosUri >= glyphs.Length)
                                {
                                    continue;
                                }

                                int lcid = glyphs[offPosUri];

                                lcid = (FormatPlugin.LoadContext.InsertCondition[
                                    index] as SymbolScope).NavigateGroup(lcid);

                                glyphs[offPosUri] = (ushort)lcid;
                            }

                            results.AddRange(glyphs);

                            validPosition = PaneManagerContextEditor.SaveLine(1629911) != 0;
                            i = i + outputInstance.Length -
                                PaneManagerContextEditor.SaveLine(1629915);
                        }
                    }
                }

                if ((validPosition ? 1 : 0) == PaneManagerContextEditor.SaveLine(1629919))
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
            return outputInstance[
                PaneManagerContextEditor.SaveLine(1629927)].ReplaceStream(index);
        }

        /// <summary>
        /// Returns a string representation(the name of the container).
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return IconConverterContextEditor.NavigateXmlFile(179965);
        }
        #endregion


        #region Properties

        /// <summary>
        /// Disable aspect property.
        /// </summary>
        internal PathAttribute[] DisableAspect
        {
            get { return firstKeywords; }
        }

        /// <summary>
        /// Join menu property.
        /// </summary>
        internal PathAttribute[] JoinMenu
        {
            get { return outputInstance; }
        }

        /// <summary>
        /// Save process property.
        /// </summary>
        internal PathAttribute[] SaveProcess
        {
            get { return propStoreHandle; }
        }

        /// <summary>
        /// Rebuild directory property.
        /// </summary>
        internal int[] RebuildDirectory
        {
            get { return sessionMap; }
        }
        #endregion


        #region Private fields

        private PathAttribute[] firstKeywords;
        private PathAttribute[] outputInstance;
        private PathAttribute[] propStoreHandle;
        private int[] sessionMap;
        #endregion
    }
}
