/*
 * Carries one render request from PartitionToken to MemoryManager's worker thread and back to the
 * callbacks on the UI side. The constructor fixes the UI SynchronizationContext, the tile list,
 * the region bounds, the virtual page size, the render data, the render list and the pixel array.
 * PartitionToken sets the sequence number and target page afterwards. The request holds references
 * to all of these.
 */
using System.Collections.Generic;

using System.Threading;

using MivaFen.Rendering;

namespace MivaFen.View.Wpf

{

    internal class PartitionResolver

    {

        /// <summary>
        /// The worker posts RegionRendered, RegionSkipped and QueueDrained back through this
        /// context.
        /// </summary>
        private SynchronizationContext syncContext;

        /// <summary>
        /// The first tile supplies the document id, zoom and ClearXmlFile used for the whole
        /// request.
        /// </summary>
        private List<AssistantOptions> tiles;

        /// <summary>
        /// The value is PartitionToken's request counter at the time this request was built.
        /// </summary>
        private uint sequence;

        private EmulatorSet renderData;

        private PdfRenderList renderList;

        /// <summary>
        /// The worker renders into this array. PartitionToken.AllocateComponent returns the same
        /// array for as long as it is large enough.
        /// </summary>
        private int[] pixels;

        /// <summary>
        /// The target page is passed to PrintPath or JoinXmlFile when the tiles are redrawn.
        /// </summary>
        private int targetPage;

        private bool flag;

        /// <summary>
        /// Holds four ints: left, top, right and bottom as built by GetRegionBounds, so the width
        /// is [2] minus [0].
        /// </summary>
        private int[] regionBounds;

        private double pageSizeX;

        private double pageSizeY;

        internal PartitionResolver(SynchronizationContext syncContext, List<AssistantOptions> tiles, int[] regionBounds, double pageSizeX, double pageSizeY, EmulatorSet renderData, PdfRenderList renderList, int[] pixels)

        {

            this.syncContext = syncContext;

            this.tiles = tiles;

            this.regionBounds = regionBounds;

            this.pageSizeX = pageSizeX;

            this.pageSizeY = pageSizeY;

            this.renderData = renderData;

            this.renderList = renderList;

            this.pixels = pixels;

        }

        internal SynchronizationContext ChangeActivity

        {

            get

            {

                return syncContext;

            }

        }

        internal List<AssistantOptions> QuoteBuilder

        {

            get

            {

                return tiles;

            }

        }

        internal uint UnregisterProcess

        {

            get

            {

                return sequence;

            }

            set

            {

                sequence = value;

            }

        }

        internal int[] ExtractIcon

        {

            get

            {

                return regionBounds;

            }

        }

        internal EmulatorSet DeleteFile

        {

            get

            {

                return renderData;

            }

        }

        internal PdfRenderList AllocateComponent

        {

            get

            {

                return renderList;

            }

        }

        internal int[] PublishFunction

        {

            get

            {

                return pixels;

            }

        }

        internal int OpenStore

        {

            get

            {

                return targetPage;

            }

            set

            {

                targetPage = value;

            }

        }

        internal bool CheckClient

        {

            get

            {

                return flag;

            }

            set

            {

                flag = value;

            }

        }

        internal double DetachDomain

        {

            get

            {

                return pageSizeX;

            }

        }

        internal double IncreaseDomain

        {

            get

            {

                return pageSizeY;

            }

        }

    }

}
