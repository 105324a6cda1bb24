using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Diagnostics.Contracts;
using MivaFen.Actions;
using MivaFen.AcroForms;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.Color.Space;
using MivaFen.Graphics.Operators;
using MivaFen.Navigation;
using MivaFen.Transforms;
using MivaFen.Tagging;
#region MivaFen.Xamarin

namespace MivaFen.Xamarin.Mac
{
	class DeploymentAttribute
	{
		#region Internal methods

		internal DeploymentAttribute()
		{
		}

		#endregion

		#region Internal static methods

		internal
#if PDFCONTRIBUTION
        static
#else
        static
#endif
        void OrderNetwork(NetworkLoader activeOptions)
		{
			Dictionary<string, PdfCosStream> parentFilter = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> messageCount = new HashSet<PdfCosDictionaryContainer>();
			PdfCosDictionary page = activeOptions.AddMemory[PdfNames.Pages] as PdfCosDictionary;
			activeOptions.GenerateRegistry.Clear();
			activeOptions.OpenTreeNode(page);
			int index = 0;
			while (index < activeOptions.GenerateRegistry.Count)
			{
				PdfCosDictionary resources = activeOptions.GenerateRegistry[index][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
					ClearVector(resources, parentFilter, messageCount);
				index++;
			}
		}

		internal
#if PDFCONTRIBUTION
        static
#else
        static
#endif
        void OrderNetwork(PdfFixedDocument activeOptions)
		{
			Dictionary<string, PdfCosStream> parentFilter = new Dictionary<string, PdfCosStream>();
			HashSet<PdfCosDictionaryContainer> messageCount = new HashSet<PdfCosDictionaryContainer>();
			int pageIndex = 0;
			while (pageIndex < activeOptions.Pages.Count)
			{
				PdfCosDictionary resources = activeOptions.Pages[pageIndex].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
					ClearVector(resources, parentFilter, messageCount);
				pageIndex++;
			}
		}

		#endregion

		#region Private methods

		private
#if PDFCONTRIBUTION
        static
#else
        static
#endif
        void ClearVector(PdfCosDictionary activeOptions, Dictionary<string, PdfCosStream> parentFilter, HashSet<PdfCosDictionaryContainer> messageCount)
		{
			PdfCosDictionary dictionary = activeOptions[PdfNames.XObject] as PdfCosDictionary;
			if (dictionary != null)
			{
				foreach (string key in dictionary.Keys)
				{
					PdfCosStream cosObject = dictionary[key] as PdfCosStream;
					if (cosObject != null)
					{
						string subtype = cosObject.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
						if (subtype == TreeNodeService.ClearVector(12840))
						{
							bool found = false;
							foreach (KeyValuePair<string, PdfCosStream> keyValuePair in parentFilter)
							{
								if (UpdateSelection(keyValuePair.Value, cosObject))
								{
									dictionary[key] = keyValuePair.Value;
									found = true;
									break;
								}
							}
							if (!found)
								parentFilter[TreeNodeService.ClearVector(14887) + parentFilter.Count.ToString()] = cosObject;
						}
						if (subtype == TreeNodeService.ClearVector(14871))
						{
							PdfCosDictionary resources = cosObject[PdfNames.Resources] as PdfCosDictionary;
							if (!messageCount.Contains(cosObject))
							{
								messageCount.Add(cosObject);
								if (resources != null)
									ClearVector(resources, parentFilter, messageCount);
							}
						}
					}
				}
			}
		}

		private static bool UpdateSelection(PdfCosStream activeOptions, PdfCosStream parentFilter)
		{
			int firstWidth = activeOptions.CloneActivity(PdfNames.Width, 0);
			int secondWidth = parentFilter.CloneActivity(PdfNames.Width, 0);
			if (firstWidth != secondWidth || firstWidth == secondWidth && firstWidth == 0)
				return false;
			int firstHeight = activeOptions.CloneActivity(PdfNames.Height, 0);
			int secondHeight = parentFilter.CloneActivity(PdfNames.Height, 0);
			if (firstHeight != secondHeight || firstHeight == secondHeight && firstHeight == 0)
				return false;
			int firstBits = activeOptions.CloneActivity(PdfNames.BitsPerComponent, 0);
			int secondBits = parentFilter.CloneActivity(PdfNames.BitsPerComponent, 0);
			if (firstBits != secondBits || firstBits == secondBits && firstBits == 0)
				return false;
			string firstColorSpace = activeOptions.GetKeyValueAsString(PdfNames.ColorSpace, string.Empty);
			string secondColorSpace = parentFilter.GetKeyValueAsString(PdfNames.ColorSpace, string.Empty);
			if (firstColorSpace != secondColorSpace || (firstColorSpace == secondColorSpace && firstColorSpace == string.Empty))
			{
				string firstImageMask = activeOptions.GetKeyValueAsString(PdfNames.ImageMask, TreeNodeService.ClearVector(14892));
				string secondImageMask = parentFilter.GetKeyValueAsString(PdfNames.ImageMask, TreeNodeService.ClearVector(14892));
				if (firstImageMask != secondImageMask || (firstImageMask == secondImageMask && firstImageMask == TreeNodeService.ClearVector(14892)))
					return false;
			}
			int firstLength = activeOptions.CloneActivity(PdfNames.Length, 0);
			int secondLength = parentFilter.CloneActivity(PdfNames.Length, 0);
			if (firstLength != secondLength || firstLength == secondLength && firstLength == 0)
				return false;
			PdfBlockStream internalStream1 = (PdfBlockStream)activeOptions.InternalStream;
			PdfBlockStream internalStream2 = (PdfBlockStream)parentFilter.InternalStream;
			if (internalStream1.Length != internalStream2.Length)
				return false;
			long remaining = internalStream1.Length;
			List<byte[]> blockStream1 = internalStream1.CloseDialog;
			List<byte[]> blockStream2 = internalStream2.CloseDialog;
			int index = 0;
			while (remaining > 0)
			{
				int count = (int)Math.Min(remaining, blockStream1[index].Length);
				for (int i = 0; i < count; ++i)
				{
					if (blockStream1[index][i] != blockStream2[index][i])
						return false;
				}
				remaining -= count;
				++index;
			}
			PdfCosStream firstMask = activeOptions[PdfNames.SMask] as PdfCosStream;
			PdfCosStream secondMask = parentFilter[PdfNames.SMask] as PdfCosStream;
			if (firstMask != secondMask)
				return false;
			return true;
		}

		#endregion
	}
}
#endregion
