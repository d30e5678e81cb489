/*
 * A titled entity carrying an integer range held in a ValueRange. RangeStart and RangeEnd forward
 * to that object and raise a change notice on every set, even when the value is the same.
 */
using System;

namespace garmeTro.Core.Entities.Sop
{
	public class PriorityCategory : EntityBase
	{
		private ValueRange _range = new ValueRange();

		public PriorityCategory()
		{
		}

		public PriorityCategory(string title, int rangeStart, int rangeEnd)
		{
			this.Title = title;
			this.Range.RangeEnd = rangeEnd;
			this.Range.RangeStart = rangeStart;
		}

		public ValueRange Range
		{
			get { return this._range; }
			// Replacing Range raises no notice, though RangeStart and RangeEnd then read from the
			// new object.
			set { this._range = value; }
		}

		public int RangeStart
		{
			get { return this.Range.RangeStart; }
			set
			{
				this.Range.RangeStart = value;
				this.RaisePropertyChanged(() => this.RangeStart);
			}
		}

		public int RangeEnd
		{
			get { return this.Range.RangeEnd; }
			set
			{
				this.Range.RangeEnd = value;
				this.RaisePropertyChanged(() => this.RangeEnd);
			}
		}
	}
}
