/*
 * Reads a TIFF-style header and its chain of directories from a stream into a list of VectorLayout
 * objects, then runs post-processing passes over them. CheckVector picks a byte-order reader from
 * the first two bytes, checks the value 42, follows directory offsets until one ends the chain,
 * and fills each layout with entries from CopyPackage. The list lives on the instance, so results
 * from successive calls accumulate.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.iOS
{
	internal class DeploymentService
	{
		/// <summary>
		/// Never cleared, so parsing twice on one instance appends the second stream's layouts
		/// after the first.
		/// </summary>
		private List<VectorLayout> activeValues;
		internal DeploymentService()
		{
			activeValues = new List<VectorLayout>();
		}

		internal List<VectorLayout> TestLine
		{
			get
			{
				return activeValues;
			}
		}

		internal void CheckVector(Stream activeValues)
		{
			// Uses base offset 0 and turns on both optional passes.
			CheckVector(activeValues, 0L, true, true);
		}

		internal void CheckVector(Stream activeValues, long urlDisposed, bool keywordsMap, bool versionSet)
		{
			FileContext reader = null;
			var session = activeValues.ReadByte();
			int context = activeValues.ReadByte();
			// 'II' or 'MM' is the TIFF byte-order mark, and it decides which reader decodes every
			// later value.
			if (session == 'I' && context == 'I')
			{
				reader = new DomainConverter(activeValues);
			}
			else if (session == 'M' && context == 'M')
			{
				reader = new TreeNodeService(activeValues);
			}
			else
			{
				throw new TiffDecodeException(SolutionQueue.TestLine(27290));
			}

			context = reader.CheckVector();
			if (context != 42)
			{
				throw new TiffDecodeException( string.Format(SolutionQueue.TestLine(27369), context));
			}

			var visitedOffsets = new HashSet<long>();

			// Stops on a zero offset, an offset at or past the stream end, or an offset already
			// visited, which prevents looping forever on a cyclic chain.
			while (true)
			{
				uint submitted = reader.TestIcon();
				if (submitted <= 0)
				{
					break;
				}

				if (urlDisposed + submitted >= activeValues.Length)
				{
					break;
				}

				if (!visitedOffsets.Add(urlDisposed + submitted))
				{
					break;
				}

				activeValues.Seek(urlDisposed + submitted, SeekOrigin.Begin);

				var toolbarsEnabled = reader.CheckVector();

				if (toolbarsEnabled < 0)
				{
					break;
				}

				var variable = new VectorLayout(reader, !keywordsMap);

				this.activeValues.Add(variable);

				for (; toolbarsEnabled > 0; toolbarsEnabled--)
				{
					var uri = CopyPackage(reader);

					if (uri == null)
					{
						break;
					}

					// Entries are keyed by tag, so a repeated tag overwrites the earlier entry.
					variable.JoinVector[uri.TestIcon] = uri;
				}
			}

			// Each pass finishes over all layouts before the next one starts.
			for (int i = 0; i < this.activeValues.Count; i++)
			{
				this.activeValues[i].DeleteBookmark();
			}

			for (int i = 0; i < this.activeValues.Count; i++)
			{
				this.activeValues[i].GenerateDeployment();
			}

			if (keywordsMap)
			{
				for (int i = 0; i < this.activeValues.Count; i++)
				{
					this.activeValues[i].ListAddin();
				}
			}

			if (versionSet)
			{
				for (int i = 0; i < this.activeValues.Count; i++)
				{
					this.activeValues[i].GeneratePlugin();
				}
			}
		}
		private CommandTable CopyPackage(FileContext activeValues)
		{
			var tag = activeValues.CopyPackage();

			if (tag <= 0)
			{
				return null;
			}

			var type = (PageType) activeValues.CheckVector();
			var deviceExtension = activeValues.DisconnectWindow();

			uint value = 0;

			// In this case a second value is read and then discarded.
			if (type == PageType.urlDisposed && deviceExtension == 1)
			{
				value = activeValues.CopyPackage();
				var sizes = activeValues.CheckVector();
			}
			else
			{
				value = activeValues.TestIcon();
			}

			var ifdTag = new CommandTable();
			ifdTag.TestIcon = (ResourceEditor)tag;

			ifdTag.OpenPlugin = type;
			ifdTag.ReplaceToolbar = value;
			ifdTag.RemoveDirectory = deviceExtension;

			// Here the value is used as an offset: the reader saves its position, reads numerator
			// and denominator, then restores it. For example, 72 and 1 gives 72.0, while a
			// denominator of 0 leaves OpenContext unset.
			if (type == PageType.versionSet)
			{
				var stream = activeValues.ReplaceToolbar.Position;
				var resultOffset = activeValues.ReplaceToolbar.Seek((long) value, SeekOrigin.Begin);
				var numerator = activeValues.TestIcon();
				var denominator = activeValues.TestIcon();

				activeValues.ReplaceToolbar.Position = stream;

				if (denominator != 0)
				{
					ifdTag.OpenContext = (double) numerator/denominator;
				}
			}

			return ifdTag;
		}
	}
}
