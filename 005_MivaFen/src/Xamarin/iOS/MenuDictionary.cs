/*
 * Adapts blocks from an AssistantTree source between integer (type 3) and double (type 4) samples,
 * using fixed-point scaling by a count of fractional bits. Ordered and unordered requests both go
 * through ConvertBlock, which asks the source for a block and, if its format differs from the
 * caller's, converts the samples into the caller's block. The cached _block is replaced by the
 * source's result on every call.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal class MenuDictionary : EmulatorScope
	{
		private int _fractionalBits;

		private readonly AssistantTree _source;

		private ConfigSet _block = new ConfigTree();

		internal MenuDictionary(AssistantTree source, int fractionalBits)
			: base(source)
		{
			_source = source;
			_fractionalBits = fractionalBits;
		}

		internal MenuDictionary(AssistantTree source)
			: base(source)
		{
			_source = source;
			_fractionalBits = 0;
		}

		/// <summary>
		/// Ignores component; reports the current bit count, which a type-4 conversion can change.
		/// </summary>
		internal override int DisableView(int component)
		{
			return _fractionalBits;
		}

		internal override ConfigSet CleanDomain(ConfigSet block, int component)
		{
			return ConvertBlock(block, block == null ? component : component, false);
		}

		internal override ConfigSet OrderMethod(ConfigSet block, int component)
		{
			return ConvertBlock(block, component, true);
		}

		private ConfigSet ConvertBlock(ConfigSet block, int component, bool ordered)
		{
			ConfigSet emu;
			int colorTypeUsed = block.ChangeDomain;
			// Same format: the caller's block goes straight to the source; otherwise its geometry
			// is copied onto the cached block so the source is asked in its own format.
			if (colorTypeUsed == _block.ChangeDomain)
			{
				emu = block;
			}
			else
			{
				emu = _block;
				emu.activeKeywords = block.activeKeywords;
				emu.previousName = block.previousName;
				emu.nextCaption = block.nextCaption;
				emu.managerPosition = block.managerPosition;
			}
			_block = ordered ? _source.OrderMethod(emu, component) : _source.CleanDomain(emu, component);
			if (_block.ChangeDomain == colorTypeUsed)
			{
				return _block;
			}
			// Dimensions come from the source's result; the destination is packed with stride
			// equal to width and offset 0.
			int width = _block.nextCaption;
			int height = _block.managerPosition;
			switch (colorTypeUsed)
			{
				case 3:
				{
					int[] dstInt32 = (int[]) block.AttachControl;
					// The caller's array is reused when large enough, otherwise replaced.
					if (dstInt32 == null || dstInt32.Length < (width * height))
					{
						dstInt32 = new int[width * height];
						block.AttachControl = dstInt32;
					}
					block.rootName = _block.nextCaption;
					block.containerToken = 0;
					block.previousTimer = _block.previousTimer;
					double[] srcFloat_32 = (double[]) _block.AttachControl;
					if (_fractionalBits != 0)
					{
						// With 8 bits the factor is 256: 1.25 becomes (int)320.5 = 320 and -1.25
						// becomes (int)-320.5 = -320, so rounding is half away from zero.
						double twoPowerUserData = (1 << _fractionalBits);
						for (int yid = height - 1, didx = width * height - 1, sidx = _block.containerToken + (height - 1) * _block.rootName + width - 1; yid >= 0; --yid)
						{
							for (int off = didx - width; didx > off; --didx, --sidx)
							{
								if (srcFloat_32[sidx] > 0.0)
								{
									dstInt32[didx] = (int) (srcFloat_32[sidx] * twoPowerUserData + .5);
								}
								else
								{
									dstInt32[didx] = (int) (srcFloat_32[sidx] * twoPowerUserData - .5);
								}
							}
							sidx -= _block.rootName - width;
						}
					}
					else
					{
						for (int yid = height - 1, didx = width * height - 1, sidx = _block.containerToken + (height - 1) * _block.rootName + width - 1; yid >= 0; --yid)
						{
							for (int off = didx - width; didx > off; --didx, --sidx)
							{
								if (srcFloat_32[sidx] > 0.0)
								{
									dstInt32[didx] = (int) (srcFloat_32[sidx] + .5);
								}
								else
								{
									dstInt32[didx] = (int) (srcFloat_32[sidx] - .5);
								}
							}
							sidx -= _block.rootName - width;
						}
					}
					break;
				}
				case 4:
				{
					double[] dstFloat_32 = (double[]) block.AttachControl;
					if (dstFloat_32 == null || dstFloat_32.Length < (width * height))
					{
						dstFloat_32 = new double[width * height];
						block.AttachControl = dstFloat_32;
					}
					block.rootName = _block.nextCaption;
					block.containerToken = 0;
					block.previousTimer = _block.previousTimer;
					int[] srcInt32 = (int[]) _block.AttachControl;
					// The bit count is refreshed from the source for this component before scaling
					// and kept for later calls.
					_fractionalBits = _source.DisableView(component);
					if (_fractionalBits != 0)
					{
						// Inverse scaling: with 8 bits, 320 becomes 1.25.
						double Fof2_userData = 1.0 / (1 << _fractionalBits);
						for (int yid = height - 1, didx = width * height - 1, sidx = _block.containerToken + (height - 1) * _block.rootName + width - 1; yid >= 0; --yid)
						{
							for (int off = didx - width; didx > off; --didx, --sidx)
							{
								dstFloat_32[didx] = srcInt32[sidx] * Fof2_userData;
							}
							sidx -= _block.rootName - width;
						}
					}
					else
					{
						for (int yid = height - 1, didx = width * height - 1, sidx = _block.containerToken + (height - 1) * _block.rootName + width - 1; yid >= 0; --yid)
						{
							for (int off = didx - width; didx > off; --didx, --sidx)
							{
								dstFloat_32[didx] = srcInt32[sidx];
							}
							sidx -= _block.rootName - width;
						}
					}
					break;
				}
				default:
				{
					// Only types 3 and 4 can be converted; any other mismatch throws.
					throw new ArgumentException(GroupType.DisableDevice(515752));
				}
			}
			return block;
		}
	}
}
