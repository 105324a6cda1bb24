namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds a mesh-shading vertex reader's state. Init must succeed before any vertex is
    /// read, because the other members rely on the ranges and reader it fills in.
    /// </summary>
    internal class MeshShadingReader
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int colorComponentCount;
        private int maxCoordinate;
        private int maxComponent;
        private double xMin;
        private double xMax;
        private double yMin;
        private double yMax;
        private double[] componentMin;
        private double[] componentMax;
        private SolutionOptions colorSpace;
        private ResourceSerializer[] functions;
        private ContextStack reader;
        internal MeshShadingReader()
        {
        }
        internal bool ReplaceTextFile
        {
            get
            {
                return reader.EditConfig;
            }
        }
        /// <summary>
        /// Returns false when the stream is not a dictionary-backed stream or its settings are
        /// rejected. In that case no state is built and no vertices should be read.
        /// </summary>
        internal bool Init(ActionDictionary shading)
        {
            WindowType statusActive = shading.CopyLine as WindowType;
            if (statusActive == null)
            {
                return PaneManagerContextEditor.SaveLine(2673480) != 0;
            }

            this.bitsPerCoordinate = (int)statusActive.SaveStub(SelectionLoader.uriToken, PaneManagerContextEditor.AttachDrive(2673484));
            bitsPerComponent = (int)statusActive.SaveStub(SelectionLoader.pathInstance, PaneManagerContextEditor.AttachDrive(2673492));
            bitsPerFlag = (int)statusActive.SaveStub(SelectionLoader.windowInstance, PaneManagerContextEditor.AttachDrive(2673500));
            if (this.bitsPerCoordinate == 0 ? PaneManagerContextEditor.SaveLine(2673512) != 0 : bitsPerComponent == PaneManagerContextEditor.SaveLine(2673508))
            {
                return PaneManagerContextEditor.SaveLine(2673516) != 0;
            }

            colorComponentCount = shading.DetachStore.SelectMenuItem;
            // This rejects component counts above a fixed limit. The limit guards the fixed-size
            // buffer that ReadColor writes each component into.
            if (colorComponentCount > PaneManagerContextEditor.SaveLine(2673520))
            {
                return PaneManagerContextEditor.SaveLine(2673524) != 0;
            }

            // When colour functions are present, the component count is replaced by a fixed value,
            // since each component then feeds a function rather than being a colour value itself.
            if (shading.OrderComponent.Length > PaneManagerContextEditor.SaveLine(2673528))
            {
                colorComponentCount = PaneManagerContextEditor.SaveLine(2673532);
            }

            // Largest raw code for a coordinate, built from the masked bit count. It is the
            // divisor that maps raw codes onto the decode range.
            maxCoordinate = this.bitsPerCoordinate == PaneManagerContextEditor.SaveLine(2673536) ? PaneManagerContextEditor.SaveLine(2673552) : (PaneManagerContextEditor.SaveLine(2673540) << (this.bitsPerCoordinate & PaneManagerContextEditor.SaveLine(2673544))) - PaneManagerContextEditor.SaveLine(2673548);
            maxComponent = (PaneManagerContextEditor.SaveLine(2673556) << (bitsPerComponent & PaneManagerContextEditor.SaveLine(2673560))) - PaneManagerContextEditor.SaveLine(2673564);

            SolutionList decodeTable = statusActive[SelectionLoader.captionHandle] as SolutionList;
            // The decode array length must equal a fixed base plus a fixed number of entries per
            // component. Anything else is rejected before the array is indexed.
            if ((decodeTable == null ? PaneManagerContextEditor.SaveLine(2673580) : (decodeTable.OpenQueue == PaneManagerContextEditor.SaveLine(2673568) + colorComponentCount * PaneManagerContextEditor.SaveLine(2673572) ? 1 : 0)) == PaneManagerContextEditor.SaveLine(2673576))
            {
                return PaneManagerContextEditor.SaveLine(2673584) != 0;
            }

            // Decode array entries come in min/max pairs: coordinates first, then one pair per
            // component.
            xMin = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673588));
            xMax = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673592));
            yMin = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673596));
            yMax = decodeTable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(2673600));
            componentMin = new double[colorComponentCount];
            componentMax = new double[colorComponentCount];
            for (int index = PaneManagerContextEditor.SaveLine(2673604); index < colorComponentCount; index += PaneManagerContextEditor.SaveLine(2673624))
            {
                componentMin[index] = decodeTable.BatchBuildNetwork(index * PaneManagerContextEditor.SaveLine(2673608) + PaneManagerContextEditor.SaveLine(2673612));
                componentMax[index] = decodeTable.BatchBuildNetwork(index * PaneManagerContextEditor.SaveLine(2673616) + PaneManagerContextEditor.SaveLine(2673620));
            }

            reader = new ContextStack(statusActive.SaveMenu);
            reader.DisposeMethod();
            colorSpace = shading.DetachStore;
            functions = shading.OrderComponent;
            return PaneManagerContextEditor.SaveLine(2673628) != 0;
        }
        private int ReadFlag()
        {
            return reader.AttachDrive(bitsPerFlag) & PaneManagerContextEditor.SaveLine(2673632);
        }
        private void ReadCoordinates(ref double x, ref double y)
        {
            // Maps a raw code linearly into [min, max]. A raw value of 0 gives activeManager, and
            // a raw value equal to childVariable gives addressAvailable. Both coordinates are read
            // with the coordinate bit count, x before y, because each read consumes the stream.
            x = xMin + (uint)reader.AttachDrive(this.bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
            y = yMin + (uint)reader.AttachDrive(this.bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
        }
        private void ReadColor(ref double r, ref double g, ref double b, int count)
        {
            double[] components = new double[PaneManagerContextEditor.SaveLine(2673636)];
            int index = PaneManagerContextEditor.SaveLine(2673640);
            for (; index < this.colorComponentCount; index += PaneManagerContextEditor.SaveLine(2673644))
            {
                // Each component uses the component bit count and the range from its own decode
                // pair, in stream order.
                components[index] = componentMin[index] + reader.AttachDrive(this.bitsPerComponent) * (componentMax[index] - componentMin[index]) / maxComponent;
            }

            byte[] colorBytes = new byte[PaneManagerContextEditor.SaveLine(2673648)];
            if (functions.Length > PaneManagerContextEditor.SaveLine(2673652))
            {
                // Only the last colour function in the array is applied to the decoded components.
                components = functions[functions.Length - PaneManagerContextEditor.SaveLine(2673656)].ToggleDatabase(components);
            }

            colorSpace.AddAssembly(components, PaneManagerContextEditor.SaveLine(2673660), colorBytes, PaneManagerContextEditor.SaveLine(2673664), count);
            // The colour bytes are divided to turn them back into fractional values for the
            // caller.
            r = colorBytes[PaneManagerContextEditor.SaveLine(2673668)] / PaneManagerContextEditor.AttachDrive(2673672);
            g = colorBytes[PaneManagerContextEditor.SaveLine(2673680)] / PaneManagerContextEditor.AttachDrive(2673684);
            b = colorBytes[PaneManagerContextEditor.SaveLine(2673692)] / PaneManagerContextEditor.AttachDrive(2673696);
        }
        /// <summary>
        /// Reads one vertex in its packed order: flag, position, transform, then colour. Reordering
        /// these steps would misread every field after the change. The flag is returned to the
        /// caller.
        /// </summary>
        internal int ReadVertexWithFlag(ShadingVertex vertex, ActionEventArgs matrix, int count)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);
            matrix.CopyMethod(ref vertex.X, ref vertex.Y);
            ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, count);
            // Called after every vertex in both reading paths, so any change here has to be made
            // in both.
            reader.ExitAssistant();
            return flag;
        }
        internal bool ReadVertices(ShadingVertex[] vertices, int start, int vertexCount, ActionEventArgs matrix, int count)
        {
            for (int index = start; index < start + vertexCount; index += PaneManagerContextEditor.SaveLine(2673708))
            {
                // Stops as soon as the stream reports its end. A partial run returns early, and
                // the vertices after that point are left untouched.
                if (reader.EditConfig)
                {
                    return PaneManagerContextEditor.SaveLine(2673704) != 0;
                }

                ReadCoordinates(ref vertices[index].X, ref vertices[index].Y);
                matrix.CopyMethod(ref vertices[index].X, ref vertices[index].Y);
                ReadColor(ref vertices[index].Red, ref vertices[index].Green, ref vertices[index].Blue, count);
                reader.ExitAssistant();
            }

            return PaneManagerContextEditor.SaveLine(2673712) != 0;
        }
    }
}
