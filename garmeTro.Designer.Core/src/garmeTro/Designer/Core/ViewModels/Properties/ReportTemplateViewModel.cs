/*
 * Edits the report-template part of a settings entity in the designer's property panel. That part
 * covers which report file and mapping file are embedded in the current workbook, the report
 * format, the report server URL and the recipients. The constructor makes sure a
 * ReportTemplateEntity exists, then fills the displayed file names and a default format from it.
 * Text and format edits go through the undo/redo service as commands that set a new value and
 * restore a captured old one. Choosing or deleting a template instead adds or removes workbook
 * files and writes the entity directly. GetPropertyDescriptions tells the panel which rows to
 * show, and because the constructor is private, the nested Factory creates the instances.
 */
namespace garmeTro.Designer.Core.ViewModels.Properties
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using App2;
    using garmeTro.Core;
    using Cirrious.MvvmCross.ViewModels;
    using garmeTro.Core.Entities.Sop.Entities;
    using garmeTro.Core.Interfaces;
    using garmeTro.Core.Services;
    using garmeTro.Designer.Core.Interfaces;
    using garmeTro.Designer.Core.ViewModels.Explore;
    using garmeTro.Platform.Core.Interfaces;
    using garmeTro.Platform.Core.Utility;

    using IFileSystemService = garmeTro.Core.Services.IFileSystemService;

    /// <summary>
    /// Wraps settings.ReportTemplate for the property panel; every getter reads that entity, except
    /// the two file names, which are cached in fields.
    /// </summary>
    public class ReportTemplateViewModel : MvxViewModel, IPropertyDescriptionSource
    {
        #region Static and Constant Fields

        /// <summary>
        /// Owns the edited ReportTemplateEntity, which is reached through it on each access rather
        /// than being cached.
        /// </summary>
        private readonly SopSettingEntity settings;

        /// <summary>
        /// Receives the setter commands, so URL, format and recipient edits can be undone; it is
        /// passed to Factory.Create, not held by the Factory.
        /// </summary>
        private readonly IUndoRedoService undoRedoService;

        private readonly IFileSystemService fileSystemService;

        private readonly IFileDialogService fileDialog;

        private readonly IMessageBoxService messageBoxService;

        private readonly IStateService stateService;

        private readonly IClipboardService clipboardService;
        
        private readonly IFileCompressionService compressionService;
        
        private readonly IConfigurator configurator;

        /// <summary>
        /// Each command is created on first access and then reused, so CanExecuteChanged raised on
        /// it reaches whatever a view bound to.
        /// </summary>
        private IMvxCommand setReportTemplateCommand;

        private IMvxCommand deleteReportTemplateCommand;

        private IMvxCommand copyToClipboardCommand;

        /// <summary>
        /// These are display-only names kept in fields; setting ReportFileName also refreshes the
        /// copy command's enabled state.
        /// </summary>
        private string mappingFileName;

        private string reportFileName;

        /// <summary>
        /// Holds the fixed list of selectable formats; its order matters because the constructor
        /// uses the first entry as the default.
        /// </summary>
        private readonly IEnumerable<ReportFormatInfo> reportFormats = new ObservableCollection<ReportFormatInfo>
                                                                  {
                                                                      new ReportFormatInfo
                                                                          {
                                                                              Format = ReportTemplateEntity.ReportFormat1,
                                                                              Name = Resources
                                                                                  .ReportTemplateVM_ReportFormat1,
                                                                              Icon = "excel_icon.png"
                                                                          },
                                                                      new ReportFormatInfo
                                                                          {
                                                                              Format = ReportTemplateEntity.ReportFormat2,
                                                                              Name = Resources
                                                                                  .ReportTemplateVM_ReportFormat2,
                                                                              Icon = "powerpoint_icon.png"
                                                                          }
                                                                  };

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Private so that instances come from Factory, which supplies the shared services while
        /// the caller passes the settings and the undo/redo service.
        /// </summary>
        private ReportTemplateViewModel(
            SopSettingEntity settings,
            IUndoRedoService undoRedoService,
            IFileSystemService fileSystemService,
            IFileDialogService fileDialog,
            IMessageBoxService messageBoxService,
            IStateService stateService,
            IClipboardService clipboardService,
            IFileCompressionService compressionService,
            IConfigurator configurator)
        {
            // A null settings object or required service throws ArgumentNullException before any
            // field is assigned.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            if (undoRedoService == null)
            {
                throw new ArgumentNullException("undoRedoService");
            }

            if (fileSystemService == null)
            {
                throw new ArgumentNullException("fileSystemService");
            }

            if (fileDialog == null)
            {
                throw new ArgumentNullException("fileDialog");
            }

            if (messageBoxService == null)
            {
                throw new ArgumentNullException("messageBoxService");
            }

            if (stateService == null)
            {
                throw new ArgumentNullException("stateService");
            }

            if (configurator == null)
            {
                throw new ArgumentNullException("configurator");
            }

            this.settings = settings;
            this.undoRedoService = undoRedoService;
            this.fileSystemService = fileSystemService;
            this.fileDialog = fileDialog;
            this.messageBoxService = messageBoxService;
            this.stateService = stateService;
            this.clipboardService = clipboardService;
            this.compressionService = compressionService;
            this.configurator = configurator;
            
            // Creating the entity here means the null checks in the property getters and setters
            // only matter if ReportTemplate is later set to null elsewhere.
            if (this.settings.ReportTemplate == null)
            {
                this.settings.ReportTemplate = new ReportTemplateEntity();
            }

            ReportTemplateEntity template = this.settings.ReportTemplate;

            // Display names come from the stored embedded paths, so a template chosen earlier is
            // shown as soon as the view model is built.
            if (!String.IsNullOrEmpty(template.ReportFilePath))
            {
                this.ReportFileName = fileSystemService.GetFilename(template.ReportFilePath);
            }

            if (!String.IsNullOrEmpty(template.MappingFilePath))
            {
                this.MappingFileName = fileSystemService.GetFilename(template.MappingFilePath);
            }

            // An empty format is replaced by the first list entry, ReportFormat1; this write
            // bypasses the undo/redo service.
            if (String.IsNullOrEmpty(template.ReportFormat))
            {
                // get the first format as default
                template.ReportFormat = this.AvailableReportFormats.First().Format;
            }
        }

        #endregion

        #region Public Properties

        public string ReportFileName
        {
            get
            {
                return this.reportFileName;
            }

            set
            {
                if (this.reportFileName == value)
                {
                    return;
                }

                this.reportFileName = value;
                this.RaisePropertyChanged(() => this.ReportFileName);
                // CanCopyToClipboard_Execute depends on this value, so the copy command is
                // re-queried whenever the name changes, including when ResetReportTemplate sets it
                // to null.
                this.CopyToClipboardCommand.RaiseCanExecuteChanged();
            }
        }

        public string MappingFileName
        {
            get
            {
                return this.mappingFileName;
            }

            set
            {
                if (this.mappingFileName == value)
                {
                    return;
                }

                this.mappingFileName = value;
                this.RaisePropertyChanged(() => this.MappingFileName);
            }
        }

        public string ReportServerUrl
        {
            get
            {
                if (this.settings.ReportTemplate == null)
                {
                    return null;
                }

                return this.settings.ReportTemplate.ReportServerUrl;
            }

            set
            {
                ReportTemplateEntity template = this.settings.ReportTemplate;
                
                if (template == null)
                {
                    return;
                }

                // Normalizing before the comparison means input that normalizes to the stored URL,
                // such as the same host typed without a scheme, adds no undo entry and raises no
                // notification.
                value = this.EnsureServerUrlFormat(value);
                if (template.ReportServerUrl != value)
                {
                    var oldValue = template.ReportServerUrl;
                    // The old value is captured before the command runs, so the undo delegate
                    // restores exactly what was stored before this edit.
                    var action = new RelayCommand("ReportServerUrl", o => template.ReportServerUrl = value, o => template.ReportServerUrl = oldValue, null);
                    this.undoRedoService.ExecuteCommand(action, null);
                    this.RaisePropertyChanged(() => this.ReportServerUrl);
                }
            }
        }

        private string EnsureServerUrlFormat(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            // Remove slashes at the beginning
            url = url.Trim().TrimStart('/');

            // Automaically add http:// scheme
            if (!url.StartsWith("https://"))
            {
                // The scheme test runs before the text is lowercased, so it is case-sensitive.
                if (!url.StartsWith("http://"))
                {
                    url = "http://" + url;
                }
            }

            // Automatically append endpoint (lowercase only)
            url = System.Text.RegularExpressions.Regex.Replace(url.ToLower(), "&language=[^&]*", string.Empty);
            // The appended endpoint keeps its mixed case, while the rest of the URL has already
            // been lowercased above.
            var endpoint = "/ReportServer/api/core/export";
            // A URL already ending in the endpoint, in any letter case, gets no second copy when
            // it is normalized again.
            if (!url.ToLower().EndsWith(endpoint.ToLower()))
            {
                url = url.TrimEnd('/') + endpoint;
            }

            return url;
        }

        public IEnumerable<ReportFormatInfo> AvailableReportFormats
        {
            get
            {
                return this.reportFormats;
            }
        }

        /// <summary>
        /// Maps the stored format string to its ReportFormatInfo by matching Format; returns null
        /// when no template exists or the stored value matches no entry.
        /// </summary>
        private ReportFormatInfo GetReportFormat(SopSettingEntity settings)
        {
            if (settings.ReportTemplate == null)
            {
                return null;
            }

            return this.reportFormats.FirstOrDefault(
                    e => e.Format == settings.ReportTemplate.ReportFormat);
        }
        
        public ReportFormatInfo ReportFormat
        {
            get
            {
                if (this.settings.ReportTemplate == null)
                {
                    return null;
                }

                // A stored format outside the list surfaces here as null, while the entity keeps
                // the unmatched value.
                return this.GetReportFormat(this.settings);
            }

            set
            {
                ReportTemplateEntity template = this.settings.ReportTemplate;
                
                if (template == null)
                {
                    return;
                }
                
                // Only the Format string is compared and stored; the ReportFormatInfo instance
                // itself is not kept.
                if (template.ReportFormat != value.Format)
                {
                    // The stored format is kept as it is, as it may be none of the available ones.
                    var oldValue = template.ReportFormat;
                    var action = new RelayCommand("AccessReportFormat", o => template.ReportFormat = value.Format, o => template.ReportFormat = oldValue, null);
                    this.undoRedoService.ExecuteCommand(action, null);
                    this.RaisePropertyChanged(() => this.ReportFormat);
                }
            }
        }

        /// <summary>
        /// Recipients are stored exactly as given, with no normalization, unlike ReportServerUrl.
        /// </summary>
        public string ReportRecipients
        {
            get
            {
                if (this.settings.ReportTemplate == null)
                {
                    return null;
                }

                return this.settings.ReportTemplate.ReportRecipients;
            }

            set
            {
                ReportTemplateEntity template = this.settings.ReportTemplate;
                
                if (template == null)
                {
                    return;
                }
                
                if (template.ReportRecipients != value)
                {
                    var oldValue = template.ReportRecipients;
                    var action = new RelayCommand("ReportRecipients", o => template.ReportRecipients = value, o => template.ReportRecipients = oldValue, null);
                    this.undoRedoService.ExecuteCommand(action, null);
                    this.RaisePropertyChanged(() => this.ReportRecipients);
                }
            }
        }

        #endregion

        #region Public Events

        public event EventHandler PropertyDescriptionsChanged;

        #endregion

        #region Public Methods and Operators

        #region IPropertyDescriptionSource Members

        /// <summary>
        /// Yields four rows, all in the ReportTemplate group, with OrderIndex 40, 45, 55 and 60.
        /// The two rows keyed to WorkbookMenuViewModel carry a DataTemplateKey and PropertyType
        /// ReportTemplateViewModel; the other two bind string properties of this view model by
        /// PropertyPath. Being an iterator, it builds new descriptions and reads
        /// AvailableReportFormats on each enumeration.
        /// </summary>
        public IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
                         {
                             PropertyName = "PropertyName",
                             PropertyPath = "PropertyName",
                             Description = Resources.ReportTemplateVM_ReportTemplate_Description,
                             DisplayName = Resources.ReportTemplateVM_ReportTemplate,
                             GroupName = "ReportTemplate",
                             IsExpanded = false,
                             IsReadonly = false,
                             OrderIndex = 40,
                             PropertyType = typeof(ReportTemplateViewModel),
                             DataTemplateKey = "ReportTemplate",
                         };

            // Its PropertyPath is the display name ReportFileName, although its PropertyName
            // refers to the entity's ReportFilePath.
            yield return new PropertyDescription(typeof(ReportTemplateViewModel))
                         {
                             PropertyName = "ReportFilePath",
                             PropertyPath = "ReportFileName",
                             Description = Resources.ReportTemplateVM_ReportTemplatePath_Description,
                             DisplayName = Resources.ReportTemplateVM_ReportTemplatePath,
                             GroupName = "ReportTemplate",
                             IsExpanded = false,
                             IsReadonly = false,
                             OrderIndex = 45,
                             PropertyType = typeof(String),
                         };

            // The description text lists every non-empty Format code from AvailableReportFormats,
            // joined with ', '.
            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
                         {
                             PropertyName = "PropertyName",
                             PropertyPath = "PropertyName",
                             Description = string.Format(Resources.ReportTemplateVM_ReportTemplateFormat_Description,  string.Join(", ", this.AvailableReportFormats.Where(e => !String.IsNullOrEmpty(e.Format)).Select(e => e.Format))),
                             DisplayName = Resources.ReportTemplateVM_ReportTemplateFormat,
                             GroupName = "ReportTemplate",
                             IsExpanded = false,
                             IsReadonly = false,
                             OrderIndex = 55,
                             PropertyType = typeof(ReportTemplateViewModel),
                             DataTemplateKey = "ReportFormat",
                         };

            // Its PropertyPath points at ReportServerUrl, whose setter normalizes the value and
            // records the change for undo.
            yield return new PropertyDescription(typeof(ReportTemplateViewModel))
                         {
                             PropertyName = "ReportServerUrl",
                             PropertyPath = "ReportServerUrl",
                             Description = Resources.ReportTemplateVM_ReportServerEndpoint_Description,
                             DisplayName = Resources.ReportTemplateVM_ReportServerEndpoint,
                             GroupName = "ReportTemplate",
                             IsExpanded = false,
                             IsReadonly = false,
                             OrderIndex = 60,
                             PropertyType = typeof(String),
                         };
        }

        #endregion

        #endregion

        #region Command properties

        public IMvxCommand SetReportTemplateCommand
        {
            get
            {
                return this.setReportTemplateCommand ?? (this.setReportTemplateCommand = new MvxCommand(this.SetReportTemplateCommand_Execute));
            }
        }

        /// <summary>
        /// Lets the user pick a report file, finds the mapping file it names, and embeds both in
        /// the current workbook. All checks run before ResetReportTemplate, so a cancelled dialog
        /// or a failed check leaves the existing template and its embedded files untouched.
        /// </summary>
        private void SetReportTemplateCommand_Execute()
        {
            // The first filter limits the listing to the Excel report extension, with All Files
            // offered as the alternative.
            bool? dialogResult = this.fileDialog.ShowOpenDialog("Excel Reports|*" + Constants.FileExt.ExcelReport + "|All Files|*.*");
            // Only a true result continues; false and null both leave everything unchanged.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                var filePath = this.fileDialog.FileName;
                var filename = this.fileSystemService.GetFilename(filePath);
                string mappingFileName = null;

                try
                {
                    // The chosen report is read through the compression service to pull out the
                    // text file named by Constants.ExportData.MappingFileName.
                    var tmpMappingFile = this
                        .compressionService
                        .ExtractSingleTextFile(
                                this.fileDialog.FileName,
                                Constants.ExportData.MappingFileName);
                    // A null or empty result skips the property lookup, leaving mappingFileName
                    // null.
                    if (!String.IsNullOrEmpty(tmpMappingFile))
                    {
                        // The mapping file's name is the TemplateMappingFilename custom document
                        // property read from that extracted text.
                        mappingFileName = new CustomDocumentPropertyReader(tmpMappingFile)
                                     .GetPropertyValue(Constants.CustomDocumentProperty.TemplateMappingFilename);
                    }
                }
                catch (System.IO.IOException iox)
                {
                    // An IOException aborts with its message shown; other exception types are not
                    // caught here.
                    this.messageBoxService.ShowInfoBox(iox.Message, Resources.ReportTemplateVM_Title);
                    return;
                }
                
                // Covers both a missing extracted file and a missing or empty property, since
                // either leaves the name null or empty.
                if (String.IsNullOrEmpty(mappingFileName))
                {
                    this.messageBoxService.ShowInfoBox(
                            Resources.ReportTemplateVM_NoMappingFileFoundInsideTheReport,
                            Resources.ReportTemplateVM_Title,
                            filePath);
                    return;
                }

                // The mapping file must sit in the report's folder; e.g. a report at folder/r.xlsx
                // naming m.xml is looked up as folder/m.xml.
                var mappingFilePath = this.fileSystemService.PathCombine(this.fileSystemService.GetDirectoryName(this.fileDialog.FileName), mappingFileName);
                if (!this.fileSystemService.FileExists(mappingFilePath))
                {
                    this.messageBoxService.ShowInfoBox(
                            Resources.ReportTemplateVM_NoMappingFileFoundOnDisk,
                            Resources.ReportTemplateVM_Title,
                            mappingFileName,
                            this.fileSystemService.GetDirectoryName(this.fileDialog.FileName));
                    return;
                }

                // reset current template first
                this.ResetReportTemplate();

                var workbookAccess = this.stateService.CurrentWorkbook;

                // copy files from file system into document as embedded resource
                var reportFilePath = this.fileSystemService.PathCombine(Constants.ExportData.EmbeddedFolderPath, this.fileSystemService.GetFilename(filePath));
                // Both files are stored under EmbeddedFolderPath by file name only; the entity
                // keeps these workbook paths, not the source paths.
                var storedMappingFilePath = this.fileSystemService.PathCombine(Constants.ExportData.EmbeddedFolderPath, this.fileSystemService.GetFilename(mappingFilePath));
                workbookAccess.AddFile(filePath, reportFilePath);
                workbookAccess.AddFile(mappingFilePath, storedMappingFilePath);

                // store metadata for embedded resource file
                var template = this.settings.ReportTemplate;
                // The entity is written directly rather than through the undo/redo service, so
                // choosing a template adds no undo entry.
                template.Title = filename;
                template.ReportFilePath = reportFilePath;
                template.MappingFilePath = storedMappingFilePath;

                // update UI
                this.ReportFileName = filename;
                // Setting ReportFileName above has already raised CanExecuteChanged, enabling the
                // copy command.
                this.MappingFileName = mappingFileName;

                // Marks the template as modified once the paths and display names are updated.
                template.IsDirty = true;
            }
        }

        public IMvxCommand DeleteReportTemplateCommand
        {
            get
            {
                return this.deleteReportTemplateCommand ?? (this.deleteReportTemplateCommand = new MvxCommand(this.DeleteReportTemplateCommand_Execute));
            }
        }

        /// <summary>
        /// Uses the same reset that runs before a new template is loaded; like loading, it goes
        /// through no undo command.
        /// </summary>
        private void DeleteReportTemplateCommand_Execute()
        {
            this.ResetReportTemplate();
        }

        /// <summary>
        /// Removes the embedded files, their stored paths and the displayed names. The entity's
        /// title and format are left as they are. Clearing ReportFileName also disables the copy
        /// command.
        /// </summary>
        private void ResetReportTemplate()
        {
            var workbookAccess = this.stateService.CurrentWorkbook;
            // With no template there is nothing to remove from the workbook, but the display names
            // are still cleared below.
            if (this.settings.ReportTemplate != null)
            {
                // remove old embedded resource files
                var reportFilePath = this.settings.ReportTemplate.ReportFilePath;
                var mappingFilePath = this.settings.ReportTemplate.MappingFilePath;
                if (!String.IsNullOrEmpty(reportFilePath))
                {
                    // Removes by the embedded workbook path stored when the template was set, not
                    // by the original source path.
                    workbookAccess.RemoveFile(reportFilePath);
                }

                if (!String.IsNullOrEmpty(mappingFilePath))
                {
                    workbookAccess.RemoveFile(mappingFilePath);
                }

                // Clearing the paths stops the entity from referring to files that are no longer
                // in the workbook.
                this.settings.ReportTemplate.ReportFilePath = null;
                this.settings.ReportTemplate.MappingFilePath = null;
            }

            // update UI
            this.ReportFileName = null;
            this.MappingFileName = null;
        }

        /// <summary>
        /// Its CanExecute is tied to ReportFileName, whose setter raises CanExecuteChanged on this
        /// command.
        /// </summary>
        public IMvxCommand CopyToClipboardCommand
        {
            get
            {
                return this.copyToClipboardCommand ?? (this.copyToClipboardCommand = new MvxCommand(this.CopyToClipboardCommand_Execute, this.CanCopyToClipboard_Execute));
            }
        }

        /// <summary>
        /// Enabled whenever a report file name is displayed.
        /// </summary>
        private bool CanCopyToClipboard_Execute()
        {
            return !String.IsNullOrEmpty(this.ReportFileName);
        }

        /// <summary>
        /// Resolves both embedded files to paths through the current workbook and hands them to the
        /// clipboard service together, report first. It then asks the configurator to update its
        /// default paths.
        /// </summary>
        private void CopyToClipboardCommand_Execute()
        {
            var workbookAccess = this.stateService.CurrentWorkbook;
            var reportFile = workbookAccess.GetFilePath(this.settings.ReportTemplate.ReportFilePath);
            var mappingFile = workbookAccess.GetFilePath(this.settings.ReportTemplate.MappingFilePath);
            this.clipboardService.SetFilters(new[] { reportFile, mappingFile });
            this.configurator.UpdateDefaultPaths();
        }

        #endregion

        /// <summary>
        /// Holds the services shared by all view models it creates; the per-instance settings and
        /// undo/redo service are passed to Create.
        /// </summary>
        public class Factory : IReportTemplateViewModelFactory
        {
            private readonly IFileSystemService fileSystemService;

            private readonly IFileDialogService fileDialog;

            private readonly IMessageBoxService messageBoxService;

            private readonly IStateService stateService;

            private readonly IClipboardService clipboardService;
            
            private readonly IFileCompressionService compressionService;
            
            private readonly IConfigurator configurator;

            /// <summary>
            /// Stores its arguments unchecked; null checks happen when Create calls the
            /// constructor, for every dependency except clipboardService and compressionService.
            /// </summary>
            public Factory(
                IFileSystemService fileSystemService,
                IFileDialogService fileDialogService,
                IMessageBoxService messageBoxService,
                IStateService stateService,
                IClipboardService clipboardService,
                IFileCompressionService compressionService,
                IConfigurator configurator)
            {
                this.fileSystemService = fileSystemService;
                this.fileDialog = fileDialogService;
                this.messageBoxService = messageBoxService;
                this.stateService = stateService;
                this.clipboardService = clipboardService;
                this.compressionService = compressionService;
                this.configurator = configurator;
            }

            /// <summary>
            /// Each call returns a new view model, whose constructor may create
            /// settings.ReportTemplate and set a default format on it.
            /// </summary>
            public ReportTemplateViewModel Create(SopSettingEntity settings, IUndoRedoService undoRedoService)
            {
                return new ReportTemplateViewModel(settings, undoRedoService, this.fileSystemService, this.fileDialog, this.messageBoxService, this.stateService, this.clipboardService, this.compressionService, this.configurator);
            }
        }
    }
}
