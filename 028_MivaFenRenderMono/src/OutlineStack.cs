/*
 * Holds a gray-plus-alpha surface as an array of rows with two bytes per pixel: the even byte is
 * gray and the odd byte is alpha. Clear, SetColorForOpaquePixels and AdjustAlpha change these
 * slots in place, and CreateCompatibleSurface copies rectangles two bytes per pixel. The Gray8
 * surface and Enable on the RGBA surface produce this surface from their own pixels.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using Array = System.Array;


namespace MivaFen.Render.Mono
{
	internal class OutlineStack:PdfStripRenderingSurface<byte>
	{
		#region construction

		internal OutlineStack(int p_SyncObjectHandle, int p_FirstNode):this(0,0,p_SyncObjectHandle,p_FirstNode)
		{

		}

		internal OutlineStack() : this(0,0,0,0)
		{

		}

		internal OutlineStack(int p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID)
			: this(null, p_SyncObjectHandle, p_FirstNode, p_NodeInstance,p_HandlerID)
		{
		}

        /// <summary>
        /// Follows the same construction pattern as the other strip surfaces, but pixelSize is 2
        /// and hasAlphaChannel is true while channelCount is 1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal OutlineStack(byte[][] p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID, int p_NodeID)
			: base(p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID, p_NodeID)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;

			if (p_SyncObjectHandle == null)
			{
                ResolveActivity(p_FirstNode, p_NodeInstance, p_HandlerID, p_NodeID);
			}

			hasAlphaChannel = true;
			channelCount = 1;
		}

		internal override void CloneTextFile(int p_SyncObjectHandle)
		{
			lastCaption = new TreeNodeFactory[p_SyncObjectHandle];

			for (int i = 0; i < p_SyncObjectHandle; i++)
			{
				lastCaption[i] = new TreeNodeFactory(this);
			}
		}

        internal override void ResolveActivity(int p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID)
		{
			base.ResolveActivity(p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID);
		}

		#endregion

		#region methods

		/// <summary>
		/// Writes the integer average of r, g and b into each gray byte and a into each alpha byte.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gr = (byte)((r + g + b) / 3);
			foreach (byte[] node in Bitmap)
			{
				for (int i = 0; i < node.Length; i += pixelSize)
				{
					node[i] = gr;
					node[i + 1] = a;
				}
			}
		}

		/// <summary>
		/// Only pixels with a nonzero alpha byte get the new gray, which is the average of the
		/// colour's red, green and blue. The top byte of argb is ignored, and fully transparent
		/// pixels keep their gray.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)((argb) & 0xFF);
			byte gr = (byte)((r + g + b) / 3);
			for (int i = 0; i < Width * Height * 2; i += 2)
			{
				foreach (byte[] node in Bitmap)
				{
					for (int j = 0; j < node.Length; j += pixelSize)
					{
                        if (node[j + 1] != 0)
                        {
                            node[j] = gr;
                        }
					}
				}
			}
		}

		
        internal override void DeleteNode()
        {
        }

        internal override bool FindPlugin(int p_SyncObjectHandle, int p_FirstNode)
		{
			byte[][] tagOrder = Bitmap;
			return tagOrder.Length >= p_FirstNode && tagOrder[0].Length >= p_SyncObjectHandle * pixelSize;
		}

		/// <summary>
		/// Copies width*2 bytes per row, starting at byte (x - Bounds.X1)*2; the rectangle must lie
		/// inside Bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            OutlineStack compatibleSurface = new OutlineStack(x, y, width, height);
            if (copyData)
            {
                byte[][] thisBitmap = Bitmap;
                byte[][] compatibleBitmap = compatibleSurface.Bitmap;

                for (int i = 0; i < height; i++)
                {
	                Array.Copy(thisBitmap[y - Bounds.Y1 + i], (x - Bounds.X1)*2, compatibleBitmap[i], 0, width*2);
                }
            }

            return compatibleSurface;
        }

        /// <summary>
        /// Scales only the alpha bytes by alpha/255 as (255 + v*alpha) &gt;&gt; 8. alpha=255 leaves
        /// them unchanged: v=100 gives 25755 &gt;&gt; 8 = 100.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] node in Bitmap)
			{
				for (int i = 0; i < node.Length; i += 2)
				{
					node[i+1] = (byte)(((255 + (node[i + 1] * alpha))) >> 8);
				}
			}
		}

		#endregion
	}
}
