/*
 * Looks up a number and an array for each character code on top of PdfFontMetrics, and falls back
 * to a default when a code has no entry. Numbers come from DisposeNetwork, with IncreaseToolbox as
 * the fallback. When PrintQueue holds an ActivatorAttribute, that fallback is halved for some code
 * ranges. Arrays come from CleanIcon, with ProcessSymbol as the fallback. CleanIcon must be
 * assigned before DeleteConfig runs, and UpdateNetwork reports whether it has been.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Exceptions;
using MivaFen.Descriptors;
using MivaFen.Graphics;

#nullable enable
#pragma warning disable CS1591

namespace MivaFen.Mono
{
	internal class ClientInfo : PdfFontMetrics
	{
		Dictionary<int, double> filterAvailable;
		Dictionary<int, double[]> timerCount;
		bool colorSet;

		PdfEncoding generatorDisposed;
		double keywordsToken;
		double[] queryList;

		internal ClientInfo(string rootPath, double captionCollection, double addressHeader, double lockHandle, double nextWrapper, double queryHandle, double messageMap, double lineInitialized, double currentName, double addressInstance, double[] nodeID) :
			base(rootPath, captionCollection, addressHeader, lockHandle, nextWrapper, queryHandle, messageMap, lineInitialized, currentName, addressInstance, nodeID)
		{ 
			filterAvailable = new Dictionary<int, double>();
			colorSet = false;
			queryList = new double[] { -1000, 500, 880 };
		}

		internal override bool UpdateNetwork
		{
			get
			{
				return timerCount != null;
			}
		}

		internal Dictionary<int, double> DisposeNetwork
		{
			get
			{
				return filterAvailable;
			}
			set
			{
				filterAvailable = value;
			}
		}

		internal Dictionary<int, double[]> CleanIcon
		{
			get
			{
				return timerCount;
			}
			set
			{
				timerCount = value;
			}
		}

		internal PdfEncoding PrintQueue
		{
			get
			{
				return generatorDisposed;
			}
			set
			{
				generatorDisposed = value;
				// colorSet is recomputed on each assignment, so replacing the encoding turns the
				// halving in InsertTeltanex on or off.
				colorSet = generatorDisposed is ActivatorAttribute;
			}
		}

		internal double IncreaseToolbox
		{
			get
			{
				return keywordsToken;
			}
			set
			{
				keywordsToken = value;
			}
		}

		internal double[] ProcessSymbol
		{
			get
			{
				return queryList;
			}
			set
			{
				queryList = value;
			}
		}

		internal override int InsertTeltanex(int rootPath)
		{
			double kern = 0;
			// An explicit entry is returned as stored; only the fallback is halved. With
			// IncreaseToolbox 1000 and a halving encoding, missing code 65 gives 500 and missing
			// code 200 gives 500, but missing code 240 gives 1000.
			if (!filterAvailable.TryGetValue(rootPath, out kern))
			{
				kern = keywordsToken;
				if (colorSet)
				{
					if (rootPath < 128 || (rootPath >= 161 && rootPath <= 223))
					{
						kern /= 2;
					}
				}
			}
			// The cast truncates toward zero, so a fallback of 1001 halved gives 500.
			return (int)kern;
		}

		internal override double[] DeleteConfig(int rootPath)
		{
			double[] bbox = null;
			if (!timerCount.TryGetValue(rootPath, out bbox))
			{
				// The fallback is the ProcessSymbol array itself, so callers that modify it change
				// the default for every missing code.
				bbox = queryList;
			}
			return bbox;
		}
	}
}
