/*
 * Holds three name parts, prefix, infix and postfix, as plain properties with no change
 * notification or validation; it does not derive from Node.
 */
namespace garmeTro.Core.Entities.Sop.Entities
{
	public class SopNamingConventionEntity
	{
		string _prefix;
		string _infix;
		string _postfix;

		public SopNamingConventionEntity()
		{
		}


		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}

		public string Infix
		{
			get { return _infix; }
			set { _infix = value; }
		}

		public string Postfix
		{
			get { return _postfix; }
			set { _postfix = value; }
		}
	}
}
