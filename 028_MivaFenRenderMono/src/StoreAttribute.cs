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
	internal class StoreAttribute : ServerTable
	{
		public StoreAttribute()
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

						targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
						targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
						targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);

						targetR = (byte)((2 * targetPremulR < targetA
							? 2 * sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency
							: sourcePremulR * (CONST_255 + targetA) + targetPremulR * (CONST_255 + sourceA) - 2 * targetPremulR * sourcePremulR - targetA * sourceA + CONST_255) >> 8);
						targetG = (byte)((2 * targetPremulG < targetA
							? 2 * sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency
							: sourcePremulG * (CONST_255 + targetA) + targetPremulG * (CONST_255 + sourceA) - 2 * targetPremulG * sourcePremulG - targetA * sourceA + CONST_255) >> 8);
						targetB = (byte)((2 * targetPremulB < targetA
							? 2 * sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency
							: sourcePremulB * (CONST_255 + targetA) + targetPremulB * (CONST_255 + sourceA) - 2 * targetPremulB * sourcePremulB - targetA * sourceA + CONST_255) >> 8);

						targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						targetR = (byte)Math.Min(CONST_255, (targetR * CONST_255 + targetA / 2) / targetA);
						targetG = (byte)Math.Min(CONST_255, (targetG * CONST_255 + targetA / 2) / targetA);
						targetB = (byte)Math.Min(CONST_255, (targetB * CONST_255 + targetA / 2) / targetA);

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
					sourceA = (byte)((color >> 24) & 0xFF);
					sourceR = (byte)((color >> 16) & 0xFF);
					sourceG = (byte)((color >> 8) & 0xFF);
					sourceB = (byte)((color) & 0xFF);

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

						targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
						targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
						targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);

						targetR = (byte)((2 * targetPremulR < targetA
							? 2 * sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency
							: sourcePremulR * (CONST_255 + targetA) + targetPremulR * (CONST_255 + sourceA) - 2 * targetPremulR * sourcePremulR - targetA * sourceA + CONST_255) >> 8);
						targetG = (byte)((2 * targetPremulG < targetA
							? 2 * sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency
							: sourcePremulG * (CONST_255 + targetA) + targetPremulG * (CONST_255 + sourceA) - 2 * targetPremulG * sourcePremulG - targetA * sourceA + CONST_255) >> 8);
						targetB = (byte)((2 * targetPremulB < targetA
							? 2 * sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency
							: sourcePremulB * (CONST_255 + targetA) + targetPremulB * (CONST_255 + sourceA) - 2 * targetPremulB * sourcePremulB - targetA * sourceA + CONST_255) >> 8);

						targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						targetR = (byte)Math.Min(CONST_255, (targetR * CONST_255 + targetA / 2) / targetA);
						targetG = (byte)Math.Min(CONST_255, (targetG * CONST_255 + targetA / 2) / targetA);
						targetB = (byte)Math.Min(CONST_255, (targetB * CONST_255 + targetA / 2) / targetA);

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

						targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
						targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
						targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);

						targetR = (byte)((2 * targetPremulR < targetA
							? 2 * sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency
							: sourcePremulR * (CONST_255 + targetA) + targetPremulR * (CONST_255 + sourceA) - 2 * targetPremulR * sourcePremulR - targetA * sourceA + CONST_255) >> 8);
						targetG = (byte)((2 * targetPremulG < targetA
							? 2 * sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency
							: sourcePremulG * (CONST_255 + targetA) + targetPremulG * (CONST_255 + sourceA) - 2 * targetPremulG * sourcePremulG - targetA * sourceA + CONST_255) >> 8);
						targetB = (byte)((2 * targetPremulB < targetA
							? 2 * sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency
							: sourcePremulB * (CONST_255 + targetA) + targetPremulB * (CONST_255 + sourceA) - 2 * targetPremulB * sourcePremulB - targetA * sourceA + CONST_255) >> 8);

						targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						targetR = (byte)Math.Min(CONST_255, (targetR * CONST_255 + targetA / 2) / targetA);
						targetG = (byte)Math.Min(CONST_255, (targetG * CONST_255 + targetA / 2) / targetA);
						targetB = (byte)Math.Min(CONST_255, (targetB * CONST_255 + targetA / 2) / targetA);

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
					sourceA = (byte)((color >> 24) & 0xFF);
					sourceR = (byte)((color >> 16) & 0xFF);
					sourceG = (byte)((color >> 8) & 0xFF);
					sourceB = (byte)((color) & 0xFF);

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

						targetPremulR = (byte)((targetR * targetA + 0xFF) >> 8);
						targetPremulG = (byte)((targetG * targetA + 0xFF) >> 8);
						targetPremulB = (byte)((targetB * targetA + 0xFF) >> 8);

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);

						targetR = (byte)((2 * targetPremulR < targetA
							? 2 * sourcePremulR * targetPremulR + sourcePremulR * targetTransparency + targetPremulR * sourceTransparency
							: sourcePremulR * (CONST_255 + targetA) + targetPremulR * (CONST_255 + sourceA) - 2 * targetPremulR * sourcePremulR - targetA * sourceA + CONST_255) >> 8);
						targetG = (byte)((2 * targetPremulG < targetA
							? 2 * sourcePremulG * targetPremulG + sourcePremulG * targetTransparency + targetPremulG * sourceTransparency
							: sourcePremulG * (CONST_255 + targetA) + targetPremulG * (CONST_255 + sourceA) - 2 * targetPremulG * sourcePremulG - targetA * sourceA + CONST_255) >> 8);
						targetB = (byte)((2 * targetPremulB < targetA
							? 2 * sourcePremulB * targetPremulB + sourcePremulB * targetTransparency + targetPremulB * sourceTransparency
							: sourcePremulB * (CONST_255 + targetA) + targetPremulB * (CONST_255 + sourceA) - 2 * targetPremulB * sourcePremulB - targetA * sourceA + CONST_255) >> 8);

						targetA = (byte)(sourceA + targetA - ((sourceA * targetA + CONST_255) >> 8));
						targetR = (byte)Math.Min(CONST_255, (targetR * CONST_255 + targetA / 2) / targetA);
						targetG = (byte)Math.Min(CONST_255, (targetG * CONST_255 + targetA / 2) / targetA);
						targetB = (byte)Math.Min(CONST_255, (targetB * CONST_255 + targetA / 2) / targetA);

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
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceR = source[sourceOffset + 4 * pixel];
					sourceG = source[sourceOffset + 4 * pixel + 1];
					sourceB = source[sourceOffset + 4 * pixel + 2];
					sourceA = source[sourceOffset + 4 * pixel + 3];
					sourceR = (byte)((sourceR * sourceA + 0xFF) >> 8);
					sourceG = (byte)((sourceG * sourceA + 0xFF) >> 8);
					sourceB = (byte)((sourceB * sourceA + 0xFF) >> 8);
					if (mask[maskOffset + pixel] < 255)
					{
						sourceR = (byte)((sourceR * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceG = (byte)((sourceG * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceB = (byte)((sourceB * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					}

					if (sourceA != 0)
					{
						targetR = target[targetOffset + 3 * pixel];
						targetG = target[targetOffset + 3 * pixel + 1];
						targetB = target[targetOffset + 3 * pixel + 2];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						int alphaProduct = sourceA * targetA;

						targetR = (byte)((2 * targetR < targetA
							? 2 * sourceR * targetR + sourceR * targetTransparency + targetR * sourceTransparency
							: alphaProduct - 2 * (targetA - targetR) * (sourceA - sourceR) + sourceR * targetTransparency + targetR * sourceTransparency + CONST_255) >> 8);
						targetG = (byte)((2 * targetG < targetA
							? 2 * sourceG * targetG + sourceG * targetTransparency + targetG * sourceTransparency
							: alphaProduct - 2 * (targetA - targetG) * (sourceA - sourceG) + sourceG * targetTransparency + targetG * sourceTransparency + CONST_255) >> 8);
						targetB = (byte)((2 * targetB < targetA
							? 2 * sourceB * targetB + sourceB * targetTransparency + targetB * sourceTransparency
							: alphaProduct - 2 * (targetA - targetB) * (sourceA - sourceB) + sourceB * targetTransparency + targetB * sourceTransparency + CONST_255) >> 8);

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
			byte sourceR;
			byte sourceG;
			byte sourceB;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 24) & 0xFF);
					sourceR = (byte)((color >> 16) & 0xFF);
					sourceG = (byte)((color >> 8) & 0xFF);
					sourceB = (byte)((color) & 0xFF);
					sourceR = (byte)((sourceR * sourceA + 0xFF) >> 8);
					sourceG = (byte)((sourceG * sourceA + 0xFF) >> 8);
					sourceB = (byte)((sourceB * sourceA + 0xFF) >> 8);
					if (mask[maskOffset + pixel] < 255)
					{
						sourceR = (byte)((sourceR * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceG = (byte)((sourceG * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceB = (byte)((sourceB * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					}

					if (sourceA != 0)
					{
						targetR = target[targetOffset + 3 * pixel];
						targetG = target[targetOffset + 3 * pixel + 1];
						targetB = target[targetOffset + 3 * pixel + 2];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						int alphaProduct = sourceA * targetA;

						targetR = (byte)((2 * targetR < targetA
							? 2 * sourceR * targetR + sourceR * targetTransparency + targetR * sourceTransparency
							: alphaProduct - 2 * (targetA - targetR) * (sourceA - sourceR) + sourceR * targetTransparency + targetR * sourceTransparency + CONST_255) >> 8);
						targetG = (byte)((2 * targetG < targetA
							? 2 * sourceG * targetG + sourceG * targetTransparency + targetG * sourceTransparency
							: alphaProduct - 2 * (targetA - targetG) * (sourceA - sourceG) + sourceG * targetTransparency + targetG * sourceTransparency + CONST_255) >> 8);
						targetB = (byte)((2 * targetB < targetA
							? 2 * sourceB * targetB + sourceB * targetTransparency + targetB * sourceTransparency
							: alphaProduct - 2 * (targetA - targetB) * (sourceA - sourceB) + sourceB * targetTransparency + targetB * sourceTransparency + CONST_255) >> 8);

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
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{

					sourceGray = source[sourceOffset + 2 * pixel];
					sourceA = source[sourceOffset + 2 * pixel + 1];
					sourceGray = (byte)((sourceGray * sourceA + 0xFF) >> 8);

					if (mask[maskOffset + pixel] < 255)
					{
						sourceGray = (byte)((sourceGray * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					}

					if (sourceA != 0)
					{
						targetGray = target[targetOffset + pixel];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						int alphaProduct = sourceA * targetA;

						targetGray = (byte)((2 * targetGray < targetA
							? 2 * sourceGray * targetGray + sourceGray * targetTransparency + targetGray * sourceTransparency
							: alphaProduct - 2 * (targetA - targetGray) * (sourceA - sourceGray) + sourceGray * targetTransparency + targetGray * sourceTransparency + CONST_255) >> 8);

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
			byte sourceGray;
			int pixel;
			for (pixel = 0; pixel < count; pixel++)
			{
				if (mask[maskOffset + pixel] != 0)
				{
					sourceA = (byte)((color >> 8) & 0xFF);
					sourceGray = (byte)((color) & 0xFF);
					sourceGray = (byte)((sourceGray * sourceA + 0xFF) >> 8);

					if (mask[maskOffset + pixel] < 255)
					{
						sourceGray = (byte)((sourceGray * mask[maskOffset + pixel] + 0xFF) >> 8);
						sourceA = (byte)((sourceA * mask[maskOffset + pixel] + 0xFF) >> 8);
					}

					if (sourceA != 0)
					{
						targetGray = target[targetOffset + pixel];

						const byte CONST_ONE = 0xFF;
						const byte CONST_255 = 0xFF;
						byte targetTransparency = (byte)(CONST_ONE - targetA);
						byte sourceTransparency = (byte)(CONST_ONE - sourceA);
						int alphaProduct = sourceA * targetA;

						targetGray = (byte)((2 * targetGray < targetA
							? 2 * sourceGray * targetGray + sourceGray * targetTransparency + targetGray * sourceTransparency
							: alphaProduct - 2 * (targetA - targetGray) * (sourceA - sourceGray) + sourceGray * targetTransparency + targetGray * sourceTransparency + CONST_255) >> 8);

						target[targetOffset + pixel] = targetGray;
					}
				}
			}
		}
	}
}
