/*
 * Adapts a wrapped BookmarkSettings source for callers that expect a different sample type. Each
 * request is forwarded through one reused ActionService buffer. When the source's result type
 * differs from the caller's, SortAspect copies it into the caller's own array: it converts doubles
 * into ints for type 3 by scaling up by 2^shift with rounding, or converts ints into doubles for
 * type 4 by scaling down. The shift is either fixed at construction or refreshed from the source
 * on each int-to-double conversion.
 */
using System;

namespace MivaFen.Mono
{
    internal class ControlType : TeltanexSite
    {
        /// <summary>
        /// Power-of-two exponent for fixed-point scaling. It is mutable because the type 4 path
        /// overwrites it from the source.
        /// </summary>
        private int shift;
        private readonly BookmarkSettings source;

        /// <summary>
        /// Reused between calls. Its OpenDatabase value decides whether a caller's request can be
        /// passed to the source as is, and it is replaced by each result the source returns.
        /// </summary>
        private ActionService buffer = new QueueInfo();

        internal ControlType(BookmarkSettings source, int shift) : base(source)
        {
            this.source = source;
            this.shift = shift;
        }

        internal ControlType(BookmarkSettings source) : base(source)
        {
            this.source = source;
            this.shift = 0;
        }

        /// <summary>
        /// Ignores index and returns the stored shift, whether that came from the constructor or
        /// from the last type 4 conversion.
        /// </summary>
        internal override int DeleteEditor(int index)
        {
            return this.shift;
        }

        /// <summary>
        /// ListDatabase and ProcessForm share one path and differ only in which source method
        /// SortAspect calls.
        /// </summary>
        internal override ActionService ListDatabase(ActionService data, int index)
        {
            return SortAspect(data, index, false);
        }
        internal override ActionService ProcessForm(ActionService data, int index)
        {
            return SortAspect(data, index, true);
        }

        private ActionService SortAspect(ActionService data, int index, bool process)
        {
            ActionService request;

            int type = data.OpenDatabase;

            // When the caller's type already matches the buffer's, the caller's object goes to the
            // source unchanged.
            if (type == this.buffer.OpenDatabase)
            {
                request = data;
            }
            else
            {
                // Otherwise the buffer itself becomes the request, carrying the caller's
                // captionMap, handlerCollection, reasonCount and pathToken, so the source fills an
                // object of the buffer's type.
                request = this.buffer;
                request.captionMap = data.captionMap;
                request.handlerCollection = data.handlerCollection;
                request.reasonCount = data.reasonCount;
                request.pathToken = data.pathToken;
            }

            // The source's result replaces the buffer, so it is the object compared and reused on
            // the next call.
            this.buffer = process ? this.source.ProcessForm(request, index) : this.source.ListDatabase(request, index);

            // No conversion is needed when the source already produced the caller's type.
            if (this.buffer.OpenDatabase == type)
            {
                return this.buffer;
            }

            int row, dst, src, rowEnd;
            double scale;
            // width and height come from the source's result, not from the caller's request.
            int width = this.buffer.reasonCount;
            int height = this.buffer.pathToken;

            switch (type)
            {
                case 3:
                {
                    int[] output = (int[])data.AttachMethod;

                    // An existing array that holds at least width * height elements is reused and
                    // may stay longer. Otherwise a new packed array replaces it on the caller's
                    // object.
                    if (output == null || output.Length < width * height)
                    {
                        output = new int[width * height];
                        data.AttachMethod = output;
                    }

                    // The output is packed: its row stride equals width and it starts at index 0.
                    data.childQuery = this.buffer.reasonCount;
                    data.parentAddress = 0;
                    data.wrapperDisposed = this.buffer.wrapperDisposed;

                    double[] input = (double[])this.buffer.AttachMethod;

                    // Uses the stored shift, because this path never refreshes it from the source.
                    if (this.shift != 0)
                    {
                        // Example: with shift 2 the scale is 4. An input of 1.3 becomes 5.2 + 0.5
                        // = 5.7 and truncates to 5. An input of -1.3 becomes -5.7 and truncates to
                        // -5, so rounding is half away from zero.
                        scale = 1 << this.shift;
                        row = height - 1;
                        dst = (width * height) - 1;
                        // Both indices start at the last element and walk backward. src starts at
                        // the last pixel of the last row in the strided source. Example: width 3,
                        // height 2, stride 5, parentAddress 1 gives src 8 and dst 5. Row 1 copies
                        // src 8, 7, 6 into dst 5, 4, 3.
                        src = this.buffer.parentAddress + ((height - 1) * this.buffer.childQuery) + width - 1;

                        for (; row >= 0; row--)
                        {
                            rowEnd = dst - width;
                            while (dst > rowEnd)
                            {
                                if (input[src] > 0)
                                {
                                    output[dst] = (int)((input[src] * scale) + 0.5);
                                }
                                else
                                {
                                    output[dst] = (int)((input[src] * scale) - 0.5);
                                }

                                dst--;
                                src--;
                            }

                            // Skips the stride padding between rows. In the example, src drops
                            // from 5 by 5 - 3 = 2 to 3, so row 0 copies src 3, 2, 1 into dst 2, 1,
                            // 0.
                            src -= this.buffer.childQuery - width;
                        }
                    }
                    else
                    {
                        row = height - 1;
                        dst = (width * height) - 1;
                        src = this.buffer.parentAddress + ((height - 1) * this.buffer.childQuery) + width - 1;

                        for (; row >= 0; row--)
                        {
                            rowEnd = dst - width;
                            while (dst > rowEnd)
                            {
                                if (input[src] > 0)
                                {
                                    output[dst] = (int)(input[src] + 0.5);
                                }
                                else
                                {
                                    output[dst] = (int)(input[src] - 0.5);
                                }
                                dst--;
                                src--;
                            }

                            src -= this.buffer.childQuery - width;
                        }
                    }

                    break;
                }

                case 4:
                {
                    double[] output = (double[])data.AttachMethod;

                    if (output == null || output.Length < width * height)
                    {
                        output = new double[width * height];
                        data.AttachMethod = output;
                    }

                    data.childQuery = this.buffer.reasonCount;
                    data.parentAddress = 0;
                    data.wrapperDisposed = this.buffer.wrapperDisposed;

                    int[] input = (int[])this.buffer.AttachMethod;

                    // The shift is refreshed from the source here on every int-to-double
                    // conversion. Later type 3 conversions and DeleteEditor then use this new
                    // value.
                    this.shift = this.source.DeleteEditor(index);

                    if (this.shift != 0)
                    {
                        // Example: with shift 3 the scale is 0.125, so an input of 12 becomes 1.5.
                        scale = 1f / (1 << this.shift);
                        row = height - 1;
                        dst = (width * height) - 1;
                        src = this.buffer.parentAddress + ((height - 1) * this.buffer.childQuery) + width - 1;

                        for (; row >= 0; row--)
                        {
                            rowEnd = dst - width;
                            while (dst > rowEnd)
                            {
                                output[dst] = input[src] * scale;
                                dst--;
                                src--;
                            }
                            src -= this.buffer.childQuery - width;
                        }
                    }
                    else
                    {
                        row = height - 1;
                        dst = (width * height) - 1;
                        src = this.buffer.parentAddress + ((height - 1) * this.buffer.childQuery) + width - 1;

                        for (; row >= 0; row--)
                        {
                            rowEnd = dst - width;
                            while (dst > rowEnd)
                            {
                                output[dst] = input[src];
                                dst--;
                                src--;
                            }
                            src -= this.buffer.childQuery - width;
                        }
                    }

                    break;
                }

                default:
                {
                    // Any requested type other than 3 or 4 throws when a conversion is needed. A
                    // request of any type passes through at the earlier return when the source
                    // already matches it.
                    throw new System.ArgumentException(TeltanexType.OrderToolbar(515766));
                }
            }

            return data;
        }
    }
}
