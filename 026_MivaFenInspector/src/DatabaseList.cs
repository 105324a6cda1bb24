/*
 * Exposes two entries of a QueueType dictionary as typed arrays. HideSolution maps stored names to
 * DomainLayout values, and OrderPackage stores rows of doubles as nested QueueOptions arrays. The
 * getters return null when the entry is absent. The setters reject null and replace the entry with
 * a newly built array. The public constructor starts from a new ActivityAttribute with two fixed
 * entries, and the internal one wraps an existing dictionary.
 */
using System;

namespace MivaFen.Inspector
{
    public class DatabaseList
    {
        private QueueType firstContainer;

        public DatabaseList()
        {
            this.firstContainer = new ActivityAttribute();
            this.firstContainer[SolutionEventArgs.childContainer] = (WindowLoader)SolutionEventArgs.dataLength;
            this.firstContainer[SolutionEventArgs.pathID] = (WindowLoader)SolutionEventArgs.parentLog;
        }

        internal DatabaseList(QueueType firstContainer)
        {
            this.firstContainer = firstContainer;
        }

        internal QueueType BuildDomain
        {
            get { return this.firstContainer; }
        }

        public DomainLayout[] HideSolution
        {
            get
            {
                // Null when the dictionary has no array under previousFilter; otherwise there is
                // one slot per entry, and an entry matching none of the three names keeps the
                // enum's default value.
                DomainLayout[] procSet = null;

                QueueOptions array = this.firstContainer[SolutionEventArgs.previousFilter] as QueueOptions;
                if (array != null)
                {
                    procSet = new DomainLayout[array.AttachAspect];
                    for (int i = 0; i < procSet.Length; ++i)
                    {
                        string value = array.ChangeVector(i);
                        if (value == ImageOptionsAspectDesigner.BuildDomain(30108))
                        {
                            procSet[i] = DomainLayout.Routing;
                        }
                        else if (value == ImageOptionsAspectDesigner.BuildDomain(30117))
                        {
                            procSet[i] = DomainLayout.Trademark;
                        }
                        else if (value == ImageOptionsAspectDesigner.BuildDomain(30126))
                        {
                            procSet[i] = DomainLayout.FontBBox;
                        }
                    }
                }

                return procSet;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(30135));
                }

                // Values other than the three handled ones are skipped, so the stored array can be
                // shorter than the input; a three-element input with one such value stores two
                // names.
                QueueOptions procSet = new QueueOptions();
                for (int i = 0; i < value.Length; ++i)
                {
                    if (value[i] == DomainLayout.Routing)
                    {
                        procSet.DisposeOutline(SolutionEventArgs.nextUrl);
                    }
                    else if (value[i] == DomainLayout.Trademark)
                    {
                        procSet.DisposeOutline(SolutionEventArgs.currentNames);
                    }
                    else if (value[i] == DomainLayout.FontBBox)
                    {
                        procSet.DisposeOutline(SolutionEventArgs.versionDisposed);
                    }
                }

                this.firstContainer[SolutionEventArgs.previousFilter] = (WindowLoader)procSet;
            }
        }

        public double[][] OrderPackage
        {
            get
            {
                // Null when the entry is missing; an element that is not a QueueOptions leaves a
                // null row at its position.
                double[][] widths = null;

                QueueOptions array = this.firstContainer[SolutionEventArgs.optionsAvailable] as QueueOptions;
                if (array != null)
                {
                    widths = new double[array.AttachAspect][];
                    for (int i = 0; i < array.AttachAspect; ++i)
                    {
                        QueueOptions widthsObject = array[i] as QueueOptions;
                        if (widthsObject != null)
                        {
                            widths[i] = widthsObject.UpdatePage();
                        }
                    }
                }

                return widths;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(30156));
                }

                QueueOptions array = new QueueOptions();
                // The array is stored before it is filled, and the rows are then added to that
                // same object.
                this.firstContainer[SolutionEventArgs.optionsAvailable] = (WindowLoader)array;

                for (int i = 0; i < value.Length; ++i)
                {
                    double[] widths = value[i];
                    // Null rows are skipped, so indices shift: {a, null, b} is stored as two rows
                    // and read back as an array of length 2.
                    if (widths != null)
                    {
                        array.DisposeOutline(new QueueOptions(widths));
                    }
                }
            }
        }
    }
}
