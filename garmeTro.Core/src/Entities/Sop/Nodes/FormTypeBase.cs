/*
 * Describes a form's type as a pair of strings, with one subclass per known type that fixes both
 * values in its constructor. The properties are plain auto-properties with no notification and no
 * Equals override, so Form compares FormType instances by reference.
 */
using System.Xml.Serialization;

namespace garmeTro.Core.Entities.Sop.Nodes
{
	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FormTypeBase
	{
		/// <summary>
		/// Needed by XmlSerializer; both strings stay null.
		/// </summary>
		public FormTypeBase ()
		{ }

		protected FormTypeBase (string formType, string formTypeIdentifier)
		{
			FormType = formType;
			FormTypeIdentifier = formTypeIdentifier;
		}
		public string FormType { get; set; }

		public string FormTypeIdentifier { get; set; }
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FormTypeForm : FormTypeBase
	{
		public FormTypeForm () : base ("garmeTro.FormType.Form.Title", "garmeTro.FormType.Form") { }
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FormTypeIPPForm : FormTypeBase
	{
		public FormTypeIPPForm () : base ("garmeTro.FormType.IPPForm.Title", "garmeTro.FormType.IPPForm") { }
	}

	[XmlType (Namespace = "http://www.garvonia.com/pelsara")]
	public class FormTypeStartUpForm : FormTypeBase
	{
		public FormTypeStartUpForm () : base ("garmeTro.FormType.StartUpForm.Title", "garmeTro.FormType.StartUpForm") { }
	}
}
