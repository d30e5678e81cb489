/*
 * Holds a before-and-after pair of boolean values, both set once in the constructor and read-only
 * afterwards.
 */
namespace garmeTro.Core.Entities.Nodes
{
	public class AnsweredChangedEventArgs
	{
		public bool OldValue
		{
			get;
			private set;
		}

		public bool NewValue
		{
			get;
			private set;
		}

		public AnsweredChangedEventArgs (bool oldValue, bool newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
}
