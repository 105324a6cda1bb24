/*
 * Holds three ActionTable values, each followed by an object, exactly as passed to the
 * constructor, and exposes them through read-only properties. With no setters, an instance never
 * changes after construction.
 */
namespace MivaFen.Wpf
{
	internal class TemplateCollection
	{
		#region Fields

		/// <summary>
		/// The property names do not echo the field names. ProcessAssistant, PublishComponent,
		/// BatchBuildPage, SelectControl, PrintDisk and DeployOutline return these six fields in
		/// declaration order.
		/// </summary>
		private DriveTree.ActionTable logPosition;
		private object managerInitialized;
		private DriveTree.ActionTable pathHeader;
		private object firstWindow;
		private DriveTree.ActionTable lockMap;
		private object generatorDisposed;
		#endregion // Fields

		#region Constructors

		/// <summary>
		/// Initializes the new instance of <see cref="TemplateCollection"/> class.
		/// </summary>
		internal TemplateCollection(DriveTree.ActionTable logPosition, object managerInitialized, DriveTree.ActionTable pathHeader, object firstWindow, DriveTree.ActionTable lockMap, object generatorDisposed)
		{
			this.logPosition = logPosition;
			this.managerInitialized = managerInitialized;
			this.pathHeader = pathHeader;
			this.firstWindow = firstWindow;
			this.lockMap = lockMap;
			this.generatorDisposed = generatorDisposed;
		}
		#endregion // Constructors

		#region Properties

		internal DriveTree.ActionTable ProcessAssistant
		{
			get { return this.logPosition; }
		}

		internal object PublishComponent
		{
			get { return this.managerInitialized; }
		}

		internal DriveTree.ActionTable BatchBuildPage
		{
			get { return this.pathHeader; }
		}

		internal object SelectControl
		{
			get { return this.firstWindow; }
		}

		internal DriveTree.ActionTable PrintDisk
		{
			get { return this.lockMap; }
		}

		internal object DeployOutline
		{
			get { return this.generatorDisposed; }
		}
		#endregion // Properties
	}
}
