/*
 * Abstract Form subclass with no members; only its subclasses can be instantiated.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public abstract class CompositeForm : Form
	{
		public CompositeForm ()
		{ }
	}
}
