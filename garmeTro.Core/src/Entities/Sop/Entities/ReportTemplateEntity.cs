/*
 * Node describing a report template: report and mapping file paths, a report server URL,
 * recipients and an output format. Each setter names its property through a lambda and raises a
 * property-changed notification only when the new string differs.
 */
namespace garmeTro.Core.Entities.Sop.Entities
{
	public class ReportTemplateEntity : Nodes.Node
	{
		/// <summary>
		/// Named format values; ReportFormat is a free string defaulting to "WORD" and is never
		/// checked against these constants.
		/// </summary>
		public const string ReportFormat1 = "EXCEL";
		public const string ReportFormat2 = "POWERPOINT";

		string _reportFilePath;
		string _mappingFilePath;
		string _reportServerUrl;
		string _reportRecipients;
		string _reportFormat = "WORD";


		public ReportTemplateEntity()
		{
		}

		public string ReportFilePath
		{
			get { return _reportFilePath; }
			set
			{
				if (_reportFilePath == value)
					return;

				_reportFilePath = value;
				this.RaisePropertyChanged(() => this.ReportFilePath);
			}
		}

		public string MappingFilePath
		{
			get { return _mappingFilePath; }
			set
			{
				if (_mappingFilePath == value)
					return;

				_mappingFilePath = value;
				this.RaisePropertyChanged(() => this.MappingFilePath);
			}
		}

		public string ReportServerUrl
		{
			get { return _reportServerUrl; }
			set
			{
				if (_reportServerUrl == value)
					return;

				_reportServerUrl = value;
				this.RaisePropertyChanged(() => this.ReportServerUrl);
			}
		}

		public string ReportRecipients
		{
			get { return _reportRecipients; }
			set
			{
				if (_reportRecipients == value)
					return;

				_reportRecipients = value;
				this.RaisePropertyChanged(() => this.ReportRecipients);
			}
		}

		public string ReportFormat
		{
			get { return _reportFormat; }
			set
			{
				// String equality compares text, so assigning equal text from another string
				// instance raises no notification.
				if (_reportFormat == value)
					return;

				_reportFormat = value;
				this.RaisePropertyChanged(() => this.ReportFormat);
			}
		}
	}
}
