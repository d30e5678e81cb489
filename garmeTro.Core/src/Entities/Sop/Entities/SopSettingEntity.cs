/*
 * Holds the settings of one SOP record: its id, version, creator and editor names, creation and
 * update dates, a server URL, three naming conventions and a report template. Each setter returns
 * early when the new value equals the stored one, and otherwise stores it and calls
 * RaisePropertyChanged for that property. The report template is the only member passed to Node's
 * AttachChildHandlers and DetachChildHandlers, both when it is replaced and in AttachHandlers.
 * When this entity's IsDirty turns false, the template's IsDirty is cleared too.
 */
using System;
using System.Linq.Expressions;
using garmeTro.Core.Entities.Sop.Nodes;

namespace garmeTro.Core.Entities.Sop.Entities
{
    /// <summary>
    /// Derives from Node, which supplies the RaisePropertyChanged, AttachChildHandlers,
    /// DetachChildHandlers and IsDirty members used below.
    /// </summary>
    public class SopSettingEntity : Node
    {
        private Guid _sopId;

        private string _sopVersion;

        private string _creator;

        private string _modifiedBy;

        private DateTime _creationDate;

        private DateTime _updateDate;

        private string _serverUrl;

        private SopNamingConventionEntity _attachmentCategoryNamingConvention;

        private SopNamingConventionEntity _photoCategoryNamingConvention;

        private SopNamingConventionEntity _reportNamingConvention;

        private ReportTemplateEntity _reportTemplate;

        public SopSettingEntity()
        {
            // The three naming conventions start as new empty objects, so they are non-null on a
            // fresh instance, while ReportTemplate starts null, which is why every use of it
            // checks for null first.
            AttachmentCategoryNamingConvention = new SopNamingConventionEntity();
            PhotoCategoryNamingConvention = new SopNamingConventionEntity();
            ReportNamingConvention = new SopNamingConventionEntity();

            // Both dates take DateTime.Today, so their time part is midnight and a new entity has
            // equal creation and update dates.
            CreationDate = DateTime.Today;
            UpdateDate = DateTime.Today;

            // Every new instance gets a fresh Guid, and code that later assigns a loaded SopId
            // replaces it and raises a change notification.
            SopId = Guid.NewGuid();
        }

        public Guid SopId
        {
            get { return _sopId; }
            set
            {
                // Assigning the same value raises no notification; the same early return guards
                // every setter in this class.
                if (_sopId == value)
                {
                    return;
                }
                _sopId = value;
                RaisePropertyChanged(() => SopId);
            }
        }

        public string SopVersion
        {
            get { return _sopVersion; }
            set
            {
                if (_sopVersion == value)
                {
                    return;
                }
                _sopVersion = value;
                RaisePropertyChanged(() => SopVersion);
            }
        }

        public string Creator
        {
            get { return _creator; }
            set
            {
                if (_creator == value)
                {
                    return;
                }
                _creator = value;
                RaisePropertyChanged(() => Creator);
            }
        }

        public string ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                if (_modifiedBy == value)
                {
                    return;
                }
                _modifiedBy = value;
                RaisePropertyChanged(() => ModifiedBy);
            }
        }

        public DateTime CreationDate
        {
            get { return _creationDate; }
            set
            {
                if (_creationDate == value)
                {
                    return;
                }
                _creationDate = value;
                RaisePropertyChanged(() => CreationDate);
            }
        }

        public DateTime UpdateDate
        {
            get { return _updateDate; }
            set
            {
                if (_updateDate == value)
                {
                    return;
                }
                _updateDate = value;
                RaisePropertyChanged(() => UpdateDate);
            }
        }

        public string ServerUrl
        {
            get { return _serverUrl; }
            set
            {
                if (_serverUrl == value)
                {
                    return;
                }
                _serverUrl = value;
                RaisePropertyChanged(() => ServerUrl);
            }
        }

        public SopNamingConventionEntity AttachmentCategoryNamingConvention
        {
            get { return _attachmentCategoryNamingConvention; }
            set
            {
                // For these entity-typed properties, assigning the instance already held returns
                // without a notification.
                if (_attachmentCategoryNamingConvention == value)
                {
                    return;
                }
                _attachmentCategoryNamingConvention = value;
                RaisePropertyChanged(() => AttachmentCategoryNamingConvention);
            }
        }

        public SopNamingConventionEntity PhotoCategoryNamingConvention
        {
            get { return _photoCategoryNamingConvention; }
            set
            {
                if (_photoCategoryNamingConvention == value)
                {
                    return;
                }
                _photoCategoryNamingConvention = value;
                RaisePropertyChanged(() => PhotoCategoryNamingConvention);
            }
        }

        public SopNamingConventionEntity ReportNamingConvention
        {
            get { return _reportNamingConvention; }
            set
            {
                if (_reportNamingConvention == value)
                {
                    return;
                }
                _reportNamingConvention = value;
                RaisePropertyChanged(() => ReportNamingConvention);
            }
        }

        public ReportTemplateEntity ReportTemplate
        {
            get { return _reportTemplate; }
            set
            {
                if (_reportTemplate == value)
                {
                    return;
                }
                // The old template's handlers are detached before the field is overwritten, since
                // afterwards the old reference is no longer available; assigning null only
                // detaches and attaches nothing.
                if (_reportTemplate != null)
                {
                    DetachChildHandlers(_reportTemplate);
                }
                _reportTemplate = value;
                if (_reportTemplate != null)
                {
                    AttachChildHandlers(_reportTemplate);
                }
                // The notification is raised after the handlers are swapped, so listeners reacting
                // to it see the new template already hooked up.
                RaisePropertyChanged(() => ReportTemplate);
            }
        }

        /// <summary>
        /// After Node's own handlers, hooks up a template that is already held, which the
        /// ReportTemplate setter does only at the moment of assignment.
        /// </summary>
        public override void AttachHandlers()
        {
            base.AttachHandlers();
            if (ReportTemplate != null)
            {
                AttachChildHandlers(ReportTemplate);
            }
        }

        protected override void OnDirtyChanged()
        {
            base.OnDirtyChanged();
            // Only the change to clean is passed down: when this entity becomes dirty, the
            // template's flag is left as it is.
            if (IsDirty)
            {
                return;
            }
            if (ReportTemplate != null)
            {
                ReportTemplate.IsDirty = false;
            }
        }
    }
}
