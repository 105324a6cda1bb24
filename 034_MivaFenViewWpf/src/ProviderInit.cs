using System;
using System.Threading;
using System.Globalization;
using System.Windows.Input;
using MivaFen.View.Annotations;
using MivaFen.Annotations;


namespace MivaFen.View.Wpf
{

	/// <summary>
	/// Command that sets the cloud intensity of a square or polygon annotation.
	/// </summary>
	internal class VectorSerializer : ICommand
	{
		#region Properties

		/// <summary>
		/// The annotation the command applies to.
		/// </summary>
		private PdfVisualAnnotation annotation;

		/// <summary>
		/// Handlers of the CanExecuteChanged event.
		/// </summary>
		private EventHandler canExecuteChanged;

		#endregion // Properties

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="VectorSerializer"/> class.
		/// </summary>
		/// <param name="annotation">The annotation.</param>
		public VectorSerializer(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#endregion // Ctors

		/// <summary>
		/// Occurs when [can execute changed].
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add
			{
				// Lock-free add: combine the new handler with the current list, then publish it
				// only if no other thread has changed the field meanwhile. Otherwise retry with
				// the value that was actually found, so no concurrent subscription is lost.
				EventHandler handler = canExecuteChanged;
				EventHandler handler2;
				do
				{
					handler2 = handler;
					EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange(ref canExecuteChanged, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				// Lock-free remove, using the same compare-and-swap retry as add. Removing a
				// handler that was never added leaves the list unchanged.
				EventHandler handler = canExecuteChanged;
				EventHandler handler2;
				do
				{
					handler2 = handler;
					EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange(ref canExecuteChanged, handler3, handler2);
				}
				while (handler != handler2);
			}
		}

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to
		/// null.</param>
		/// <returns>true if this command can be executed; otherwise, false.</returns>
		public bool CanExecute(object parameter)
		{
			// The command is always enabled. The event is never raised here, so bound controls
			// never re-query it.
			return true;
		}

		/// <summary>
		/// Defines the method to be called when the command is invoked.
		/// </summary>
		/// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to
		/// null.</param>
		public void Execute(object parameter)
		{
			int intensity;
			// The parameter must be a string holding an integer. A null or non-numeric value makes
			// int.Parse throw before anything changes. The invariant culture keeps parsing
			// independent of the user's locale settings.
			intensity = int.Parse(parameter as string, CultureInfo.InvariantCulture);
			PdfAnnotationType type;
			type = annotation.Annotation.Type;
			// Only square and polygon annotations carry a cloud intensity. Every other annotation
			// type returns without a change.
			if (type != PdfAnnotationType.Square)
			{
				if (type != PdfAnnotationType.Polygon)
				{
					return;
				}
				PdfVisualCloudPolygonAnnotation pdfVisualCloudPolygonAnnotation;
				// Polygon annotations reaching this point are expected to be
				// PdfVisualCloudPolygonAnnotation instances.
				pdfVisualCloudPolygonAnnotation = annotation as PdfVisualCloudPolygonAnnotation;
				pdfVisualCloudPolygonAnnotation.Intensity = intensity;
			}
			else
			{
				// Square annotations reaching this point are expected to be
				// PdfVisualCloudSquareAnnotation instances.
				PdfVisualCloudSquareAnnotation pdfVisualCloudSquareAnnotation;
				pdfVisualCloudSquareAnnotation = annotation as PdfVisualCloudSquareAnnotation;
				pdfVisualCloudSquareAnnotation.Intensity = intensity;
			}
		}
	}


	/// <summary>
	/// Command that sets the stamp name of a rubber stamp annotation.
	/// </summary>
	internal class BitmapType : ICommand
	{
		#region Properties

		/// <summary>
		/// The annotation the command applies to.
		/// </summary>
		private PdfVisualAnnotation annotation;

		/// <summary>
		/// Handlers of the CanExecuteChanged event.
		/// </summary>
		private EventHandler canExecuteChanged;

		#endregion // Properties

		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="BitmapType"/> class.
		/// </summary>
		/// <param name="annotation">The annotation.</param>
		public BitmapType(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#endregion // Ctors

		/// <summary>
		/// Occurs when [can execute changed].
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add
			{
				// Same lock-free compare-and-swap subscription as in VectorSerializer. The loop
				// retries until the combined list is stored over an unchanged field.
				EventHandler handler = canExecuteChanged;
				EventHandler handler2;
				do
				{
					handler2 = handler;
					EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
					handler = Interlocked.CompareExchange(ref canExecuteChanged, handler3, handler2);
				}
				while (handler != handler2);
			}
			remove
			{
				// Lock-free remove, which retries until the reduced list replaces the value it was
				// computed from.
				EventHandler handler = canExecuteChanged;
				EventHandler handler2;
				do
				{
					handler2 = handler;
					EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
					handler = Interlocked.CompareExchange(ref canExecuteChanged, handler3, handler2);
				}
				while (handler != handler2);
			}
		}

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to
		/// null.</param>
		/// <returns>true if this command can be executed; otherwise, false.</returns>
		public bool CanExecute(object parameter)
		{
			// The command is always enabled and never raises CanExecuteChanged.
			return true;
		}

		/// <summary>
		/// Defines the method to be called when the command is invoked.
		/// </summary>
		/// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to
		/// null.</param>
		public void Execute(object parameter)
		{
			(annotation as PdfVisualRubberStampAnnotation).StampName = (parameter as string);
		}
	}

	/// <summary>
	/// Class ToolbarOptions.
	/// Implements the <see cref="MivaFen.View.Wpf.DeviceEditor" />
	/// </summary>
	/// <seealso cref="MivaFen.View.Wpf.DeviceEditor" />
	internal class ToolbarOptions : DeviceEditor
	{
		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ToolbarOptions"/> class.
		/// </summary>
		/// <param name="viewer">The viewer.</param>
		/// <param name="pageNumber">The page number.</param>
		/// <param name="isolated">if set to <c>true</c> [isolated].</param>
		internal ToolbarOptions(CommandSite viewer, int pageNumber, bool isolated)
		: base(viewer, pageNumber, isolated)
		{
		}

		#endregion // Ctors

		/// <summary>
		/// Creates the handle used by the editor.
		/// </summary>
		/// <param name="commonAppearence">The common appearence.</param>
		/// <returns>Thumb.</returns>
		internal override System.Windows.Controls.Primitives.Thumb UncheckEditor(PathVisualAppearance commonAppearence)
		{
			// This editor uses diamond-shaped DomainHelper handles.
			return new DomainHelper(commonAppearence);
		}
	}

	/// <summary>
	/// Class SolutionDesigner.
	/// Implements the <see cref="MivaFen.View.Wpf.EditorStack" />
	/// </summary>
	/// <seealso cref="MivaFen.View.Wpf.EditorStack" />
	internal class SolutionDesigner : EditorStack
	{
		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="SolutionDesigner"/> class.
		/// </summary>
		/// <param name="viewer">The viewer.</param>
		/// <param name="pageNumber">The page number.</param>
		/// <param name="isolated">if set to <c>true</c> [isolated].</param>
		internal SolutionDesigner(CommandSite viewer, int pageNumber, bool isolated)
		: base(viewer, pageNumber, isolated)
		{
		}

		#endregion // Ctors

		/// <summary>
		/// Creates the handle used by the editor.
		/// </summary>
		/// <param name="commonAppearence">The common appearence.</param>
		/// <returns>Thumb.</returns>
		internal override System.Windows.Controls.Primitives.Thumb UncheckEditor(PathVisualAppearance commonAppearence)
		{
			// This editor uses diamond-shaped DomainHelper handles as well.
			return new DomainHelper(commonAppearence);
		}
	}
}
