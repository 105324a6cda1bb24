/*
 * Wraps a DomainType that JoinCondition creates and loads, then forwards encoding-table access and
 * the integer lookups to it. JoinCondition must run first, since every forwarding member
 * dereferences the container it sets. Glyph building goes through a fresh StubList over that
 * container.
 */
using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using System.Windows.Threading;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class AspectScope : MethodService
	{
		private DomainType parentContainer;


		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] QuoteSolution
		{
			get
			{
				return parentContainer.QuoteSolution;
			}
		}


		internal BuilderLoader DisableProcess
		{
			get
			{
				// Returns a shared static value, so every instance returns the same object.
				return BuilderLoader.valuesEnabled;
			}
		}


		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable CloneDockingPane
		{
			get
			{
				return this.parentContainer.CloneDockingPane;
			}
			set 
			{
				this.parentContainer.CloneDockingPane = value;
			}
		}


		/// <summary>
		/// Replaces any earlier container, copies two of its values into inherited fields, and
		/// always returns true.
		/// </summary>
		internal bool JoinCondition(string valuesEnabled)
		{
			this.parentContainer = new DomainType();
			this.parentContainer.JoinCondition(valuesEnabled);
			this.currentVersion = this.parentContainer.FormatIcon;
			this.nextUserData = this.parentContainer.ReduceAssembly;
			return true;
		}


		internal ActivitySite DetachAssembly()
		{
			ActivitySite result = null;
			// Null when the font has no table with this tag; otherwise a new ActivitySite reads
			// the raw table bytes.
			OtfTable fontTable = this.parentContainer.ReduceTreeNode.GetFontTable(1128678944);
			if (fontTable != null)
			{
				result = new ActivitySite();
				result.JoinCondition(new MemoryStream(fontTable.TableData), true);
			}
			return result;
		}

		internal override int OpenDeployment(string valuesEnabled)
		{
			return this.parentContainer.OpenDeployment(valuesEnabled);
		}


		internal override int ProcessActivity(int valuesEnabled)
		{
			return this.parentContainer.ProcessActivity(valuesEnabled);

		}


		protected override GlyphDefinition RegisterIcon(int valuesEnabled, double optionsCollection, ExtensibleGraphicPath currentMessage)
		{
			StubList stubList = new StubList(this.parentContainer);
			// A zero index reaches SearchTextFile as -1; other values pass through unchanged.
			if (valuesEnabled == 0)
			{
				valuesEnabled = -1;
			}
			return stubList.SearchTextFile(valuesEnabled, CheckConnection.ShowDomain, optionsCollection, currentMessage);
		}


		internal override int ToggleCommand(int valuesEnabled)
		{
			return this.parentContainer.ToggleCommand(valuesEnabled);
		}
	}
}
