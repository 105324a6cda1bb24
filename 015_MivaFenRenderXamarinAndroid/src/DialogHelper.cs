/*
 * Defines 24 internal enum members without explicit values, so each equals its declaration index,
 * from keywordsInstance at 0 to @lock at 23.
 */
using Android.Graphics;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Resources;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Security;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum DialogHelper
	{
		keywordsInstance,
		valuesID,
		userDataHandle,
		logInitialized,
		namesPosition,
		nodeAvailable,
		addressInstance,
		nextPropStore,
		fontSet,
		variableInitialized,
		managerID,
		keywordsList,
		lineCollection,
		keywordsCollection,
		versionEnabled,
		childWindow,
		previousReason,
		logCollection,
		rootId,
		messageDisposed,
		childKeywords,
		containerSet,
		currentVariable,
		/// <summary>
		/// The @ prefix lets the keyword lock serve as a member name.
		/// </summary>
		@lock,
	}
}
