namespace MivaFen.Inspector
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    public class ConditionStream<reasonMap> : ComponentStack<reasonMap> where reasonMap : struct
    {
        
        public ConditionStream(int b, int childGenerator) : 
                this(AssemblyTypePageScope.ToggleSolution(25640), AssemblyTypePageScope.ToggleSolution(25644), b, childGenerator)
        {
        }
        
        public ConditionStream() : 
                this(AssemblyTypePageScope.ToggleSolution(25648), AssemblyTypePageScope.ToggleSolution(25652), AssemblyTypePageScope.ToggleSolution(25656), AssemblyTypePageScope.ToggleSolution(25660))
        {
        }
        
        internal ConditionStream(int b, int childGenerator, int propStoreAvailable, int previousId) : 
                this(null, b, childGenerator, propStoreAvailable, previousId)
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        internal ConditionStream(reasonMap[][] b, int childGenerator, int propStoreAvailable, int previousId, int outputMap) : 
                base(b, childGenerator, propStoreAvailable, previousId, outputMap)
        {
            // The byte-channel and packed-int forms differ in step and metadata, so the generic
            // type picks which values go into lastUri and generatorSet before anything else uses
            // them.
            if ((typeof(reasonMap) == typeof(byte)))
            {
                lastUri = ((ConfigEditor)(AssemblyTypePageScope.ToggleSolution(25664)));
                generatorSet = AssemblyTypePageScope.ToggleSolution(25668);
            }
            else
            {
                lastUri = ((ConfigEditor)(AssemblyTypePageScope.ToggleSolution(25672)));
                generatorSet = AssemblyTypePageScope.ToggleSolution(25676);
            }
            if ((b == null))
            {
                this.Disable(childGenerator, propStoreAvailable, previousId, outputMap);
            }
            wrapperAvailable = (AssemblyTypePageScope.ToggleSolution(25680) != 0);
            pathCollection = AssemblyTypePageScope.ToggleSolution(25684);
        }
        
        internal override void Disable(int b, int childGenerator, int propStoreAvailable, int previousId)
        {
            base.Disable(b, childGenerator, propStoreAvailable, previousId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void DetachActivator(byte b, byte childGenerator, byte propStoreAvailable, byte previousId)
        {
            // The generic type decides the layout: byte rows hold one channel per element and are
            // filled in steps of one pixel, while int rows hold one packed pixel per element.
            if ((typeof(reasonMap) == typeof(byte)))
            {
                byte[][] rows = ((byte[][])((object)(this.PublishFile)));
                for (int rowIndex = AssemblyTypePageScope.ToggleSolution(25132); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(25156)))
                {
                    byte[] row = rows[rowIndex];
                    for (int i = AssemblyTypePageScope.ToggleSolution(25136); (i < row.Length); i = (i + AssemblyTypePageScope.ToggleSolution(25152)))
                    {
                        // The four arguments are stored in argument order at consecutive offsets
                        // from i. Reordering them here changes which channel each caller argument
                        // lands in.
                        row[i] = b;
                        row[(i + AssemblyTypePageScope.ToggleSolution(25140))] = childGenerator;
                        row[(i + AssemblyTypePageScope.ToggleSolution(25144))] = propStoreAvailable;
                        row[(i + AssemblyTypePageScope.ToggleSolution(25148))] = previousId;
                    }
                }
            }
            else
            {
                // The four bytes are combined into one int with addition, not OR. This gives the
                // same packing only because the shifts keep the bytes from overlapping.
                int color = ((int)((((previousId << AssemblyTypePageScope.ToggleSolution(25160)) 
                            + ((b << AssemblyTypePageScope.ToggleSolution(25164)) 
                            + ((childGenerator << AssemblyTypePageScope.ToggleSolution(25168)) + propStoreAvailable))))));
                int[][] rows = ((int[][])((object)(this.PublishFile)));
                for (int rowIndex = AssemblyTypePageScope.ToggleSolution(25172); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(25184)))
                {
                    int[] row = rows[rowIndex];
                    for (int i = AssemblyTypePageScope.ToggleSolution(25176);
                         (i < row.Length);
                         i = (i + AssemblyTypePageScope.ToggleSolution(25180)))
                    {
                        row[i] = color;
                    }
                }
            }
        }
        
        internal override void UncheckBookmark()
        {
            if ((typeof(reasonMap) == typeof(byte)))
            {
                byte[][] rows = ((byte[][])((object)(this.PublishFile)));
                if (ClearControl)
                {
                    for (int rowIndex = AssemblyTypePageScope.ToggleSolution(25188); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(25280)))
                    {
                        byte[] row = rows[rowIndex];
                        for (int i = AssemblyTypePageScope.ToggleSolution(25192); (i < row.Length); i = (i + AssemblyTypePageScope.ToggleSolution(25276)))
                        {
                            byte alpha = row[(i + AssemblyTypePageScope.ToggleSolution(25196))];
                            // Only pixels below the threshold are blended. Pixels at or above it
                            // take the plain channel swap in the else branch, so both branches
                            // leave the same byte order.
                            if ((alpha < AssemblyTypePageScope.ToggleSolution(25200)))
                            {
                                // A pixel whose alpha equals this value gets one constant in all
                                // four slots. This skips the blend and makes such pixels a uniform
                                // colour.
                                if ((alpha == AssemblyTypePageScope.ToggleSolution(25204)))
                                {
                                    byte value = ((byte)(AssemblyTypePageScope.ToggleSolution(25220)));
                                    row[(i + AssemblyTypePageScope.ToggleSolution(25216))] = value;
                                    row[(i + AssemblyTypePageScope.ToggleSolution(25212))] = value;
                                    row[(i + AssemblyTypePageScope.ToggleSolution(25208))] = value;
                                    row[i] = value;
                                }
                                else
                                {
                                    byte red = row[i];
                                    byte green = row[(i + AssemblyTypePageScope.ToggleSolution(25224))];
                                    byte blue = row[(i + AssemblyTypePageScope.ToggleSolution(25228))];
                                    // The background term is (limit - alpha) times a constant,
                                    // weighted by the missing coverage. Adding it to alpha *
                                    // channel and shifting right mixes the channel toward the
                                    // background.
                                    int background = ((AssemblyTypePageScope.ToggleSolution(25232) 
                                                - alpha) 
                                                * AssemblyTypePageScope.ToggleSolution(25236));
                                    red = ((byte)((((alpha * red) 
                                                + background) >> AssemblyTypePageScope.ToggleSolution(25240))));
                                    green = ((byte)((((alpha * green) 
                                                + background) >> AssemblyTypePageScope.ToggleSolution(25244))));
                                    blue = ((byte)((((alpha * blue) 
                                                + background) >> AssemblyTypePageScope.ToggleSolution(25248))));
                                    // The blended values are written back with red and blue
                                    // exchanged. This matches the swap done for pixels that skip
                                    // the blend, so every pixel ends in one layout.
                                    row[i] = blue;
                                    row[(i + AssemblyTypePageScope.ToggleSolution(25252))] = green;
                                    row[(i + AssemblyTypePageScope.ToggleSolution(25256))] = red;
                                    // After blending, the alpha slot is set to a fixed value, so a
                                    // row that has been flattened no longer carries its original
                                    // coverage.
                                    row[(i + AssemblyTypePageScope.ToggleSolution(25260))] = ((byte)(AssemblyTypePageScope.ToggleSolution(25264)));
                                }
                            }
                            else
                            {
                                // Even without blending, the two outer channel slots are
                                // exchanged, so UncheckBookmark always reorders colour bytes
                                // whatever ClearControl is.
                                byte temp = row[(i + AssemblyTypePageScope.ToggleSolution(25268))];
                                row[(i + AssemblyTypePageScope.ToggleSolution(25272))] = row[i];
                                row[i] = temp;
                            }
                        }
                    }
                }
                else
                {
                    for (int rowIndex = AssemblyTypePageScope.ToggleSolution(25284); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(25304)))
                    {
                        byte[] row = rows[rowIndex];
                        for (int i = AssemblyTypePageScope.ToggleSolution(25288); (i < row.Length); i = (i + AssemblyTypePageScope.ToggleSolution(25300)))
                        {
                            byte temp = row[(i + AssemblyTypePageScope.ToggleSolution(25292))];
                            row[(i + AssemblyTypePageScope.ToggleSolution(25296))] = row[i];
                            row[i] = temp;
                        }
                    }
                }
            }
            else
            {
                int[][] rows = ((int[][])((object)(this.PublishFile)));
                
                if (ClearControl) {
                    for (int rowIndex = AssemblyTypePageScope.ToggleSolution(25308); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(25392))) {
                        int[] row = rows[rowIndex];
                        for (int i = AssemblyTypePageScope.ToggleSolution(25312); (i < row.Length); i = (i + AssemblyTypePageScope.ToggleSolution(25388))) {
                            // Each packed int is split into its four channels by shift and mask.
                            // The repack below puts blue in the high position, so red and blue end
                            // up in reversed places.
                            byte red = ((byte)(((row[i] 
                                        >> AssemblyTypePageScope.ToggleSolution(25316)) & AssemblyTypePageScope.ToggleSolution(25320))));
                            byte green = ((byte)(((row[i] 
                                        >> AssemblyTypePageScope.ToggleSolution(25324)) & AssemblyTypePageScope.ToggleSolution(25328))));
                            byte blue = ((byte)((row[i] 
                                        & AssemblyTypePageScope.ToggleSolution(25332))));
                            byte alpha = ((byte)((row[i] 
                                        >> AssemblyTypePageScope.ToggleSolution(25336))));
                            // The packed form uses the same threshold and blend as the byte form,
                            // so both storage kinds flatten identically.
                            if ((alpha < AssemblyTypePageScope.ToggleSolution(25340))) {
                                if ((alpha == AssemblyTypePageScope.ToggleSolution(25344))) {
                                    int value = AssemblyTypePageScope.ToggleSolution(25348);
                                    blue = ((byte)(value));
                                    green = ((byte)(value));
                                    red = ((byte)(value));
                                }
                                else {
                                    int background = ((AssemblyTypePageScope.ToggleSolution(25352) 
                                                - alpha) 
                                                * AssemblyTypePageScope.ToggleSolution(25356));
                                    red = ((byte)((((alpha * red) 
                                                + background) >> AssemblyTypePageScope.ToggleSolution(25360))));
                                    green = ((byte)((((alpha * green) 
                                                + background) >> AssemblyTypePageScope.ToggleSolution(25364))));
                                    blue = ((byte)((((alpha * blue) 
                                                + background) >> AssemblyTypePageScope.ToggleSolution(25368))));
                                }
                            }
                            // The pixel is always repacked with a constant in the alpha position,
                            // even if it was not blended. The original alpha is dropped whenever
                            // ClearControl is set.
                            row[i] = ((blue << AssemblyTypePageScope.ToggleSolution(25372)) 
                                        + ((green << AssemblyTypePageScope.ToggleSolution(25376)) 
                                        + ((red << AssemblyTypePageScope.ToggleSolution(25380)) + AssemblyTypePageScope.ToggleSolution(25384))));
                        }
                    }
                }
                else {
                    for (int rowIndex = AssemblyTypePageScope.ToggleSolution(25396); (rowIndex < rows.Length); rowIndex = (rowIndex + AssemblyTypePageScope.ToggleSolution(25448))) {
                        int[] row = rows[rowIndex];
                        for (int i = AssemblyTypePageScope.ToggleSolution(25400); (i < row.Length); i = (i + AssemblyTypePageScope.ToggleSolution(25444))) {
                            byte alpha = ((byte)(((row[i] 
                                        >> AssemblyTypePageScope.ToggleSolution(25404)) & AssemblyTypePageScope.ToggleSolution(25408))));
                            byte red = ((byte)(((row[i] 
                                        >> AssemblyTypePageScope.ToggleSolution(25412)) & AssemblyTypePageScope.ToggleSolution(25416))));
                            byte green = ((byte)(((row[i] 
                                        >> AssemblyTypePageScope.ToggleSolution(25420)) & AssemblyTypePageScope.ToggleSolution(25424))));
                            byte blue = ((byte)((row[i] 
                                        & AssemblyTypePageScope.ToggleSolution(25428))));
                            // Without flattening, alpha moves to the lowest position and the
                            // colour channels are reversed. Every bit of the pixel is kept.
                            row[i] = ((blue << AssemblyTypePageScope.ToggleSolution(25432)) 
                                        + ((green << AssemblyTypePageScope.ToggleSolution(25436)) 
                                        + ((red << AssemblyTypePageScope.ToggleSolution(25440)) + alpha)));
                        }
                    }
                }
            }
        }
        
        internal override bool OpenVector(int b, int childGenerator)
        {
            reasonMap[][] rows = this.PublishFile;
            // The buffer is too small when it has fewer rows than childGenerator or when row 0 is
            // shorter than b * generatorSet elements. Only row 0 is checked, so all rows are
            // assumed to be the same length.
            return ((rows.Length < childGenerator) ? AssemblyTypePageScope.ToggleSolution(25460) : ((((rows[AssemblyTypePageScope.ToggleSolution(25452)].Length < (b * generatorSet))
                            ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(25456)) ? 1 : 0)) != 0;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override SymbolStack DetachConnection(int b, int childGenerator, int propStoreAvailable, int previousId, bool outputMap)
        {
            // The new buffer is always allocated. Pixels are copied only when outputMap is true,
            // so a false value gives an uninitialised region of the requested size.
            ConditionStream<reasonMap> result = new ConditionStream<reasonMap>(b, childGenerator, propStoreAvailable, previousId);
            if (outputMap)
            {
                if ((typeof(reasonMap) == typeof(byte)))
                {
                    byte[][] source = ((byte[][])((object)(this.PublishFile)));
                    byte[][] target = ((byte[][])((object)(result.PublishFile)));
                    for (int row = AssemblyTypePageScope.ToggleSolution(25464); (row < previousId); row = (row + AssemblyTypePageScope.ToggleSolution(25480)))
                    {
                        // Source coordinates are made relative to userDataAvailable's origin. For
                        // byte rows the column offset and length are scaled by the bytes per
                        // pixel, while for int rows one element is one pixel.
                        System.Array.Copy(source[((childGenerator - userDataAvailable.childGenerator) 
                                        + row)], ((b - userDataAvailable.reasonMap) 
                                        * AssemblyTypePageScope.ToggleSolution(25468)), target[row], AssemblyTypePageScope.ToggleSolution(25472), (propStoreAvailable 
                                        * AssemblyTypePageScope.ToggleSolution(25476)));
                    }
                }
                else
                {
                    int[][] source = ((int[][])((object)(this.PublishFile)));
                    int[][] target = ((int[][])((object)(result.PublishFile)));
                    for (int row = AssemblyTypePageScope.ToggleSolution(25484); (row < previousId); row = (row + AssemblyTypePageScope.ToggleSolution(25492)))
                    {
                        System.Array.Copy(source[((childGenerator - userDataAvailable.childGenerator) 
                                        + row)], (b - userDataAvailable.reasonMap), target[row], AssemblyTypePageScope.ToggleSolution(25488), propStoreAvailable);
                    }
                }
            }
            return result;
        }
        
        internal override void DisconnectMethod(System.IO.Stream b, int[] childGenerator, int[] propStoreAvailable)
        {
            // One scratch buffer of a full row is reused for every row, so the bytes written for a
            // row are only valid until the next iteration.
            int rowLength = (cancelPosition * AssemblyTypePageScope.ToggleSolution(25496));
            byte[] buffer = new byte[rowLength];
            if ((typeof(reasonMap) == typeof(byte)))
            {
                byte[][] rows = ((byte[][])((object)(this.PublishFile)));
                for (int row = AssemblyTypePageScope.ToggleSolution(25500); (row < managerSet); row = (row + AssemblyTypePageScope.ToggleSolution(25532)))
                {
                    System.Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(25504), buffer, AssemblyTypePageScope.ToggleSolution(25508), rowLength);
                    for (int i = AssemblyTypePageScope.ToggleSolution(25512); (i < buffer.Length);
                         i = (i + AssemblyTypePageScope.ToggleSolution(25524)))
                    {
                        byte temp = buffer[(i + AssemblyTypePageScope.ToggleSolution(25516))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(25520))] = buffer[i];
                        buffer[i] = temp;
                    }
                    // The stream position is recorded before the write and the length after it, so
                    // callers get an offset and size table with one entry per row. Both arrays
                    // must hold at least managerSet entries.
                    childGenerator[row] = ((int)(b.Position));
                    b.Write(buffer, AssemblyTypePageScope.ToggleSolution(25528), rowLength);
                    propStoreAvailable[row] = rowLength;
                }
            }
            else
            {
                int[][] rows = ((int[][])((object)(this.PublishFile)));
                for (int row = AssemblyTypePageScope.ToggleSolution(25536); (row < managerSet); row = (row + AssemblyTypePageScope.ToggleSolution(25584)))
                {
                    System.Buffer.BlockCopy(rows[row], AssemblyTypePageScope.ToggleSolution(25540), buffer, AssemblyTypePageScope.ToggleSolution(25544), rowLength);
                    // Each packed pixel's bytes are rotated in place before writing, so the stream
                    // gets the channel order the writer expects and not the in-memory int layout.
                    for (int i = AssemblyTypePageScope.ToggleSolution(25548); (i < buffer.Length); i = (i + AssemblyTypePageScope.ToggleSolution(25576)))
                    {
                        byte temp = buffer[i];
                        buffer[i] = buffer[(i + AssemblyTypePageScope.ToggleSolution(25552))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(25556))] = buffer[(i + AssemblyTypePageScope.ToggleSolution(25560))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(25564))] = buffer[(i + AssemblyTypePageScope.ToggleSolution(25568))];
                        buffer[(i + AssemblyTypePageScope.ToggleSolution(25572))] = temp;
                    }
                    childGenerator[row] = ((int)(b.Position));
                    b.Write(buffer, AssemblyTypePageScope.ToggleSolution(25580), rowLength);
                    propStoreAvailable[row] = rowLength;
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void EditImage(int b, byte[] childGenerator, int propStoreAvailable, int previousId)
        {
            // The copy length is the full width in bytes. The target array must have room for this
            // much from offset propStoreAvailable, and the swap loop below works only inside that
            // range.
            int length = (userDataAvailable.OrderVector * AssemblyTypePageScope.ToggleSolution(25588));
            if ((typeof(reasonMap) == typeof(byte)))
            {
                byte[][] rows = ((byte[][])((object)(this.PublishFile)));
                System.Buffer.BlockCopy(rows[b], AssemblyTypePageScope.ToggleSolution(25592), childGenerator, propStoreAvailable, length);
                int i = propStoreAvailable;
                for (; (i < (length + propStoreAvailable)); i = (i + AssemblyTypePageScope.ToggleSolution(25604)))
                {
                    byte temp = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25596))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25600))] = childGenerator[i];
                    childGenerator[i] = temp;
                }
            }
            else
            {
                int[][] rows = ((int[][])((object)(this.PublishFile)));
                System.Buffer.BlockCopy(rows[b], AssemblyTypePageScope.ToggleSolution(25608), childGenerator, propStoreAvailable, length);
                for (int i = propStoreAvailable; (i < (length + propStoreAvailable)); i = (i + AssemblyTypePageScope.ToggleSolution(25636)))
                {
                    byte temp = childGenerator[i];
                    childGenerator[i] = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25612))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25616))] = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25620))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25624))] = childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25628))];
                    childGenerator[(i + AssemblyTypePageScope.ToggleSolution(25632))] = temp;
                }
            }
        }
    }
}
