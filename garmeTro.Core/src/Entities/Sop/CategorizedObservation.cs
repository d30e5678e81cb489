/*
 * Pairs the titled value range inherited from PriorityCategory with an observation collection,
 * which starts empty; the full constructor writes the range ends straight into Range, so no
 * RangeStart or RangeEnd change notice is raised.
 */
namespace garmeTro.Core.Entities.Sop
{
	public class CategorizedObservation : PriorityCategory
	{
		private ObservationCollection _ObservationCollection = new ObservationCollection();

		public CategorizedObservation()
		{
		}

		public CategorizedObservation(string title, int rangeStart, int rangeEnd, ObservationCollection observations)
		{
			this.Title = title;
			this.Range.RangeEnd = rangeEnd;
			this.Range.RangeStart = rangeStart;
			this.Observations = observations;
		}

		public ObservationCollection Observations
		{
			get { return this._ObservationCollection; }
			set { this._ObservationCollection = value; }
		}
	}
}
