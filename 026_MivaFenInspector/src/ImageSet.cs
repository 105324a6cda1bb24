/*
 * ImageSet keeps a one-byte-per-pixel bitmap in the byte array field lineAvailable, placed over
 * the rectangle lockMap, with rows stored one after another. The field's length is set from the
 * region's width and height. The constructors route through BuildBitmap, which allocates that
 * array and sets the region. The region methods crop, extend, multiply and add images by turning
 * each image's coordinates into buffer offsets: they subtract that image's region origin and
 * multiply the row by its row width. SaveAspect and OrderComponent change pixels in place.
 * FormatTeltanex, IncreaseDockingPane, DetachVector and QuoteComponent send raw buffer bytes to a
 * stream or an array.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// 8位无符号索引类型的图像集合。
    /// </summary>
    public class ImageSet : ControlHelper, MenuItemTable
    {
        /// <summary>
        /// 初始化 <see cref="ImageSet" /> 类的新实例。
        /// </summary>
        public ImageSet() : base()
        {
            // The origin and size both come from values looked up through
            // PaneManagerContextEditor.SaveLine, so the buffer's size depends on what those calls
            // return.
            BuildBitmap(PaneManagerContextEditor.SaveLine(39537), PaneManagerContextEditor.SaveLine(39541), PaneManagerContextEditor.SaveLine(39545), PaneManagerContextEditor.SaveLine(39549));
        }

        /// <summary>
        /// 用图像的大小初始化 <see cref="ImageSet" /> 类的新实例。
        /// </summary>
        /// <param name="lineAvailable">图像的宽度。</param>
        /// <param name="managerInitialized">图像的高度。</param>
        public ImageSet(int lineAvailable, int managerInitialized)
            : this(PaneManagerContextEditor.SaveLine(39553), PaneManagerContextEditor.SaveLine(39557), lineAvailable, managerInitialized)
        {
            // The chained constructor runs first, so the bitmap already exists when currentName is
            // set from this lookup compared against zero.
            currentName = PaneManagerContextEditor.SaveLine(39561) != 0;
        }

        /// <summary>
        /// 用图像的位置和大小初始化 <see cref="ImageSet" /> 类的新实例。
        /// </summary>
        /// <param name="lineAvailable">图像的横坐标。</param>
        /// <param name="managerInitialized">图像的纵坐标。</param>
        /// <param name="activeMessage">图像的宽度。</param>
        /// <param name="lastPropStore">图像的高度。</param>        
        public ImageSet(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
            : base()
        {
            // The first two arguments become the region's left and top. The last two set the
            // buffer's width and height.
            BuildBitmap(lineAvailable, managerInitialized, activeMessage, lastPropStore);
        }

        /// <summary>
        /// Allocates width times height bytes and sets the region to run from (x, y) to (x + width,
        /// y + height). For example, (10, 20, 4, 3) gives 12 bytes and the region (10, 20)–(14,
        /// 23). A negative product makes the array allocation throw.
        /// </summary>
        internal override void BuildBitmap(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            this.lineAvailable = new byte[activeMessage * lastPropStore];
            addressAvailable = PaneManagerContextEditor.SaveLine(39241);
            activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(39245);
            lockMap = new PartitionAttribute(lineAvailable, managerInitialized, lineAvailable + activeMessage, managerInitialized + lastPropStore);
        }

        internal override void ShowConnection(int lineAvailable)
        {
            // Creates one GraySurfaceRenderer per slot. Each one refers back to this image.
            messageCollection = new GraySurfaceRenderer[lineAvailable];

            // Any previous messageCollection array is replaced, so renderers created by an earlier
            // call are no longer reachable through it.
            for (
                    int y = PaneManagerContextEditor.SaveLine(39249);
                    y < lineAvailable;
                    y = unchecked(y + PaneManagerContextEditor.SaveLine(39253))
                )
            {
                messageCollection[y] = new GraySurfaceRenderer(this);
            }
        }

        /// <summary>
        /// The override is empty, so calling it has no effect for this type.
        /// </summary>
        internal override void RemoveGroup()
        {
        }

        /// <summary>
        /// 加载指定图像的部分图像。
        /// </summary>
        /// <returns>加载的图像的部分备份。</returns>
        /// <param name="lineAvailable">读取的起点的横坐标。</param>
        /// <param name="managerInitialized">读取的起点的纵坐标。</param>
        /// <param name="activeMessage">读取的部分的宽度。</param>
        /// <param name="lastPropStore">读取的部分的高度。</param>
        /// <param name="childVariable">是否复制读取的部分。</param>        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, bool childVariable)
        {
            // The loader is created with the requested rectangle whether or not pixels are copied.
            // When childVariable is false it comes back without any data copied from this image.
            TeltanexLoader toReturn = new TeltanexLoader(lineAvailable, managerInitialized, activeMessage, lastPropStore);

            if (childVariable == true)
            {
                byte[] data = toReturn.TestOutline;

                for (
                        int Y = PaneManagerContextEditor.SaveLine(39257);
                        Y < lastPropStore;
                        Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39285))
                    )
                {
                    for (
                            int X = PaneManagerContextEditor.SaveLine(39261);
                            X < activeMessage;
                            X = unchecked(X + PaneManagerContextEditor.SaveLine(39281))
                        )
                    {
                        // The destination index is the pixel's position in the part times a
                        // looked-up multiplier, so the destination holds more than one byte per
                        // pixel. The source index translates into this buffer with SelectIcon as
                        // the row width. For example, reading at (12, 21) from an image at (10,
                        // 20) with SelectIcon 4 takes source index 2 + 1 × 4 = 6 for X = Y = 0.
                        data[PaneManagerContextEditor.SaveLine(39265) * unchecked(Y * activeMessage + X)] = this.lineAvailable[lineAvailable - lockMap.lineAvailable + X + unchecked((managerInitialized - lockMap.managerInitialized + Y) * SelectIcon)];
                        // The byte after each copied pixel, at a looked-up offset, gets a fixed
                        // looked-up value instead of image data.
                        data[PaneManagerContextEditor.SaveLine(39269) * unchecked(Y * activeMessage + X) + PaneManagerContextEditor.SaveLine(39273)] = (byte)PaneManagerContextEditor.SaveLine(39277);
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// 填充图像。
        /// </summary>
        /// <param name="lineAvailable">1字节的索引。</param>
        /// <param name="managerInitialized">1字节的索引。</param>
        /// <param name="activeMessage">1字节的索引。</param>
        /// <param name="lastPropStore">1字节的索引。</param>        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResolveNetwork(byte lineAvailable, byte managerInitialized, byte activeMessage, byte lastPropStore)
        {
            // Only the first three arguments are used. Their sum, at most 765, is computed as an
            // int and divided by a looked-up divisor. The unchecked cast then keeps the low byte
            // if the quotient exceeds 255.
            byte value = unchecked((byte)((lineAvailable + managerInitialized + activeMessage) / PaneManagerContextEditor.SaveLine(39289)));

            // Every byte of the buffer past the looked-up start index gets that one value, so the
            // whole image becomes one index.
            for (
                    int y = PaneManagerContextEditor.SaveLine(39293);
                    y < this.lineAvailable.Length;
                    y = unchecked(y + PaneManagerContextEditor.SaveLine(39297))
                )
            {
                this.lineAvailable[y] = value;
            }
        }

        internal override bool ViewVector(int lineAvailable, int managerInitialized)
        {
            // Turns "the buffer is shorter than width × height" into 1 or 0 and returns whether
            // that flag equals a looked-up value.
            return (this.lineAvailable.Length < lineAvailable * managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(39301);
        }

        internal override void DetachVector(Stream lineAvailable)
        {
            // The byte count is SelectIcon × SaveDevice, not the region's size. Stream.Write
            // throws if the looked-up offset plus that count runs past the array.
            lineAvailable.Write(this.lineAvailable, PaneManagerContextEditor.SaveLine(39305), unchecked(SelectIcon * SaveDevice));
        }

        /// <summary>
        /// 以字节数组的形式存取位图。
        /// </summary>
        public object DetachStore
        {
            get
            {
                // This returns the array reference itself, so writes made through it change this
                // image directly.
                return lineAvailable;
            }
        }


        /// <summary>
        /// 图像所在的区域。
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute PublishReference
        {
            get
            {
                return lockMap;
            }
        }

        /// <summary>
        /// 将原图像截取指定的区域，复制并返回新实例。
        /// </summary>
        /// <returns>截取部分的图像的新实例。</returns>        
        /// <param name="lineAvailable">截取的区域。</param>
        public MenuItemTable ProcessMenu(PartitionAttribute lineAvailable)
        {
            // When left, top and right all match the current region, the result depends only on
            // whether bottom matches too. When any of them differs, a looked-up value decides.
            // Taking this branch returns this same instance, not a copy.
            if ((!(lineAvailable.lineAvailable == lockMap.lineAvailable
                    && lineAvailable.managerInitialized == lockMap.managerInitialized
                    && lineAvailable.activeMessage == lockMap.activeMessage)
                    ? PaneManagerContextEditor.SaveLine(39309)
                    : (lineAvailable.lastPropStore == lockMap.lastPropStore ? 1 : 0)) != 0
                )
            {
                return this;
            }


            // The buffer is sized from the requested width and height. Assigning lockMap
            // afterwards replaces the origin set by the two-size constructor, so the copy sits
            // where the crop was taken.
            ImageSet toReturn = new ImageSet(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive);

            toReturn.lockMap = lineAvailable;

            //将原图复制。

            int h = lineAvailable.AttachDrive;
            int w = lineAvailable.ReplaceComponent;
            // The crop's top offset inside the source selects the first source row. The left
            // offset is added per row below.
            int yo = lineAvailable.managerInitialized - lockMap.managerInitialized;


            for (
                    int Y = PaneManagerContextEditor.SaveLine(39313);
                    Y < h;
                    Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39317))
                )
            {
                // Each row copies w bytes from source offset ((Y + yo) × source width + left
                // difference) to Y × w. For example, a source at (10, 20) with width 8 cropped at
                // (12, 22) with width 3 copies row 0 from offset 2 × 8 + 2 = 18. A crop reaching
                // outside the source makes BlockCopy throw.
                System.Buffer.BlockCopy(this.lineAvailable,
                                (unchecked(Y + yo) * lockMap.ReplaceComponent + lineAvailable.lineAvailable - lockMap.lineAvailable) * 1,
                                toReturn.lineAvailable,
                                Y * 1 * w,
                                unchecked(1 * w));
            }

            return toReturn;
        }

        /// <summary>
        /// 将原图像扩展到指定的区域，复制并返回新实例。区域外的部分被填充。
        /// </summary>
        /// <returns>指定区域的图像的新实例。</returns>        
        /// <param name="lineAvailable">新图像的区域。</param>  
        public MenuItemTable SelectMenuItem(PartitionAttribute lineAvailable)
        {
            // This is the same shortcut as in ProcessMenu: a matching region returns this instance
            // unchanged.
            if ((!(lineAvailable.lineAvailable == lockMap.lineAvailable
                    && lineAvailable.managerInitialized == lockMap.managerInitialized
                    && lineAvailable.activeMessage == lockMap.activeMessage)
                    ? PaneManagerContextEditor.SaveLine(39321)
                    : (lineAvailable.lastPropStore == lockMap.lastPropStore ? 1 : 0)) != 0
                )
            {
                return this;
            }


            // The new buffer is sized from the target region, and the next assignment moves it to
            // that region's origin.
            ImageSet toReturn = new ImageSet(lineAvailable.ReplaceComponent, lineAvailable.AttachDrive);



            toReturn.lockMap = lineAvailable;


            //填充新图。
            for (
                    int i = PaneManagerContextEditor.SaveLine(39325);
                    i < toReturn.lineAvailable.Length;
                    i = unchecked(i + PaneManagerContextEditor.SaveLine(39333))
                )
            {
                // Every byte of the new image first receives the fill value. Only the rows copied
                // below overwrite it, so the area outside the old region keeps the fill.
                toReturn.lineAvailable[i] = (byte)PaneManagerContextEditor.SaveLine(39329);
            }



            //将原图复制入新图相应的区域。

            int w = lockMap.ReplaceComponent;
            // These are the source's width and height, because the loop copies the old image row
            // by row.
            int h = lockMap.AttachDrive;

            for (
                    int Y = PaneManagerContextEditor.SaveLine(39337);
                    Y < h;
                    Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39341))
                )
            {

                // The source row starts at Y × w because the source buffer is packed at its own
                // width.
                int newS = unchecked(Y) * 1 * w;

                // Shifts each source row by the difference between the two regions' origins,
                // measured in the new image's row width SelectIcon. For example, a source at (10,
                // 20) inside a target at (8, 18) with row width 8 starts row 0 at 2 × 8 + 2 = 18.
                // A target that does not contain the source gives offsets BlockCopy rejects.
                int offset = unchecked((lockMap.managerInitialized - toReturn.lockMap.managerInitialized) * toReturn.SelectIcon + (lockMap.lineAvailable - toReturn.lockMap.lineAvailable) + Y * toReturn.SelectIcon);

                System.Buffer.BlockCopy(this.lineAvailable,
                                newS,
                                toReturn.TestOutline,
                                unchecked(offset * 1),
                                unchecked(1 * w));
            }


            return toReturn;
        }

        /// <summary>
        /// 将两个图像在指定区域内相乘，结果复制入当前图像的新副本。
        /// </summary>
        /// <returns>相乘后的图像。</returns>        
        /// <param name="lineAvailable">相乘的图像。</param>
        /// <param name="managerInitialized">相乘的区域。</param>            
        public MenuItemTable DisableAssistant(MenuItemTable lineAvailable, PartitionAttribute managerInitialized)
        {
            // A same-sized copy with the same region becomes the target. The three-argument
            // overload then writes its result there, leaving this image unchanged.
            ImageSet toReturn = new ImageSet(lockMap.ReplaceComponent, lockMap.AttachDrive);

            toReturn.lockMap = lockMap;

            System.Buffer.BlockCopy(this.lineAvailable,
                        0,
                        toReturn.lineAvailable,
                        0,
                        toReturn.lineAvailable.Length);


            return DisableAssistant(lineAvailable, toReturn, managerInitialized);
        }

        /// <summary>
        /// 将两个图像在指定区域内相乘，结果复制入目标图像。
        /// </summary>
        /// <returns>目标图像。</returns>        
        /// <param name="lineAvailable">相乘的图像。</param>
        /// <param name="managerInitialized">目标图像。</param>    
        /// <param name="activeMessage">相乘的区域。</param>
        public MenuItemTable DisableAssistant(MenuItemTable lineAvailable, MenuItemTable managerInitialized, PartitionAttribute activeMessage)
        {
            // This image is the first operand, lineAvailable is the second, and managerInitialized
            // receives the result. The casts throw if either argument is not an ImageSet.
            int height = activeMessage.AttachDrive;
            int width = activeMessage.ReplaceComponent;



            ImageSet D = (ImageSet)lineAvailable;
            // The target S is indexed with this image's row width and offsets, so it has to share
            // this image's region and layout, as the two-argument overload's copy does.
            ImageSet S = (ImageSet)managerInitialized;

            int DeltaX1 = activeMessage.lineAvailable - lockMap.lineAvailable;
            int DeltaY1 = activeMessage.managerInitialized - lockMap.managerInitialized;
            int scanline1 = lockMap.ReplaceComponent;

            int DeltaX2 = activeMessage.lineAvailable - D.lockMap.lineAvailable;
            int DeltaY2 = activeMessage.managerInitialized - D.lockMap.managerInitialized;
            // The second operand is read with its own origin and its row width SelectIcon, so it
            // may sit elsewhere or have another stride.
            int scanline2 = D.SelectIcon;

            for (


                int Y = PaneManagerContextEditor.SaveLine(39353);
                Y < height;
                Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39393))
                )
            {
                for (

                    int X = PaneManagerContextEditor.SaveLine(39357);
                    X < width;
                    X = unchecked(X + PaneManagerContextEditor.SaveLine(39389))
                    )
                {
                    // x1 and x2 hold row numbers and y1 and y2 hold column numbers, in this image
                    // and in D respectively.
                    int x2 = Y + DeltaY2;
                    int y2 = X + DeltaX2;

                    int x1 = Y + DeltaY1;
                    int y1 = X + DeltaX1;


                    // When this image's pixel is zero, a looked-up flag decides the branch.
                    // Otherwise the branch is taken when D's pixel equals a looked-up value.
                    // Either way the target pixel gets a fixed looked-up byte.
                    if ((this.lineAvailable[unchecked(scanline1 * x1 + y1)] == 0
                            ? PaneManagerContextEditor.SaveLine(39365)
                            : (D.lineAvailable[unchecked(scanline2 * x2 + y2)] == PaneManagerContextEditor.SaveLine(39361) ? 1 : 0)) != 0)
                    {
                        S.TestOutline[unchecked(scanline1 * x1 + y1)] = (byte)PaneManagerContextEditor.SaveLine(39369);
                        continue;
                    }

                    // A looked-up value in this image passes D's pixel through unchanged.
                    if (this.lineAvailable[unchecked(scanline1 * x1 + y1)] == PaneManagerContextEditor.SaveLine(39373))
                    {
                        S.TestOutline[unchecked(scanline1 * x1 + y1)] = D.lineAvailable[unchecked(scanline2 * x2 + y2)];
                        continue;
                    }

                    // Likewise, a looked-up value in D passes this image's pixel through.
                    if (D.lineAvailable[unchecked(scanline2 * x2 + y2)] == PaneManagerContextEditor.SaveLine(39377))
                    {
                        S.TestOutline[unchecked(scanline1 * x1 + y1)] = this.lineAvailable[unchecked(scanline1 * x1 + y1)];
                        continue;
                    }


                    // All other pixels get the product of the two bytes, computed as an int, plus
                    // a looked-up bias and shifted right by a looked-up amount. The unchecked cast
                    // keeps the low byte.
                    S.TestOutline[unchecked(scanline1 * x1 + y1)] = unchecked((byte)((PaneManagerContextEditor.SaveLine(39381) + this.lineAvailable[unchecked(scanline1 * x1 + y1)] * D.lineAvailable[unchecked(scanline2 * x2 + y2)]) >> PaneManagerContextEditor.SaveLine(39385)));



                }
            }




            // The returned object is the target that was passed in, not a new image.
            return S;
        }

        /// <summary>
        /// 将两个图像相加后复制入覆盖两者区域的新图像，并返回新的对象。
        /// </summary>
        /// <returns>相加后的图像。</returns>        
        /// <param name="lineAvailable">加入的图像。</param>
        /// <param name="managerInitialized">被加的图像。</param>  
        public MenuItemTable AddAssembly(MenuItemTable lineAvailable, MenuItemTable managerInitialized)
        {
            // The instance itself takes no part in the result: the sum is built only from the two
            // arguments.
            ImageSet S = (ImageSet)lineAvailable;
            ImageSet D = (ImageSet)managerInitialized;

            // The new image gets its origin and size from the rectangle JoinEmulator returns for
            // the two regions.
            PartitionAttribute um = PartitionAttribute.JoinEmulator(S.lockMap, D.lockMap);

            //新图覆盖两图的区域。
            ImageSet toReturn = new ImageSet(um.lineAvailable, um.managerInitialized, um.ReplaceComponent, um.AttachDrive);

            //对toReturn来说，D绘入一定在第一次。
            //在初始化toReturn时，就先把D复制进去。


            for (
                    int Y = PaneManagerContextEditor.SaveLine(39397);
                    Y < D.lockMap.AttachDrive;
                    Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39401))
                )
            {
                // D's rows are placed first, each shifted by D's origin relative to the new image
                // and packed at the new image's width.
                System.Buffer.BlockCopy(D.TestOutline,
                            unchecked(Y * D.lockMap.ReplaceComponent * 1),
                            toReturn.TestOutline,
                            unchecked(((Y + D.lockMap.managerInitialized - toReturn.lockMap.managerInitialized) * toReturn.lockMap.ReplaceComponent + (D.lockMap.lineAvailable - toReturn.lockMap.lineAvailable)) * 1),
                            unchecked(D.lockMap.ReplaceComponent * 1));
            }


            // When S's left is at most D's right, S's right is at least D's left, and S's top is
            // at most D's bottom, this branch is taken only if S's bottom lies above D's top. In
            // that case the images share no rows. Any other combination leaves the choice to a
            // looked-up value.
            if ((!(S.lockMap.lineAvailable <= D.lockMap.activeMessage
                    && S.lockMap.activeMessage >= D.lockMap.lineAvailable
                    && S.lockMap.managerInitialized <= D.lockMap.lastPropStore)
                    ? PaneManagerContextEditor.SaveLine(39405)
                    : (S.lockMap.lastPropStore < D.lockMap.managerInitialized ? 1 : 0)) != 0
                )
            {
                // In that case S's rows are copied straight over the new image and no per-pixel
                // addition takes place.
                for (
                        int Y = PaneManagerContextEditor.SaveLine(39409);
                        Y < S.lockMap.AttachDrive;
                        Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39413))
                    )
                {
                    System.Buffer.BlockCopy(S.TestOutline,
                                unchecked(Y * S.lockMap.ReplaceComponent * 1),
                                toReturn.TestOutline,
                                unchecked(((Y + S.lockMap.managerInitialized - toReturn.lockMap.managerInitialized) * toReturn.lockMap.ReplaceComponent + (S.lockMap.lineAvailable - toReturn.lockMap.lineAvailable)) * 1),
                                unchecked(S.lockMap.ReplaceComponent * 1));
                }


                return toReturn;
            }



            //将D图和S图重合的部分加入新图。
            int ND = unchecked((S.lockMap.managerInitialized - toReturn.lockMap.managerInitialized) * toReturn.lockMap.ReplaceComponent + (S.lockMap.lineAvailable - toReturn.lockMap.lineAvailable));
            int NS = PaneManagerContextEditor.SaveLine(39417);




            // The loop covers every pixel of S, not just the part shared with D, so S's pixels
            // outside D are added to whatever the new buffer already holds there.
            for (
                    int Y = PaneManagerContextEditor.SaveLine(39421);
                    Y < S.lockMap.AttachDrive;
                    Y = unchecked(Y + PaneManagerContextEditor.SaveLine(39457))
                )
            {
                for (
                        int x = PaneManagerContextEditor.SaveLine(39425);
                        x < S.lockMap.ReplaceComponent;
                        x = unchecked(x + PaneManagerContextEditor.SaveLine(39453))
                    )
                {
                    // If the new image's pixel or S's pixel equals its looked-up value, a
                    // looked-up byte is written and no sum is formed.
                    if ((toReturn.TestOutline[unchecked(ND + x)] == PaneManagerContextEditor.SaveLine(39429)
                            ? PaneManagerContextEditor.SaveLine(39437)
                            : (S.TestOutline[unchecked(NS + x)] == PaneManagerContextEditor.SaveLine(39433) ? 1 : 0)) != 0)
                    {
                        toReturn.TestOutline[unchecked(ND + x)] = (byte)PaneManagerContextEditor.SaveLine(39441);
                        continue;
                    }



                    // The sum of two bytes is at most 510 and is capped at a looked-up limit
                    // before the cast back to a byte.
                    int value = toReturn.TestOutline[unchecked(ND + x)] + S.TestOutline[unchecked(NS + x)];
                    if (value > PaneManagerContextEditor.SaveLine(39445)) value = PaneManagerContextEditor.SaveLine(39449);
                    toReturn.TestOutline[unchecked(ND + x)] = unchecked((byte)value);
                }

                // Each index moves down one row in its own buffer. For example, ND goes from 23 to
                // 33 for a width of 10.
                ND = unchecked(ND + toReturn.lockMap.ReplaceComponent);
                NS = unchecked(NS + S.lockMap.ReplaceComponent);
            }

            return toReturn;
        }

        /// <summary>
        /// 返回指定坐标在读取的部分中的索引。
        /// </summary>
        /// <returns>索引值。</returns>
        /// <param name="lineAvailable">横坐标。</param>
        /// <param name="managerInitialized">纵坐标。</param>
        /// <param name="activeMessage">读取的部分的X的起始位置。</param>
        /// <param name="lastPropStore">读取的部分的Y的起始位置。</param>
        /// <param name="childVariable">读取的部分的宽度。</param>
        public int CopyMethod(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            // For example, the point (5, 3) in a part starting at (2, 1) with width 10 gives (3 −
            // 1) × 10 + 5 − 2 = 23.
            return unchecked((managerInitialized - lastPropStore) * childVariable + lineAvailable - activeMessage);
        }

        /// <summary>
        /// 返回当前实例的字节数组形式。
        /// </summary>
        /// <returns>当前实例具体化的字节数组。</returns>      
        /// <param name="lineAvailable">横坐标。</param>
        /// <param name="managerInitialized">纵坐标。</param>
        public byte[] DisposeGroup(int lineAvailable, int managerInitialized)
        {
            // Both coordinates are ignored. The caller gets the live buffer itself, not a copy.
            return this.lineAvailable;
        }




        /// <summary>
        /// 将当前实例的每一个颜色分量乘以1/256乘以参数。
        /// </summary>        
        /// <param name="lineAvailable">乘的数。</param>        
        public void SaveAspect(byte lineAvailable)
        {
            // With a factor of 255 the pixels are left untouched.
            if (lineAvailable == 255)
            {
                return;
            }
            for (
                    int i = 0;
                    i < this.lineAvailable.Length;
                    i += 1
                )
            {
                // Adds 128 before shifting right by 8. For example, 200 × 128 gives (128 + 25600)
                // >> 8 = 100. The largest possible result, (128 + 255 × 254) >> 8 = 253, still
                // fits in a byte.
                this.lineAvailable[i] = unchecked((byte)((128 + this.lineAvailable[i] * lineAvailable) >> 8));
            }
        }

        /// <summary>
        /// 用指定的函数转换当前实例的每一个索引值。
        /// </summary>        
        /// <param name="lineAvailable">指定使用的转换函数。</param>        
        public void OrderComponent(ResourceSerializer lineAvailable)
        {
            // The cache maps each original index to its converted value, so the converter runs
            // once per distinct byte value and repeated values reuse its answer.
            Dictionary<byte, byte> testClass = new Dictionary<byte, byte>();

            // The same input array is reused for every converter call, so the converter sees it
            // overwritten on the next distinct value.
            double[] TenterProperty = new double[PaneManagerContextEditor.SaveLine(39485)];
            for (int k = PaneManagerContextEditor.SaveLine(39489); k < this.lineAvailable.Length; k = unchecked(k + PaneManagerContextEditor.SaveLine(39525)))
            {

                if (testClass.ContainsKey(this.lineAvailable[k]))
                {
                    this.lineAvailable[k] = testClass[this.lineAvailable[k]];
                    continue;
                }

                // The original value is kept because the assignment below overwrites the pixel,
                // and the cache must be keyed by what the pixel was.
                byte OldTestClass = this.lineAvailable[k];

                // The byte is scaled down by a looked-up divisor before it goes to the converter.
                TenterProperty[PaneManagerContextEditor.SaveLine(39493)] = this.lineAvailable[k] / PaneManagerContextEditor.AttachDrive(39497);


                double[] testLock = lineAvailable.ToggleDatabase(TenterProperty);


                // The converter's output is scaled back with a looked-up factor and offset. The
                // unchecked cast to byte does not throw for results outside the byte range.
                this.lineAvailable[k] = unchecked((byte)(testLock[PaneManagerContextEditor.SaveLine(39505)] * PaneManagerContextEditor.AttachDrive(39509) + PaneManagerContextEditor.AttachDrive(39517)));


                testClass[OldTestClass] = this.lineAvailable[k];
            }
        }

        /// <summary>
        /// 返回包装当前实例的对象。
        /// </summary>
        /// <returns>包装当前实例的对象。</returns>
        public object ExitToolbar()
        {
            // Each call creates a new wrapper around this same instance.
            return new MaskSurfaceRenderer(this);
        }

        internal override int LoadCommand()
        {
            // The count comes from the region's width and height, not from the buffer's length.
            return unchecked(lockMap.AttachDrive * lockMap.ReplaceComponent);
        }

        internal override void FormatTeltanex(Stream lineAvailable, int[] managerInitialized, int[] activeMessage)
        {
            int w = lockMap.ReplaceComponent;
            int h = lockMap.AttachDrive;
            byte[] p = TestOutline;

            // Writes width × height bytes of TestOutline from a looked-up offset. Both int arrays
            // are not used.
            lineAvailable.Write(p, PaneManagerContextEditor.SaveLine(39529), unchecked(w * (h * 1)));
        }

        internal override void IncreaseDockingPane(Stream lineAvailable, LineInfo managerInitialized, int[] activeMessage, int[] lastPropStore)
        {
            int w = lockMap.ReplaceComponent;
            int h = lockMap.AttachDrive;
            byte[] p = TestOutline;

            // The LineInfo value is compared as an int against a looked-up value to choose between
            // the two ways of writing.
            if ((int)managerInitialized == PaneManagerContextEditor.SaveLine(39533))
            {
                long numPosition = lineAvailable.Position;
                MemoryStream network = new MemoryStream(p);

                // After the copy, the stream position is set explicitly to where it started plus
                // the length DisposeMethod returned, whatever position the helper left behind.
                long length = StubService.DisposeMethod(network, lineAvailable);

                lineAvailable.Position = unchecked(numPosition + length);
            }
            else
            {
                // The other path gives the wrapped buffer to an EditorStack built over a new
                // AddinHelper, which writes it to the stream.
                MemoryStream network = new MemoryStream(p);
                EditorStack initializeClass = new EditorStack(new AddinHelper());
                initializeClass.ReduceDialog(network, lineAvailable);
            }
        }

        /// <summary>
        /// 复制图像的一条扫描行。
        /// </summary>
        /// <param name="lineAvailable">扫描行的纵坐标。</param>
        /// <param name="managerInitialized">目标字节数组。</param>
        /// <param name="activeMessage">目标数组开始的索引。</param>
        /// <param name="lastPropStore">未使用。</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void QuoteComponent(int lineAvailable, byte[] managerInitialized, int activeMessage, int lastPropStore)
        {
            int w = lockMap.ReplaceComponent;
            // The row start y × w assumes the buffer is packed at the region's width. The last
            // argument is not used.
            System.Buffer.BlockCopy(TestOutline, lineAvailable * w, managerInitialized, activeMessage, w);
        }
    }
}
