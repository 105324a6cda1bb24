/*
 * Holds four numeric values tied to a StubSite space. Each setter rejects values outside a range
 * read through AttachDrive, but the four-argument constructor assigns its values directly.
 * PublishReference writes the four values in sequence into a buffer for MenuType.FreeView, whose
 * result ProcessMenu passes to the StubSite's conversion. Equals, GetHashCode and DetachStore all
 * work on the same four fields.
 */
using System;

namespace MivaFen.Inspector
{
    public class SolutionDictionary : MenuType
    {
        /// <summary>
        /// Backing fields for DisposeGroup, SaveAspect, OrderComponent and ExitToolbar, in that
        /// order; the constructor and PublishReference both follow this order.
        /// </summary>
        double childVariable;
        double messageCollection;
        double activeManager;
        double addressAvailable;

        /// <summary>
        /// Creates new instance of the <see cref="SolutionDictionary"/> class.
        /// </summary>
        public SolutionDictionary() : base(new StubSite())
        {
            // Only the fourth value gets a default; the other three stay 0.
            addressAvailable = PaneManagerContextEditor.AttachDrive(1298877);
        }

        /// <summary>
        /// Creates new instance of the <see cref="SolutionDictionary"/> class.
        /// </summary>
        public SolutionDictionary(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore) : this()
        {
            // this() runs first, so the default set there for the fourth value is overwritten
            // below. No range check is applied to these arguments.
            childVariable = lineAvailable;
            messageCollection = managerInitialized;
            activeManager = activeMessage;
            addressAvailable = lastPropStore;
        }

        /// <summary>
        /// The setter throws ArgumentOutOfRangeException outside the inclusive range read through
        /// AttachDrive. The field is unchanged when it throws.
        /// </summary>
        public double DisposeGroup
        {
            get
            {
                return childVariable;
            }
            set
            {
                if ((value < PaneManagerContextEditor.AttachDrive(1298749) || value > PaneManagerContextEditor.AttachDrive(1298757)))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(35067), IconConverterContextEditor.NavigateXmlFile(55968));
                }

                childVariable = value;
            }
        }

        public double SaveAspect
        {
            get
            {
                return messageCollection;
            }
            set
            {
                if ((value < PaneManagerContextEditor.AttachDrive(1298769) || value > PaneManagerContextEditor.AttachDrive(1298777)))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(35094), IconConverterContextEditor.NavigateXmlFile(55968));
                }

                messageCollection = value;
            }
        }

        public double OrderComponent
        {
            get
            {
                return activeManager;
            }
            set
            {
                if ((value < PaneManagerContextEditor.AttachDrive(1298789) || value > PaneManagerContextEditor.AttachDrive(1298797)))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(35124), IconConverterContextEditor.NavigateXmlFile(55968));
                }

                activeManager = value;
            }
        }

        public double ExitToolbar
        {
            get
            {
                return addressAvailable;
            }
            set
            {
                if ((value < PaneManagerContextEditor.AttachDrive(1298809) || value > PaneManagerContextEditor.AttachDrive(1298817)))
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(35088), IconConverterContextEditor.NavigateXmlFile(55968));
                }

                addressAvailable = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><b>true</b> if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            SolutionDictionary other = (obj as SolutionDictionary);

            if (other == null)
            {
                // Any argument that is not a SolutionDictionary, including null, gets a fixed
                // result read through SaveLine.
                return PaneManagerContextEditor.SaveLine(1298829) != 0;
            }

            // Uses exact double equality, so a NaN field, which only the constructor can set,
            // makes even a copy compare unequal.
            return (other.DisposeGroup == childVariable && other.SaveAspect == messageCollection && other.OrderComponent == activeManager && other.ExitToolbar == addressAvailable);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Equal fields give equal weighted sums and therefore equal hashes, which keeps this
            // consistent with Equals.
            return ((childVariable * PaneManagerContextEditor.AttachDrive(1298837) + messageCollection * PaneManagerContextEditor.AttachDrive(1298845) + activeManager * PaneManagerContextEditor.AttachDrive(1298853) + addressAvailable).GetHashCode());
        }

        public override MenuType DetachStore()
        {
            // Passes the raw fields through the constructor, so the copy keeps the same values
            // without any range checks.
            return new SolutionDictionary(childVariable, messageCollection, activeManager, addressAvailable);
        }

        internal override int PublishReference(double[] lineAvailable, int managerInitialized)
        {
            // Writes the four values at managerInitialized and three further offsets, so the
            // buffer must have room past that start. The returned count comes from SaveLine.
            lineAvailable[managerInitialized] = childVariable;
            lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1298861)] = messageCollection;
            lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1298865)] = activeManager;
            lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1298869)] = addressAvailable;

            return PaneManagerContextEditor.SaveLine(1298873);
        }
    }
}
