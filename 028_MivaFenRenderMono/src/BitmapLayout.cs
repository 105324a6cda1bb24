using System;
#if XAMARIN
using String = System.String;
using Console = System.Console;
using Math = System.Math;
using Int64 = System.Int64;
using Int32 = System.Int32;
using Int16 = System.Int16;
using Char = System.Char;
using Object = System.Object;
using Array = System.Array;
using Exception = System.Exception;
using Uri = System.Uri;
using UriPartial = System.UriPartial;
using Double = System.Double;
using UInt32 = System.UInt32;
using UInt16 = System.UInt16;
using UriKind = System.UriKind;
using Type = System.Type;
using IDisposable = System.IDisposable;
using Stream = System.IO.Stream;
using Enum = System.Enum;
using StringComparison = System.StringComparison;
using DateTime = System.DateTime;
using Single = System.Single;
using Delegate = System.Delegate;
using UInt64 = System.UInt64;
#endif
using System.IO;
#if NETFX_CORE
#endif
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class BitmapLayout : ServerTable
	{
		public BitmapLayout()
		{
		}


		internal override void SortPane(int[] target, int targetOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte targetA;
			byte targetR;
			byte targetG;
			byte targetB;
			byte targetPremulR;
			byte targetPremulG;
			byte targetPremulB;
			byte sourceA;
			byte sourceR;
			byte sourceG;
			byte sourceB;
			byte sourcePremulR;
			byte sourcePremulG;
			byte sourcePremulB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((source[sourceOffset + pixel] >> 24) & 0xFF);
					sourceR = (byte)((source[sourceOffset + pixel] >> 16) & 0xFF);
					sourceG = (byte)((source[sourceOffset + pixel] >> 8) & 0xFF);
					sourceB = (byte)((source[sourceOffset + pixel]) & 0xFF);

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);

					if (sourceA != 0)
					{
						sourcePremulR = (byte)((sourceR * sourceA + 0xFF) >> 8);
						sourcePremulG = (byte)((sourceG * sourceA + 0xFF) >> 8);
						sourcePremulB = (byte)((sourceB * sourceA + 0xFF) >> 8);

						targetA = (byte)((target[targetOffset + pixel] >> 24) & 0xFF);
						targetR = (byte)((target[targetOffset + pixel] >> 16) & 0xFF);
						targetG = (byte)((target[targetOffset + pixel] >> 8) & 0xFF);
						targetB = (byte)((target[targetOffset + pixel]) & 0xFF);

						if (targetA != 0)
						{
							targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
							targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
							targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

							const byte CONST_ONE = 0xFF;
							const byte CONST_255 = 0xFF;
							byte sourceTransparency = (byte)(CONST_ONE - sourceA);
							byte targetTransparency = (byte)(CONST_ONE - targetA);

							targetR = (byte)((sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency + CONST_255) >> 8);
							targetG = (byte)((sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency + CONST_255) >> 8);
							targetB = (byte)((sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency + CONST_255) >> 8);

							targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						}
						else
						{
							targetR = sourceR;
							targetG = sourceG;
							targetB = sourceB;
							targetA = sourceA;
						}

						target[targetOffset + pixel] = (targetA << 24) +
											  (targetR << 16) +
											  (targetG << 8) +
											  (targetB);

					}
				}
			}
		}
		
		internal override void SortPane(int[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte targetA;
			byte targetR;
			byte targetG;
			byte targetB;
			byte targetPremulR;
			byte targetPremulG;
			byte targetPremulB;
			byte sourceA;
			byte sourceR = (byte)((color >> 16) & 0xFF);
			byte sourceG = (byte)((color >> 8) & 0xFF);
			byte sourceB = (byte)((color) & 0xFF);
			byte sourcePremulR;
			byte sourcePremulG;
			byte sourcePremulB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 24) & 0xFF);
					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);

					if (sourceA != 0)
					{
						sourcePremulR = (byte)((sourceR * sourceA + 0xFF) >> 8);
						sourcePremulG = (byte)((sourceG * sourceA + 0xFF) >> 8);
						sourcePremulB = (byte)((sourceB * sourceA + 0xFF) >> 8);

						targetA = (byte)((target[targetOffset + pixel] >> 24) & 0xFF);
						targetR = (byte)((target[targetOffset + pixel] >> 16) & 0xFF);
						targetG = (byte)((target[targetOffset + pixel] >> 8) & 0xFF);
						targetB = (byte)((target[targetOffset + pixel]) & 0xFF);

						if (targetA != 0)
						{
							targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
							targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
							targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

							const byte CONST_ONE = 0xFF;
							const byte CONST_255 = 0xFF;
							byte sourceTransparency = (byte)(CONST_ONE - sourceA);
							byte targetTransparency = (byte)(CONST_ONE - targetA);

							targetR = (byte)((sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency + CONST_255) >> 8);
							targetG = (byte)((sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency + CONST_255) >> 8);
							targetB = (byte)((sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency + CONST_255) >> 8);

							targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						}
						else
						{
							targetR = sourceR;
							targetG = sourceG;
							targetB = sourceB;
							targetA = sourceA;
						}

						target[targetOffset + pixel] = (targetA << 24) +
											  (targetR << 16) +
											  (targetG << 8) +
											  (targetB);

					}
				}
			}
		}

		internal override void SortPane(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte targetA;
			byte targetR;
			byte targetG;
			byte targetB;
			byte targetPremulR;
			byte targetPremulG;
			byte targetPremulB;
			byte sourceA;
			byte sourceR;
			byte sourceG;
			byte sourceB;
			byte sourcePremulR;
			byte sourcePremulG;
			byte sourcePremulB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceR = source[sourceOffset + 4 * pixel];
					sourceG = source[sourceOffset + 4 * pixel + 1];
					sourceB = source[sourceOffset + 4 * pixel + 2];
					sourceA = source[sourceOffset + 4 * pixel + 3];

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);

					if (sourceA != 0)
					{
						sourcePremulR = (byte)((sourceR * sourceA + 0xFF) >> 8);
						sourcePremulG = (byte)((sourceG * sourceA + 0xFF) >> 8);
						sourcePremulB = (byte)((sourceB * sourceA + 0xFF) >> 8);

						targetR = target[targetOffset + 4 * pixel];
						targetG = target[targetOffset + 4 * pixel + 1];
						targetB = target[targetOffset + 4 * pixel + 2];
						targetA = target[targetOffset + 4 * pixel + 3];

						if (targetA != 0)
						{
							targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
							targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
							targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

							const byte CONST_ONE = 0xFF;
							const byte CONST_255 = 0xFF;
							byte sourceTransparency = (byte)(CONST_ONE - sourceA);
							byte targetTransparency = (byte)(CONST_ONE - targetA);

							targetR = (byte)((sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency + CONST_255) >> 8);
							targetG = (byte)((sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency + CONST_255) >> 8);
							targetB = (byte)((sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency + CONST_255) >> 8);

							targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						}
						else
						{
							targetR = sourceR;
							targetG = sourceG;
							targetB = sourceB;
							targetA = sourceA;
						}

						target[targetOffset + 4 * pixel] = targetR;
						target[targetOffset + 4 * pixel + 1] = targetG;
						target[targetOffset + 4 * pixel + 2] = targetB;
						target[targetOffset + 4 * pixel + 3] = targetA;
					}
				}
			}
		}

		
		internal override void SortPane(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte targetA;
			byte targetR;
			byte targetG;
			byte targetB;
			byte targetPremulR;
			byte targetPremulG;
			byte targetPremulB;
			byte sourceA;
			byte sourceR = (byte)((color >> 16) & 0xFF);
			byte sourceG = (byte)((color >> 8) & 0xFF);
			byte sourceB = (byte)((color) & 0xFF);
			byte sourcePremulR;
			byte sourcePremulG;
			byte sourcePremulB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 24) & 0xFF);

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);

					if (sourceA != 0)
					{
						sourcePremulR = (byte)((sourceR * sourceA + 0xFF) >> 8);
						sourcePremulG = (byte)((sourceG * sourceA + 0xFF) >> 8);
						sourcePremulB = (byte)((sourceB * sourceA + 0xFF) >> 8);

						targetR = target[targetOffset + 4 * pixel];
						targetG = target[targetOffset + 4 * pixel + 1];
						targetB = target[targetOffset + 4 * pixel + 2];
						targetA = target[targetOffset + 4 * pixel + 3];

						if (targetA != 0)
						{
							targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
							targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
							targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

							const byte CONST_ONE = 0xFF;
							const byte CONST_255 = 0xFF;
							byte sourceTransparency = (byte)(CONST_ONE - sourceA);
							byte targetTransparency = (byte)(CONST_ONE - targetA);

							targetR = (byte)((sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency + CONST_255) >> 8);
							targetG = (byte)((sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency + CONST_255) >> 8);
							targetB = (byte)((sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency + CONST_255) >> 8);

							targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						}
						else
						{
							targetR = sourceR;
							targetG = sourceG;
							targetB = sourceB;
							targetA = sourceA;
						}

						target[targetOffset + 4 * pixel] = targetR;
						target[targetOffset + 4 * pixel + 1] = targetG;
						target[targetOffset + 4 * pixel + 2] = targetB;
						target[targetOffset + 4 * pixel + 3] = targetA;

					}
				}
			}
		}
		
		internal override void OpenPackage(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte targetA = 0xFF;
			byte targetR;
			byte targetG;
			byte targetB;
			byte sourceA;
			byte sourceR;
			byte sourceG;
			byte sourceB;
			byte sourcePremulR;
			byte sourcePremulG;
			byte sourcePremulB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceR = source[sourceOffset + 4 * pixel];
					sourceG = source[sourceOffset + 4 * pixel + 1];
					sourceB = source[sourceOffset + 4 * pixel + 2];
					sourceA = source[sourceOffset + 4 * pixel + 3];
					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					
					if (sourceA != 0)
					{
						sourcePremulR = (byte)((sourceR * sourceA + 0xFF) >> 8);
						sourcePremulG = (byte)((sourceG * sourceA + 0xFF) >> 8);
						sourcePremulB = (byte)((sourceB * sourceA + 0xFF) >> 8);

						targetR = target[targetOffset + 3 * pixel];
						targetG = target[targetOffset + 3 * pixel + 1];
						targetB = target[targetOffset + 3 * pixel + 2];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						byte targetTransparency = (byte)(CONST_ONE - targetA);

						targetR = (byte)((sourcePremulR * targetR + sourcePremulR * targetTransparency + targetR * sourceTransparency + CONST_255) >> 8);
						targetG = (byte)((sourcePremulG * targetG + sourcePremulG * targetTransparency + targetG * sourceTransparency + CONST_255) >> 8);
						targetB = (byte)((sourcePremulB * targetB + sourcePremulB * targetTransparency + targetB * sourceTransparency + CONST_255) >> 8);

						target[targetOffset + 3 * pixel] = targetR;
						target[targetOffset + 3 * pixel + 1] = targetG;
						target[targetOffset + 3 * pixel + 2] = targetB;
					}
				}
			}
		}


		internal override void OpenPackage(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte targetA = 0xFF;
			byte targetR;
			byte targetG;
			byte targetB;
			byte sourceA;
			byte sourceR = (byte)((color >> 16) & 0xFF);
			byte sourceG = (byte)((color >> 8) & 0xFF);
			byte sourceB = (byte)((color) & 0xFF);
			byte sourcePremulR;
			byte sourcePremulG;
			byte sourcePremulB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 24) & 0xFF);
					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					
					if (sourceA != 0)
					{
						sourcePremulR = (byte)((sourceR * sourceA + 0xFF) >> 8);
						sourcePremulG = (byte)((sourceG * sourceA + 0xFF) >> 8);
						sourcePremulB = (byte)((sourceB * sourceA + 0xFF) >> 8);

						targetR = target[targetOffset + 3 * pixel];
						targetG = target[targetOffset + 3 * pixel + 1];
						targetB = target[targetOffset + 3 * pixel + 2];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						byte targetTransparency = (byte)(CONST_ONE - targetA);

						targetR = (byte)((sourcePremulR * targetR + sourcePremulR * targetTransparency + targetR * sourceTransparency + CONST_255) >> 8);
						targetG = (byte)((sourcePremulG * targetG + sourcePremulG * targetTransparency + targetG * sourceTransparency + CONST_255) >> 8);
						targetB = (byte)((sourcePremulB * targetB + sourcePremulB * targetTransparency + targetB * sourceTransparency + CONST_255) >> 8);

						target[targetOffset + 3 * pixel] = targetR;
						target[targetOffset + 3 * pixel + 1] = targetG;
						target[targetOffset + 3 * pixel + 2] = targetB;
					}
				}
			}
		}
		

		internal override void EditComponent(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte targetA = 0xFF;
			byte targetGray;
			byte sourceA;
			byte sourceGray;
			byte sourcePremulGray;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceGray = source[sourceOffset + 2 * pixel];
					sourceA = source[sourceOffset + 2 * pixel + 1];

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					
					if (sourceA != 0)
					{
						sourcePremulGray = (byte)((sourceGray * sourceA + 0xFF) >> 8);

						targetGray = target[targetOffset + pixel];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						byte targetTransparency = (byte)(CONST_ONE - targetA);

						targetGray = (byte)((sourcePremulGray * targetGray + sourcePremulGray * targetTransparency + targetGray * sourceTransparency + CONST_255) >> 8);
						target[targetOffset + pixel] = targetGray;
					}
				}
			}
		}


		internal override void EditComponent(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte targetA = 0xFF;
			byte targetGray;
			byte sourceA;
			byte sourceGray = (byte)((color) & 0xFF);
			byte sourcePremulGray;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 8) & 0xFF);

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					
					if (sourceA != 0)
					{
						sourcePremulGray = (byte)((sourceGray * sourceA + 0xFF) >> 8);

						targetGray = target[targetOffset + pixel];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						byte targetTransparency = (byte)(CONST_ONE - targetA);

						targetGray = (byte)((sourcePremulGray * targetGray + sourcePremulGray * targetTransparency + targetGray * sourceTransparency + CONST_255) >> 8);
						target[targetOffset + pixel] = targetGray;
					}
				}
			}
		}


		internal override void ClearPlugin(byte[] target, int targetOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte targetA;
			byte targetGray;
			byte sourceA;
			byte sourceGray;
			byte sourcePremulGray;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceGray = source[sourceOffset + 2 * pixel];
					sourceA = source[sourceOffset + 2 * pixel + 1];

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					
					if (sourceA != 0)
					{
						sourcePremulGray = (byte)((sourceGray * sourceA + 0xFF) >> 8);

						targetGray = target[targetOffset + 2 * pixel];
						targetA = target[targetOffset + 2 * pixel + 1];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						byte targetTransparency = (byte)(CONST_ONE - targetA);

						targetGray = (byte)((sourcePremulGray * targetGray + sourcePremulGray * targetTransparency + targetGray * sourceTransparency + CONST_255) >> 8);
						targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));

						target[targetOffset + 2 * pixel] = targetGray;
						target[targetOffset + 2 * pixel + 1] = targetA;
					}
				}
			}
		}


		internal override void ClearPlugin(byte[] target, int targetOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte targetA;
			byte targetGray;
			byte sourceA;
			byte sourceGray = (byte)((color) & 0xFF);
			byte sourcePremulGray;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 8) & 0xFF);

					if (mask[maskOffset + pixel] < 255)
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					
					if (sourceA != 0)
					{
						sourcePremulGray = (byte)((sourceGray * sourceA + 0xFF) >> 8);

						targetGray = target[targetOffset + 2 * pixel];
						targetA = target[targetOffset + 2 * pixel + 1];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						byte targetTransparency = (byte)(CONST_ONE - targetA);

						targetGray = (byte)((sourcePremulGray * targetGray + sourcePremulGray * targetTransparency + targetGray * sourceTransparency + CONST_255) >> 8);
						targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));

						target[targetOffset + 2 * pixel] = targetGray;
						target[targetOffset + 2 * pixel + 1] = targetA;
					}
				}
			}
		}
	}
}
