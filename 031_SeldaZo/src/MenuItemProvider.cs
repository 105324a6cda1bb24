/*
 * Splits one render job across several tile renderers. LoadSolution must run first: it moves the
 * bounds to the origin, divides them into one box per tile, and creates a PackageDesigner per tile
 * with its own cloned graphic renderer and a fresh unsignalled event. FormatDrive, FindSymbol and
 * ChangeDomain then fan a call out to every designer, and ChangeTreeNode gathers their non-null
 * errors. Before LoadSolution, the designer array is null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo;
internal class MenuItemProvider : PdfTileRenderer
{
	private int categoryAvailable;

	/// <summary>
	/// Number of tiles. Two or more splits the bounds; one or fewer keeps a single box.
	/// </summary>
	private int userDataSet;

	private PackageDesigner[] firstUrl;

	/// <summary>
	/// Shared with the caller. Tile i signals through slot i+1, so the array needs at least tiles+1
	/// entries; slot 0 is never set here.
	/// </summary>
	private ManualResetEventSlim[] sessionEnabled;

	internal MenuItemProvider(int lastPropStore, int userDataSet, IGraphicRenderer nextFilter, ManualResetEventSlim[] generatorID)
		: base(0, userDataSet)
	{
		categoryAvailable = lastPropStore;
		this.userDataSet = userDataSet;
		base.graphicRenderer = nextFilter;
		sessionEnabled = generatorID;
	}

	internal override void LoadSolution(PdfRenderingSurface lastPropStore, BoundingBox userDataSet, BoundingBox nextFilter, PdfStandardRectangle generatorID, PdfRendererSettings variableLength, int previousLog, double categoryAvailable)
	{
		if (graphicRenderer == null)
		{
			// A renderer is only created when none was supplied. Each tile receives a clone of it
			// rather than the shared instance.
			graphicRenderer = new EditorScope(this.userDataSet, variableLength);
		}
		// Shifts the box to the origin while keeping its size. For example, X1=100, X2=300 becomes
		// X1=0, X2=200.
		userDataSet.X2 -= userDataSet.X1;
		userDataSet.Y2 -= userDataSet.Y1;
		userDataSet.X1 = 0;
		userDataSet.Y1 = 0;
		lastPropStore.Bounds = userDataSet;
		BoundingBox[] array = ((this.userDataSet <= 1) ? new BoundingBox[1] { userDataSet } : userDataSet.Split(this.userDataSet));
		firstUrl = new PackageDesigner[this.userDataSet];
		for (int i = 0; i < this.userDataSet; i++)
		{
			PdfTileRenderer pdfTileRenderer = new PdfTileRenderer(i, this.userDataSet, variableLength.EnableRenderingCache);
			pdfTileRenderer.GraphicRenderer = graphicRenderer.Clone();
			pdfTileRenderer.LoadSolution(lastPropStore, userDataSet, array[i], generatorID, variableLength, previousLog, categoryAvailable);
			sessionEnabled[i + 1] = new ManualResetEventSlim(initialState: false);
			firstUrl[i] = new PackageDesigner(pdfTileRenderer, this.categoryAvailable, variableLength, sessionEnabled[i + 1]);
			firstUrl[i].LoadSolution = Activity.ExtractEditor(31704) + i;
			firstUrl[i].FormatDrive();
		}
	}

	internal override void FormatDrive()
	{
		for (int i = 0; i < userDataSet; i++)
		{
			firstUrl[i].BuildToolbar.FormatDrive();
		}
	}

	internal void FindSymbol()
	{
		for (int i = 0; i < userDataSet; i++)
		{
			firstUrl[i].BuildToolbar.GraphicRenderer.PostProcessRenderingSurface();
		}
	}

	internal override void ChangeDomain(PdfRenderNode lastPropStore, PdfRendererSettings userDataSet)
	{
		for (int i = 0; i < this.userDataSet; i++)
		{
			// The cast through object fails at run time unless the node really is a StreamHelper.
			firstUrl[i].ChangeDomain((StreamHelper)(object)lastPropStore);
		}
	}

	internal List<PdfRenderingError> ChangeTreeNode()
	{
		List<PdfRenderingError> list = new List<PdfRenderingError>();
		for (int i = 0; i < firstUrl.Length; i++)
		{
			if (firstUrl[i].IncreaseConfig != null)
			{
				list.Add(firstUrl[i].IncreaseConfig);
			}
		}
		return list;
	}
}
