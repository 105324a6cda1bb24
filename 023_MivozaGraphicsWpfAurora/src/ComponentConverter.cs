using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ComponentConverter
	{
		private Int32 maxBitsPerComponent;
		private Int32 maxBitsPerCoordinate;
		private Int32 zeroEncodingBits;
		private Int32 nBitsEncodingBits;

		private Int32 coordinateMaxValue;
		private Int32 componentMaxValue;

		private Double xMin;
		private Double xMax;
		private Double yMin;
		private Double yMax;

		private Double[] decodeMins;
		private Double[] decodeMaxs;

		private PdfColorSpace colorSpace;
		private PdfFunction[] functions;

		private BitStreamReader reader;

		internal ComponentConverter()
		{
		}

		internal Boolean DisposeMemory
		{
			get { return this.reader.NoMoreData; }
		}

		internal Boolean ExitServer(GraphicShading aInitData)
		{
			PdfCosStream coreDictionary = aInitData.CosShading as PdfCosStream;
			if (coreDictionary == null)
				return false;

			this.maxBitsPerCoordinate = (Int32)coreDictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0D);
			this.maxBitsPerComponent = (Int32)coreDictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10D);
			this.nBitsEncodingBits = (Int32)coreDictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1D);

			if (this.maxBitsPerCoordinate == 0 || this.maxBitsPerComponent == 0)
				return false;

			if (this.maxBitsPerCoordinate < 1 || this.maxBitsPerCoordinate > 32 ||
				this.maxBitsPerComponent < 1 || this.maxBitsPerComponent > 31 ||
				this.nBitsEncodingBits < 0 || this.nBitsEncodingBits > 32)
				return false;

			this.zeroEncodingBits = (Int32)aInitData.ColorSpace.ColorComponentCount;
			if (this.zeroEncodingBits > 8)
				return false;

			if (aInitData.Functions.Length > 0)
				this.zeroEncodingBits = 1;

			this.coordinateMaxValue = this.maxBitsPerCoordinate == 32 ? -1 : (1 << this.maxBitsPerCoordinate) - 1;
			this.componentMaxValue = (1 << this.maxBitsPerComponent) - 1;

			PdfCosArray decode = coreDictionary[PdfNames.Decode] as PdfCosArray;
			if (decode is null || decode.Length != 4 + 2 * this.zeroEncodingBits)
				return false;

			this.xMin = decode.GetElementAsNumber(0);
			this.xMax = decode.GetElementAsNumber(1);

			this.yMin = decode.GetElementAsNumber(2);
			this.yMax = decode.GetElementAsNumber(3);

			this.decodeMins = new Double[this.zeroEncodingBits];
			this.decodeMaxs = new Double[this.zeroEncodingBits];

			for (Int32 i = 0; i < this.zeroEncodingBits; i++)
			{
				this.decodeMins[i] = decode.GetElementAsNumber(i * 2 + 4);
				this.decodeMaxs[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			this.reader = new BitStreamReader(coreDictionary.DecodedStream);
			this.reader.Init();

			this.colorSpace = aInitData.ColorSpace;
			this.functions = aInitData.Functions;

			return true;
		}

		private Int32 RemovePlugin()
		{
			return (Int32)(this.reader.ReadBits(this.nBitsEncodingBits) & 3);
		}

		private void NavigateConnection(ref Double aX, ref Double aY)
		{
			aX = this.xMin + (UInt32)this.reader.ReadBits(this.maxBitsPerCoordinate) * (this.xMax - this.xMin) / (UInt32)this.coordinateMaxValue;
			aY = this.yMin + (UInt32)this.reader.ReadBits(this.maxBitsPerCoordinate) * (this.yMax - this.yMin) / (UInt32)this.coordinateMaxValue;
		}

		private void OrderContext(ref Double aR, ref Double aG, ref Double aB, Int32 count)
		{
			Int32 i;
			Double[] components = new Double[8];
			for (i = 0; i < this.zeroEncodingBits; i++)
			{
				components[i] = (double)this.decodeMins[i] +
					(double)this.reader.ReadBits(this.maxBitsPerComponent) *
					(this.decodeMaxs[i] - this.decodeMins[i]) / (double)this.componentMaxValue;
			}

			Byte[] output = new Byte[3];

			if (this.functions.Length == 1)
			{
				components = this.functions[0].Calculate(components);
			}
			else if (this.functions.Length > 1)
			{
				// An array of functions gives one component each.
				Double[] input = components;
				components = new Double[this.functions.Length];
				for (i = 0; i < this.functions.Length; i++)
				{
					components[i] = this.functions[i].Calculate(input)[0];
				}
			}

			this.colorSpace.ConvertToRgb(components, 0, output, 0, count);

			aR = output[0] / 255D;
			aG = output[1] / 255D;
			aB = output[2] / 255D;
		}

		internal Int32 DisconnectClient(FormStack aPatch, PdfMatrix aMatrix, Int32 count)
		{
			Int32 flag = RemovePlugin();

			NavigateConnection(ref aPatch.x, ref aPatch.y);

			aMatrix.TransformPoint(ref aPatch.x, ref aPatch.y);

			OrderContext(ref aPatch.aR, ref aPatch.aG, ref aPatch.aB, count);
			this.reader.ByteAlign();

			return flag;
		}

		internal Boolean ReplaceBitmap(FormStack[] aOutput, Int32 aStart, Int32 count,
			PdfMatrix aMatrix, Int32 cnt)
		{
			for (Int32 i = aStart; i < aStart + count; i++)
			{
				if (this.reader.NoMoreData)
					return false;

				NavigateConnection(ref aOutput[i].x, ref aOutput[i].y);

				aMatrix.TransformPoint(ref aOutput[i].x, ref aOutput[i].y);

				OrderContext(ref aOutput[i].aR, ref aOutput[i].aG, ref aOutput[i].aB, cnt);
				this.reader.ByteAlign();
			}

			return true;
		}
	}
}
