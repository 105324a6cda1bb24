/*
 * Names a source either by a resource name or by an OptionsDesigner container, never both, because
 * setting one clears the other. It also keeps a RegistryProvider of operators. ToArray turns the
 * source and the operators into a QueueOptions array.
 */
using System;

namespace MivaFen.Inspector
{
	public class FunctionList
	{
		private string            m_resourceName;

		private OptionsDesigner m_container;

		private RegistryProvider m_operators = new RegistryProvider();

		public FunctionList(string resourceName)
		{
			ResourceName = resourceName;
			m_container     = null;
		}

		public FunctionList(OptionsDesigner container)
		{
			Container       = container;
			m_resourceName = null;
		}

		public string ResourceName
		{
			get { return m_resourceName; }
			set
			{
				if (value == null) throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(107753));
				m_resourceName = value;

				m_container      = null;
			}
		}

		public OptionsDesigner Container
		{
			get { return m_container; }
			set
			{
				if (value == null) throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(107764));
				m_container     = value;

				m_resourceName = null;
			}
		}

		public RegistryProvider Operators
		{
			get { return m_operators; }
			internal set { m_operators = value; }
		}

		/// <summary>
		/// With a container, the array holds the container's OrderPackage and then, if there are
		/// any operators, their whole QueueOptions as one element. With a name and operators, the
		/// array holds a single group made of a ControlConverter for the name followed by each
		/// operator copied in one by one, so two operators give [[name, op0, op1]]. With a name and
		/// no operators, the array holds only the ControlConverter.
		/// </summary>
		internal QueueOptions ToArray()
		{
			QueueOptions array = new QueueOptions();

			if (m_container != null)
			{
				array.DisposeOutline(m_container.OrderPackage);

				if (m_operators.Count > 0) array.DisposeOutline(m_operators.HideSolution());
			}
			else if (m_operators.Count > 0)
			{
				QueueOptions group = new QueueOptions();

				group.DisposeOutline(new ControlConverter(m_resourceName));

				QueueOptions operators = m_operators.HideSolution();

				for (int i = 0; i < operators.AttachAspect; i++) group.DisposeOutline(operators[i]);

				array.DisposeOutline(group);
			}
			else
			{
				array.DisposeOutline(new ControlConverter(m_resourceName));
			}

			return array;
		}
	}
}
