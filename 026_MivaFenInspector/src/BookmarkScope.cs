/*
 * Reads one object out of an offset-indexed byte block and turns it into outline shapes collected
 * in a SelectionContext. ReplaceFile finds the object's byte range through the offset table, reads
 * a signed count and sends positive counts to ReadSimpleShape and the rest to ReadCompoundShape.
 * ReadCompoundShape reads component records and calls back into either reader for each referenced
 * object, passing a per-component PartitionCollection transform. ReadSimpleShape decodes point
 * flags and delta coordinates, and CreateShape converts them into path calls on a
 * TreeNodeAttribute. The scratch buffer and the set of objects being expanded are shared by all
 * these calls, so an instance serves one read at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    internal class BookmarkScope
    {
        /// <summary>
        /// Scratch buffer handed to every ProjectDesigner read. It is sized once in the constructor
        /// and reused by nested reads, which works because each value is taken out of it before the
        /// next read.
        /// </summary>
        private byte[] m_Buffer;
        /// <summary>
        /// Supplies the offset table, the source bytes and the width table through ExtractWindow,
        /// and the CloseMemory divisor used to build the transforms.
        /// </summary>
        private DockingPaneAttribute layout;
        /// <summary>
        /// Indices of compound objects whose components are being expanded right now.
        /// ReadCompoundShape consults it so that an object whose components lead back to itself is
        /// not expanded again.
        /// </summary>
        private HashSet<int> m_ActiveObjects = new HashSet<int>();

        /// <summary>
        /// Only stores the layout and allocates the scratch buffer. No tables are read until
        /// ReplaceFile is called.
        /// </summary>
        internal BookmarkScope(DockingPaneAttribute layout)
        {
            this.layout = layout;
            m_Buffer = new byte[ConfigSetDomainLoader.ReplaceFile(1055130)];
        }

        /// <summary>
        /// Returns a SelectionContext whose CloneDialog list holds the shapes read for objectIndex,
        /// with the placement and scaling transform applied. Any exception is swallowed, so a bad
        /// index or bad data gives an empty or partly filled context instead of an error.
        /// </summary>
        internal SelectionContext ReplaceFile(int objectIndex, bool bIgnoreScaling, double dScalingFactor)
        {
            SelectionContext selectionContext = new SelectionContext();

            try
            {
                // Each call looks the tables up again through layout.ExtractWindow, so changes to
                // the tables between calls are picked up.
                DeploymentType offsetTable = layout.ExtractWindow.SelectToolbox(ConfigSetDomainLoader.ReplaceFile(1054370)) as DeploymentType;
                uint[] arrOffsets = offsetTable.BatchBuildSelection;

                // The source bytes are wrapped in a MemoryStream so the readers can seek freely to
                // any object offset.
                BuilderCollection sourceData = layout.ExtractWindow.SelectToolbox(ConfigSetDomainLoader.ReplaceFile(1054374)) as BuilderCollection;
                MemoryStream msSource = new MemoryStream(sourceData.ChangeProject);

                // The index counts as valid only when it is at or above the lower bound, the
                // offset table exists, and enough entries follow it for the end-offset lookup to
                // stay inside the table.
                bool bValid = ConfigSetDomainLoader.ReplaceFile(1054386) != 0;
                if (objectIndex >= ConfigSetDomainLoader.ReplaceFile(1054378) && null != arrOffsets)
                {
                    bValid = objectIndex < arrOffsets.Length - ConfigSetDomainLoader.ReplaceFile(1054382);
                }

                if (bValid)
                {
                    // Take first offset as the offset of explored object,
                    // and second offset as the end of explored object.
                    uint uObjectOffset = arrOffsets[objectIndex];
                    // The object's byte range runs from its own offset to the following table
                    // entry, so an object's size is the difference of two neighbouring entries.
                    uint uObjectEndOffset = arrOffsets[objectIndex + ConfigSetDomainLoader.ReplaceFile(1054390)];

                    // For example, offsets 400 and 520 give a length of 120. Objects whose length
                    // does not exceed the threshold hold no data, and the context is returned
                    // empty.
                    if (uObjectEndOffset - uObjectOffset > (uint)ConfigSetDomainLoader.ReplaceFile(1054394))
                    {
                        // Set position of original object.
                        msSource.Seek(arrOffsets[objectIndex], (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1054398));

                        // The stream now sits just past the count. ReadCompoundShape depends on
                        // this, because it starts by skipping header values from the current
                        // position without seeking.
                        short iContourCount = ProjectDesigner.CopyDeployment(msSource, m_Buffer);

                        // The base transform is built before any shape is read, but it is applied
                        // only at the end of this method to everything that was collected.
                        PartitionCollection transform = new PartitionCollection(
                            ConfigSetDomainLoader.DetachDirectory(1054402) / layout.CloseMemory,
                            ConfigSetDomainLoader.DetachDirectory(1054410),
                            ConfigSetDomainLoader.DetachDirectory(1054418),
                            ConfigSetDomainLoader.DetachDirectory(1054426) / layout.CloseMemory,
                            ConfigSetDomainLoader.DetachDirectory(1054434),
                            ConfigSetDomainLoader.DetachDirectory(1054442));

                        // When bIgnoreScaling is set, the fixed flag decides on its own. Otherwise
                        // scaling happens only when dScalingFactor is above the threshold.
                        bool bScale = bIgnoreScaling
                            ? ConfigSetDomainLoader.ReplaceFile(1054458) != 0
                            : dScalingFactor > ConfigSetDomainLoader.DetachDirectory(1054450);

                        if (bScale)
                        {
                            ActivatorQueue widths = layout.ExtractWindow.EditMenuItem;

                            // An entry exists only if the index falls inside widths.ViewPackage.
                            // Indices past its end skip the width adjustment.
                            bool bHasWidth = widths == null
                                ? ConfigSetDomainLoader.ReplaceFile(1054462) != 0
                                : objectIndex < widths.ViewPackage.Length;

                            if (bHasWidth)
                            {
                                int iWidth = widths.ViewPackage[objectIndex];
                                if (iWidth > ConfigSetDomainLoader.ReplaceFile(1054466))
                                {
                                    // With a factor of 600 and a width of 500, UnregisterComponent
                                    // becomes 100 / CloseMemory. With a width of 800, ClearFile is
                                    // multiplied by 600 / 800 = 0.75. Non-positive widths leave
                                    // the transform as built.
                                    if (iWidth < dScalingFactor)
                                    {
                                        transform.UnregisterComponent = (dScalingFactor - iWidth) / layout.CloseMemory;
                                    }
                                    else
                                    {
                                        transform.ClearFile = transform.ClearFile * dScalingFactor / iWidth;
                                    }
                                }
                            }
                        }

                        // A count above the threshold marks an object that is read directly. Any
                        // other count marks an object made of components.
                        if (iContourCount > ConfigSetDomainLoader.ReplaceFile(1054470))
                        {
                            // ReadSimpleShape seeks to the object's offset on its own, so this
                            // repositioning does not decide where it starts reading.
                            msSource.Seek(ConfigSetDomainLoader.ReplaceFile(1054474), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1054478));
                            ReadSimpleShape(msSource, arrOffsets, objectIndex, selectionContext, null);
                        }
                        else
                        {
                            // The top-level index is placed in the guard set before expansion, so
                            // a component that refers straight back to this object is skipped. The
                            // set is cleared afterwards so the next call starts empty.
                            m_ActiveObjects.Clear();
                            m_ActiveObjects.Add(objectIndex);
                            ReadCompoundShape(msSource, arrOffsets, selectionContext, null);
                            m_ActiveObjects.Clear();
                        }

                        // Both readers are called with a null transform at this level. The base
                        // transform therefore reaches every shape here, including those produced
                        // by nested components.
                        for (int iIndex = ConfigSetDomainLoader.ReplaceFile(1054482); iIndex < selectionContext.CloneDialog.Count; iIndex += ConfigSetDomainLoader.ReplaceFile(1054486))
                        {
                            selectionContext.CloneDialog[iIndex].UpdateEmulator(transform);
                        }
                    }
                }
            }
            catch
            {
            }

            // Shapes added before an exception remain in the returned context.
            return selectionContext;
        }

        /// <summary>
        /// Decodes one directly stored object: a header, contour end-point indices, an instruction
        /// block that is skipped, point flags with run-length repeats, and then all X deltas
        /// followed by all Y deltas. The decoded points are transformed when a transform is given
        /// and then passed to CreateShape. Each failed check returns without adding anything.
        /// </summary>
        private void ReadSimpleShape(Stream msSource,
            uint[] arrOffsets,
            int objectIndex,
            SelectionContext selectionContext,
            PartitionCollection transform)
        {
            // Protect from invalid argument.
            bool bInvalid = objectIndex < ConfigSetDomainLoader.ReplaceFile(1054490)
                ? ConfigSetDomainLoader.ReplaceFile(1054498) != 0
                : (objectIndex < arrOffsets.Length ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1054494);

            // A negative index or one past the table ends the read before any array access.
            if (bInvalid)
            {
                return;
            }

            // The same neighbouring-entry rule as in ReplaceFile is used, so a component pointing
            // at an empty object adds nothing.
            uint uObjectOffset = arrOffsets[objectIndex];
            uint uObjectEndOffset = arrOffsets[objectIndex + ConfigSetDomainLoader.ReplaceFile(1054502)];

            bool bHasData = uObjectEndOffset - uObjectOffset > (uint)ConfigSetDomainLoader.ReplaceFile(1054506);
            if ((bHasData ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1054510))
            {
                return;
            }

            // Set position of original object.
            msSource.Seek(arrOffsets[objectIndex], (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1054514));

            // The count is read again here because this method always seeks to the object's start
            // itself.
            short iContourCount = ProjectDesigner.CopyDeployment(msSource, m_Buffer);

            // Counts at or below the lower bound, and counts above the upper bound, are rejected.
            // The upper bound also caps the size of arrEndPoints allocated below.
            if (iContourCount <= ConfigSetDomainLoader.ReplaceFile(1054518)
                ? ConfigSetDomainLoader.ReplaceFile(1054526) != 0
                : iContourCount > ConfigSetDomainLoader.ReplaceFile(1054522))
            {
                return;
            }

            // Skip the four header values.
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);
            // The header values are read only to move the stream forward. Their values are
            // discarded.
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);

            // Extra points get their own slots in arrPoints after the decoded points. The arrays
            // below are sized with room for them.
            PageOptions[] arrExtraPoints = new PageOptions[ConfigSetDomainLoader.ReplaceFile(1054530)];
            arrExtraPoints[ConfigSetDomainLoader.ReplaceFile(1054534)] = new PageOptions();
            arrExtraPoints[ConfigSetDomainLoader.ReplaceFile(1054538)] = new PageOptions();
            arrExtraPoints[ConfigSetDomainLoader.ReplaceFile(1054542)] = new PageOptions();
            arrExtraPoints[ConfigSetDomainLoader.ReplaceFile(1054546)] = new PageOptions();

            int iIndex = ConfigSetDomainLoader.ReplaceFile(1054550);

            // Each entry is the index of the last point of one contour, so the final entry decides
            // the total number of points.
            ushort[] arrEndPoints = new ushort[iContourCount];

            iIndex = ConfigSetDomainLoader.ReplaceFile(1054554);
            while (iIndex < iContourCount)
            {
                // End points are read as unsigned values, so CreateShape can use them directly as
                // indices into arrPoints.
                arrEndPoints[iIndex] = ProjectDesigner.ClearFile(msSource, m_Buffer);
                iIndex += ConfigSetDomainLoader.ReplaceFile(1054558);
            }

            // Skip the instructions.
            int iInstructionLength = ProjectDesigner.ClearFile(msSource, m_Buffer);
            // The instruction bytes are skipped with a seek of the length just read. The flags
            // that follow begin immediately after them.
            msSource.Seek(iInstructionLength, (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1054562));

            // The point count comes from the last contour's end index, so the arrays below match
            // the data whatever the number of contours.
            int iPointCount = arrEndPoints[arrEndPoints.Length - ConfigSetDomainLoader.ReplaceFile(1054566)] + ConfigSetDomainLoader.ReplaceFile(1054570);

            // The extra slots in arrPoints and arrFlags receive the extra points copied in after
            // decoding.
            PageOptions[] arrPoints = new PageOptions[iPointCount + ConfigSetDomainLoader.ReplaceFile(1054574)];
            byte[] arrFlags = new byte[iPointCount + ConfigSetDomainLoader.ReplaceFile(1054578)];

            iIndex = ConfigSetDomainLoader.ReplaceFile(1054582);

            byte flag;
            byte repeatCount;
            // One flag byte is read per point, unless a repeat marker tells the code to copy the
            // same flag onto the following points.
            while (iIndex < iPointCount)
            {
                flag = (byte)ProjectDesigner.LoadDirectory(msSource);
                arrFlags[iIndex] = flag;
                arrPoints[iIndex] = new PageOptions();

                if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054586)) == ConfigSetDomainLoader.ReplaceFile(1054590))
                {
                    // The flag is repeated for the following points.
                    repeatCount = (byte)ProjectDesigner.LoadDirectory(msSource);

                    // The repeat count comes from the stream, so the loop checks it against
                    // iPointCount. A count that runs past the last point is used up without
                    // writing past the arrays.
                    while (repeatCount > ConfigSetDomainLoader.ReplaceFile(1054602))
                    {
                        iIndex += ConfigSetDomainLoader.ReplaceFile(1054594);

                        // Past the last point the repeats are still counted down and consumed, but
                        // no array entry is written.
                        if (iIndex < iPointCount)
                        {
                            arrFlags[iIndex] = flag;
                            arrPoints[iIndex] = new PageOptions();
                        }

                        repeatCount = (byte)(repeatCount - ConfigSetDomainLoader.ReplaceFile(1054598));
                    }
                }

                iIndex += ConfigSetDomainLoader.ReplaceFile(1054606);
            }

            // X values are read for every point before any Y value, because the stream stores them
            // in two separate runs. The Y pass must therefore come after this one.
            int iOffset = ConfigSetDomainLoader.ReplaceFile(1054610);
            int iAccumOffset = ConfigSetDomainLoader.ReplaceFile(1054614);
            iIndex = ConfigSetDomainLoader.ReplaceFile(1054618);

            while (iIndex < iPointCount)
            {
                iOffset = ConfigSetDomainLoader.ReplaceFile(1054622);

                // Each point's flag picks the delta form: a single unsigned byte with its sign
                // taken from another flag bit, a signed short, or no stored value, in which case
                // the delta keeps its initial value.
                if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054626)) > ConfigSetDomainLoader.ReplaceFile(1054630))
                {
                    iOffset = ProjectDesigner.LoadDirectory(msSource);

                    if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054634)) == ConfigSetDomainLoader.ReplaceFile(1054638))
                    {
                        iOffset = -iOffset;
                    }
                }
                else if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054642)) == ConfigSetDomainLoader.ReplaceFile(1054646))
                {
                    iOffset = ProjectDesigner.CopyDeployment(msSource, m_Buffer);
                }

                // Values are stored as deltas and turned into absolute positions by a running sum.
                // Deltas 10, -3 and 5 add 10, 7 and 12 to the starting value.
                iAccumOffset = iAccumOffset + iOffset;

                arrPoints[iIndex].ReplaceFile = iAccumOffset;
                // The flag is masked in place. The Y pass and CreateShape both see only the masked
                // value, so this mask must keep every bit they test.
                arrFlags[iIndex] = (byte)(arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054650));
                iIndex += ConfigSetDomainLoader.ReplaceFile(1054654);
            }

            iOffset = ConfigSetDomainLoader.ReplaceFile(1054658);
            iAccumOffset = ConfigSetDomainLoader.ReplaceFile(1054662);
            iIndex = ConfigSetDomainLoader.ReplaceFile(1054666);

            // Same decoding as the X pass, applied to the Y run and accumulated separately from a
            // fresh running sum.
            while (iIndex < iPointCount)
            {
                iOffset = ConfigSetDomainLoader.ReplaceFile(1054670);

                if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054674)) > ConfigSetDomainLoader.ReplaceFile(1054678))
                {
                    iOffset = ProjectDesigner.LoadDirectory(msSource);

                    if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054682)) == ConfigSetDomainLoader.ReplaceFile(1054686))
                    {
                        iOffset = -iOffset;
                    }
                }
                else if ((arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054690)) == ConfigSetDomainLoader.ReplaceFile(1054694))
                {
                    iOffset = ProjectDesigner.CopyDeployment(msSource, m_Buffer);
                }

                iAccumOffset = iAccumOffset + iOffset;

                // Y values go into UnregisterDirectory, the same field CreateShape reads as the Y
                // coordinate.
                arrPoints[iIndex].UnregisterDirectory = iAccumOffset;
                arrFlags[iIndex] = (byte)(arrFlags[iIndex] & ConfigSetDomainLoader.ReplaceFile(1054698));
                iIndex += ConfigSetDomainLoader.ReplaceFile(1054702);
            }

            // Append the extra points after the read ones.
            Array.Copy(arrExtraPoints, ConfigSetDomainLoader.ReplaceFile(1054706), arrPoints, iPointCount, ConfigSetDomainLoader.ReplaceFile(1054710));
            // From here on iPointCount includes the extra points, so the shift and the transform
            // below cover them too.
            iPointCount += ConfigSetDomainLoader.ReplaceFile(1054714);

            // When the extra point's ReplaceFile value passes this test, it becomes a horizontal
            // shift subtracted from every point's X value.
            if ((arrExtraPoints[ConfigSetDomainLoader.ReplaceFile(1054718)].ReplaceFile == ConfigSetDomainLoader.DetachDirectory(1054722) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1054730))
            {
                double dShift = arrExtraPoints[ConfigSetDomainLoader.ReplaceFile(1054734)].ReplaceFile;

                iIndex = ConfigSetDomainLoader.ReplaceFile(1054738);
                while (iIndex < iPointCount)
                {
                    arrPoints[iIndex].ReplaceFile = arrPoints[iIndex].ReplaceFile - dShift;
                    iIndex += ConfigSetDomainLoader.ReplaceFile(1054742);
                }
            }

            // Components receive their own transform here, which is applied to the raw points
            // before the outline is built. Top-level objects get theirs later in ReplaceFile.
            if (null != transform)
            {
                transform.GenerateEmulator(arrPoints);
            }

            // Protect from garbage source files.
            try
            {
                // An exception while building the outline drops only this shape. Shapes already in
                // selectionContext stay.
                TreeNodeAttribute shape = CreateShape(arrEndPoints, arrPoints, arrFlags);
                selectionContext.CloneDialog.Add(shape);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every component record of a compound object first, then visits each referenced
        /// object with a transform built from that record, combined with the parent transform. Each
        /// component object is handled by ReadSimpleShape, or by this method again for nested
        /// compounds, while m_ActiveObjects keeps an object from being expanded inside itself.
        /// Expects the stream to be just past the object's count.
        /// </summary>
        private void ReadCompoundShape(Stream msSource, uint[] arrOffsets, SelectionContext selectionContext, PartitionCollection transform)
        {
            NodeLoader component = null;
            ushort componentFlags = (ushort)ConfigSetDomainLoader.ReplaceFile(1054746);
            List<NodeLoader> lstComponents = new List<NodeLoader>();

            // Skip the four header values.
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);
            // These values are only skipped to reach the first component record.
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);
            ProjectDesigner.CopyDeployment(msSource, m_Buffer);

            do
            {
                // Each record starts with its flags and a referenced object index. A flag bit
                // marks whether another record follows, so the do-while always reads at least one
                // record.
                component = new NodeLoader();
                lstComponents.Add(component);

                // Flags are kept in logID, so the second loop can pick the transform form without
                // going back to the stream.
                componentFlags = ProjectDesigner.ClearFile(msSource, m_Buffer);
                component.logID = componentFlags;
                component.firstContainer = ProjectDesigner.ClearFile(msSource, m_Buffer);
                component.windowList = ConfigSetDomainLoader.DetachDirectory(1054750);
                component.idCache = ConfigSetDomainLoader.DetachDirectory(1054758);

                // One flag bit selects the argument size: two shorts, or two signed bytes widened
                // to short.
                if ((componentFlags & ConfigSetDomainLoader.ReplaceFile(1054766)) == ConfigSetDomainLoader.ReplaceFile(1054770))
                {
                    component.nodeInstance = ProjectDesigner.CopyDeployment(msSource, m_Buffer);
                    component.valuesID = ProjectDesigner.CopyDeployment(msSource, m_Buffer);
                }
                else
                {
                    component.nodeInstance = (sbyte)ProjectDesigner.LoadDirectory(msSource);
                    component.valuesID = (sbyte)ProjectDesigner.LoadDirectory(msSource);
                }

                // At most one scale form is read. It is a single value used for both axes, two
                // separate axis values, or four values filling the whole 2-by-2 matrix. With none,
                // the default scales set above remain.
                if ((componentFlags & ConfigSetDomainLoader.ReplaceFile(1054774)) == ConfigSetDomainLoader.ReplaceFile(1054778))
                {
                    component.windowList = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                    component.idCache = component.windowList;
                }
                else if ((componentFlags & ConfigSetDomainLoader.ReplaceFile(1054782)) == ConfigSetDomainLoader.ReplaceFile(1054786))
                {
                    component.windowList = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                    component.idCache = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                }
                else if ((componentFlags & ConfigSetDomainLoader.ReplaceFile(1054790)) == ConfigSetDomainLoader.ReplaceFile(1054794)
                    ? ConfigSetDomainLoader.ReplaceFile(1054802) != 0
                    : componentFlags == ConfigSetDomainLoader.ReplaceFile(1054798))
                {
                    component.windowList = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                    component.lineEnabled = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                    component.variableLength = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                    component.idCache = ProjectDesigner.CloneDialog(msSource, m_Buffer);
                }
            }
            while ((componentFlags & ConfigSetDomainLoader.ReplaceFile(1054806)) > ConfigSetDomainLoader.ReplaceFile(1054810));

            // These are only initial values, because each component resets them inside the loop
            // before reading its own settings.
            double dScaleX = ConfigSetDomainLoader.DetachDirectory(1054814);
            double dScale01 = ConfigSetDomainLoader.DetachDirectory(1054822);
            double dScale10 = ConfigSetDomainLoader.DetachDirectory(1054830);
            double dScaleY = ConfigSetDomainLoader.DetachDirectory(1054838);
            double dOffsetX = ConfigSetDomainLoader.DetachDirectory(1054846);
            double dOffsetY = ConfigSetDomainLoader.DetachDirectory(1054854);

            // This second loop runs only after every record is read, because the reads below seek
            // the shared stream to other objects. Reading the records inside this loop would lose
            // the position in the record list.
            for (int iIndex = ConfigSetDomainLoader.ReplaceFile(1054862); iIndex < lstComponents.Count; iIndex += ConfigSetDomainLoader.ReplaceFile(1054942))
            {
                component = lstComponents[iIndex];
                int objectIndex = component.firstContainer;
                // Resetting the values keeps one component's scale or offset from carrying over
                // into the next component.
                dScaleX = ConfigSetDomainLoader.DetachDirectory(1054814);
                dScale01 = ConfigSetDomainLoader.DetachDirectory(1054822);
                dScale10 = ConfigSetDomainLoader.DetachDirectory(1054830);
                dScaleY = ConfigSetDomainLoader.DetachDirectory(1054838);
                dOffsetX = ConfigSetDomainLoader.DetachDirectory(1054846);
                dOffsetY = ConfigSetDomainLoader.DetachDirectory(1054854);

                // When the flag test passes, the two arguments are used as the X and Y offsets.
                if ((component.logID & ConfigSetDomainLoader.ReplaceFile(1054866)) == ConfigSetDomainLoader.ReplaceFile(1054870))
                {
                    dOffsetX = component.nodeInstance;
                    dOffsetY = component.valuesID;
                }

                // A single-value record stored the same value in windowList and idCache, so this
                // one assignment covers both the single and the two-value forms.
                if ((component.logID & ConfigSetDomainLoader.ReplaceFile(1054874)) == ConfigSetDomainLoader.ReplaceFile(1054878)
                    ? ConfigSetDomainLoader.ReplaceFile(1054890) != 0
                    : (component.logID & ConfigSetDomainLoader.ReplaceFile(1054882)) == ConfigSetDomainLoader.ReplaceFile(1054886))
                {
                    dScaleX = component.windowList;
                    dScaleY = component.idCache;
                }

                // The full-matrix case overwrites offsets and all four matrix entries, taking
                // precedence over the two checks above.
                if ((component.logID & ConfigSetDomainLoader.ReplaceFile(1054894)) == ConfigSetDomainLoader.ReplaceFile(1054898)
                    ? ConfigSetDomainLoader.ReplaceFile(1054906) != 0
                    : component.logID == ConfigSetDomainLoader.ReplaceFile(1054902))
                {
                    dOffsetX = component.nodeInstance;
                    dOffsetY = component.valuesID;
                    dScaleX = component.windowList;
                    dScale01 = component.lineEnabled;
                    dScale10 = component.variableLength;
                    dScaleY = component.idCache;
                }

                // Argument order is scale X, the two cross terms, scale Y, then offset X and
                // offset Y. The base transform in ReplaceFile uses the same order.
                PartitionCollection componentTransform = new PartitionCollection(dScaleX, dScale01, dScale10, dScaleY, dOffsetX, dOffsetY);

                if (null != transform)
                {
                    // Nested components combine their own transform with the one they inherit, so
                    // deeper levels collect every transform above them.
                    componentTransform.QuoteFile(transform);
                }

                // An out-of-range component index skips only that component. The remaining
                // components are still processed.
                if (objectIndex >= ConfigSetDomainLoader.ReplaceFile(1054910)
                    ? ConfigSetDomainLoader.ReplaceFile(1054914) != 0
                    : objectIndex < arrOffsets.Length)
                {
                    uint uObjectOffset = arrOffsets[objectIndex];
                    uint uObjectEndOffset = arrOffsets[objectIndex + ConfigSetDomainLoader.ReplaceFile(1054918)];

                    // The range is checked by adding the threshold to the start offset, in
                    // contrast to the subtraction used in ReplaceFile. Objects with no data are
                    // skipped.
                    if (uObjectEndOffset > (uint)((int)uObjectOffset + ConfigSetDomainLoader.ReplaceFile(1054922)))
                    {
                        msSource.Seek(arrOffsets[objectIndex], (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1054926));

                        // The count chooses the reader in the same way as in ReplaceFile, and the
                        // stream is left just past it as ReadCompoundShape expects.
                        short iContourCount = ProjectDesigner.CopyDeployment(msSource, m_Buffer);

                        if (iContourCount > ConfigSetDomainLoader.ReplaceFile(1054930))
                        {
                            msSource.Seek(ConfigSetDomainLoader.ReplaceFile(1054934), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1054938));
                            ReadSimpleShape(msSource, arrOffsets, objectIndex, selectionContext, componentTransform);
                        }
                        else
                        {
                            // Skip components that refer back to a shape still being expanded.
                            if (m_ActiveObjects.Add(objectIndex))
                            {
                                // The index is removed once its expansion ends, so the same object
                                // can still be used again by a later component that is not its own
                                // descendant.
                                ReadCompoundShape(msSource, arrOffsets, selectionContext, componentTransform);
                                m_ActiveObjects.Remove(objectIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns decoded points into one outline, contour by contour. It starts each contour, then
        /// walks its points, emitting a straight step, four-argument EditMenuItem segments that end
        /// at implied midpoints, or six-argument UncheckServer segments, as each point's flag
        /// requires. Returns null as soon as a flag pattern it cannot handle appears, and the
        /// caller adds that null as the result.
        /// </summary>
        private TreeNodeAttribute CreateShape(ushort[] arrEndPoints, PageOptions[] arrPoints, byte[] arrFlags)
        {
            // Settings are filled before the shape is created, because TreeNodeAttribute receives
            // them through its constructor.
            DockingPaneList settings = new DockingPaneList();
            settings.RegisterResource = (byte)ConfigSetDomainLoader.ReplaceFile(1054946);
            settings.UnregisterComponent = new double[ConfigSetDomainLoader.ReplaceFile(1054950)];

            TreeNodeAttribute shape = new TreeNodeAttribute(settings);

            int iPoint = ConfigSetDomainLoader.ReplaceFile(1054954);

            // iPoint carries over between contours and is reset to the point after each contour's
            // end index at the bottom of the loop.
            for (int iContour = ConfigSetDomainLoader.ReplaceFile(1054958); iContour < arrEndPoints.Length; iContour += ConfigSetDomainLoader.ReplaceFile(1055126))
            {
                bool bClose = ConfigSetDomainLoader.ReplaceFile(1054962) != 0;
                int iLastPoint = arrEndPoints[iContour];

                double dStartX = arrPoints[iPoint].ReplaceFile;
                double dStartY = arrPoints[iPoint].UnregisterDirectory;
                double dEndX = arrPoints[iLastPoint].ReplaceFile;
                double dEndY = arrPoints[iLastPoint].UnregisterDirectory;
                double dControlX = dStartX;
                double dControlY = dStartY;

                byte flag = (byte)(arrFlags[iPoint] & ConfigSetDomainLoader.ReplaceFile(1054966));

                // A first point with this flag rejects the whole outline, not only the current
                // contour.
                if (flag == ConfigSetDomainLoader.ReplaceFile(1054970))
                {
                    return null;
                }

                // When the first point has this flag, the start moves to the last point if that
                // point has the tested flag, and that point is dropped from the walk. Otherwise
                // the start is the midpoint of the first and last points.
                if (flag == ConfigSetDomainLoader.ReplaceFile(1054974))
                {
                    if ((arrFlags[iLastPoint] & ConfigSetDomainLoader.ReplaceFile(1054978)) == ConfigSetDomainLoader.ReplaceFile(1054982))
                    {
                        dStartX = dEndX;
                        dStartY = dEndY;
                        iLastPoint -= ConfigSetDomainLoader.ReplaceFile(1054986);
                    }
                    else
                    {
                        dStartX = (dStartX + dEndX) / ConfigSetDomainLoader.DetachDirectory(1054990);
                        dStartY = (dStartY + dEndY) / ConfigSetDomainLoader.DetachDirectory(1054998);
                        dEndX = dStartX;
                        dEndY = dStartY;
                    }

                    // iPoint steps back so the walk, which advances before reading, visits the
                    // original first point as a regular point.
                    iPoint -= ConfigSetDomainLoader.ReplaceFile(1055006);
                }

                // Opens the contour at the chosen start. Every later segment continues from the
                // previous end.
                shape.EnableToolbar(dStartX, dStartY);

                // The walk advances iPoint before reading, so it stops on iLastPoint, which may
                // have been pulled back above.
                while (iPoint < iLastPoint)
                {
                    iPoint += ConfigSetDomainLoader.ReplaceFile(1055010);
                    flag = (byte)(arrFlags[iPoint] & ConfigSetDomainLoader.ReplaceFile(1055014));

                    if (flag == ConfigSetDomainLoader.ReplaceFile(1055018))
                    {
                        shape.GenerateEmulator(arrPoints[iPoint].ReplaceFile, arrPoints[iPoint].UnregisterDirectory);
                    }
                    else
                    {
                        // Consecutive points with this flag form a run. Each point pair adds a
                        // segment ending at their midpoint, and the run ends at the next point
                        // with the ending flag.
                        if (flag == ConfigSetDomainLoader.ReplaceFile(1055022))
                        {
                            bool bSegmentDone = ConfigSetDomainLoader.ReplaceFile(1055026) != 0;
                            dControlX = arrPoints[iPoint].ReplaceFile;
                            dControlY = arrPoints[iPoint].UnregisterDirectory;

                            while (iPoint < iLastPoint)
                            {
                                iPoint += ConfigSetDomainLoader.ReplaceFile(1055030);
                                flag = (byte)(arrFlags[iPoint] & ConfigSetDomainLoader.ReplaceFile(1055034));

                                double dX = arrPoints[iPoint].ReplaceFile;
                                double dY = arrPoints[iPoint].UnregisterDirectory;

                                // A point with the ending flag finishes the run with a segment to
                                // that point, and the outer walk continues after it.
                                if (flag == ConfigSetDomainLoader.ReplaceFile(1055038))
                                {
                                    shape.EditMenuItem(dControlX, dControlY, dX, dY);
                                    bSegmentDone = ConfigSetDomainLoader.ReplaceFile(1055042) != 0;
                                    break;
                                }

                                // Any higher flag inside a run is unsupported, and the whole
                                // outline is rejected.
                                if (flag > ConfigSetDomainLoader.ReplaceFile(1055046))
                                {
                                    return null;
                                }

                                // The midpoint stands in as the endpoint, so each point in the run
                                // serves as a control point in turn.
                                double dMiddleX = (dControlX + dX) / ConfigSetDomainLoader.DetachDirectory(1055050);
                                double dMiddleY = (dControlY + dY) / ConfigSetDomainLoader.DetachDirectory(1055058);
                                shape.EditMenuItem(dControlX, dControlY, dMiddleX, dMiddleY);

                                dControlX = dX;
                                dControlY = dY;
                            }

                            // Reaching here with the run still open means it used up the contour,
                            // so the last segment returns to the contour start and the contour is
                            // marked closed.
                            if (bSegmentDone)
                            {
                                continue;
                            }

                            shape.EditMenuItem(dControlX, dControlY, dStartX, dStartY);
                            bClose = ConfigSetDomainLoader.ReplaceFile(1055066) != 0;
                            break;
                        }

                        // This form needs the next point to exist and to carry the tested flag.
                        // Otherwise the outline is rejected.
                        if (iPoint + ConfigSetDomainLoader.ReplaceFile(1055070) > iLastPoint
                            ? ConfigSetDomainLoader.ReplaceFile(1055090) != 0
                            : ((arrFlags[iPoint + ConfigSetDomainLoader.ReplaceFile(1055074)] & ConfigSetDomainLoader.ReplaceFile(1055078)) == ConfigSetDomainLoader.ReplaceFile(1055082) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1055086))
                        {
                            return null;
                        }

                        // iPoint jumps ahead so the two points before it are the segment's inner
                        // points.
                        iPoint += ConfigSetDomainLoader.ReplaceFile(1055094);

                        double dX1 = arrPoints[iPoint - ConfigSetDomainLoader.ReplaceFile(1055098)].ReplaceFile;
                        double dY1 = arrPoints[iPoint - ConfigSetDomainLoader.ReplaceFile(1055102)].UnregisterDirectory;
                        double dX2 = arrPoints[iPoint - ConfigSetDomainLoader.ReplaceFile(1055106)].ReplaceFile;
                        double dY2 = arrPoints[iPoint - ConfigSetDomainLoader.ReplaceFile(1055110)].UnregisterDirectory;

                        // When the jump lands inside the contour, the landing point ends the
                        // segment. When it overshoots, the segment ends at the contour start and
                        // closes the contour.
                        if ((iPoint > iLastPoint ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1055114))
                        {
                            double dX3 = arrPoints[iPoint].ReplaceFile;
                            double dY3 = arrPoints[iPoint].UnregisterDirectory;
                            shape.UncheckServer(dX1, dY1, dX2, dY2, dX3, dY3);
                        }
                        else
                        {
                            shape.UncheckServer(dX1, dY1, dX2, dY2, dStartX, dStartY);
                            bClose = ConfigSetDomainLoader.ReplaceFile(1055118) != 0;
                            break;
                        }
                    }
                }

                // Closing adds a final straight step back to the start. Contours ended by a curve
                // back to the start also set this flag.
                if (bClose)
                {
                    shape.GenerateEmulator(dStartX, dStartY);
                }

                // The next contour starts from this contour's original end index, even if
                // iLastPoint was pulled back earlier.
                iPoint = arrEndPoints[iContour] + ConfigSetDomainLoader.ReplaceFile(1055122);
            }

            // Both finishing calls run once, after every contour has been added.
            shape.ReduceReference();
            shape.LoadDialog();

            return shape;
        }
    }
}
