/*
 * A localized node carrying a vob's comments, likelihood to fail, priority factor, rating and the
 * id of its source vob. The first four setters return early on an equal value and raise property
 * changed only on a real change, while SourceVobId is assigned without any notification.
 */
using System.Xml.Serialization;
using System;

namespace garmeTro.Core.Entities.Sop.Nodes
{
    [XmlTypeAttribute(Namespace = "http://www.garvonia.com/pelsara")]
    public class VobDetail : LocalizedNode
    {
        private string comments;
        /// <summary>
        /// Stored as an int here, unlike the double LikelihoodToFail of ObservationDetail; all
        /// numeric fields start at 0.
        /// </summary>
        private int likelihoodToFail;
        private double priorityFactor;
        private double rating;
        private Guid sourceVobId;

        public VobDetail()
        { }

        public VobDetail(NodeCollection children)
            : base(children)
        { }

        public string Comments
        {
            get
            {
                return this.comments;
            }
            set
            {
                // Uses string equality, so assigning an equal string, or null over null, raises
                // nothing.
                if (this.comments == value)
                {
                    return;
                }
                this.comments = value;
                RaisePropertyChanged(() => Comments);
            }
        }

        public int LikelihoodToFail
        {
            get
            {
                return this.likelihoodToFail;
            }
            set
            {
                if (this.likelihoodToFail == value)
                {
                    return;
                }
                this.likelihoodToFail = value;
                RaisePropertyChanged(() => LikelihoodToFail);
            }
        }

        public double PriorityFactor
        {
            get
            {
                return this.priorityFactor;
            }
            set
            {
                if (this.priorityFactor == value) return;
                this.priorityFactor = value;
                RaisePropertyChanged(() => PriorityFactor);
            }
        }

        public double Rating
        {
            get
            {
                return this.rating;
            }
            set
            {
                if (this.rating == value)
                {
                    return;
                }
                this.rating = value;
                RaisePropertyChanged(() => Rating);
            }
        }

        public Guid SourceVobId
        {
            get
            {
                return this.sourceVobId;
            }
            // There is no equality check and no RaisePropertyChanged, so bindings to SourceVobId
            // are not told when it changes.
            set
            {
                this.sourceVobId = value;
            }
        }
    }
}
