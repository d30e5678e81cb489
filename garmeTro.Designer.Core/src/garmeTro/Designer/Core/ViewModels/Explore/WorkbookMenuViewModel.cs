/*
 * A view model for one SOP setup node in the designer's explorer menu, exposing its settings
 * (title, description, version, dates, server URL) as bindable properties. Each editable setter
 * compares the new value with the stored one, wraps the change in a RelayCommand that holds do and
 * undo actions, and runs it through the undo/redo service before raising PropertyChanged. The
 * property panel gets its rows from GetPropertyDescriptions, which also appends the rows of an
 * embedded report template view model. The context menu combines the injected items with a
 * Translate entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App2;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using garmeTro.Core.Entities.Sop;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.Properties;

namespace garmeTro.Designer.Core.ViewModels.Explore
{
    /// <summary>
    /// Binds to the node cast to SopSetup, and also serves the explorer tree (Children, IsExpanded)
    /// and context-menu providers.
    /// </summary>
    public class WorkbookMenuViewModel 
        : MenuViewModelBase, IContextMenuItemsProvider, IBringIntoView
    {
        /// <summary>
        /// The child list is held as passed in and returned as is by Children, so the caller owns
        /// its contents.
        /// </summary>
        private readonly IList _children;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IEnumerable<ContextMenuItem> _contextMenuItems;
        private PropertyChangeRelay _settingsEditor;
        public WorkbookMenuViewModel(
            SopSetup node, string imageUrl, IList children, IUndoRedoService undoRedoService, 
            IMessageBoxService messageBoxService, IEnumerable<ContextMenuItem> contextMenuItems
            ) 
            :base(node, imageUrl, undoRedoService)
        {
            _children = children;
            _messageBoxService = messageBoxService;
            _contextMenuItems = contextMenuItems;
            // Node here is the base-class node set by the base constructor, cast to SopSetup, so
            // it refers to the same object as the node argument.
            _settingsEditor = new PropertyChangeRelay(this, Node.SopSettings);
            // The report template is built through the IoC container's factory from the same
            // settings and undo service, so its edits share this node's undo history.
            _reportTemplateViewModel = Mvx.IocConstruct<ReportTemplateViewModel.Factory>().Create(node.SopSettings, undoRedoService);
        }

        /// <summary>
        /// Hides the base Node with a typed version; the cast holds because the constructor and
        /// this setter only accept a SopSetup.
        /// </summary>
        public new SopSetup Node
        {
            get { return (SopSetup) base.Node; }
            set { base.Node = value; }
        }

        public override string Title
        {
            get
            {
                return Node.SopSettings.Title;
            }
            set
            {
                const string description = "Changed node title";

                // An unchanged value returns early, so re-assigning the same title adds no undo
                // step and raises no notification.
                if (Node.SopSettings.Title == value)
                    return;

                // The old title is captured before the command runs, so the undo action restores
                // the value from before this edit even after later edits.
                var oldTitle = Node.SopSettings.Title;
                var command = new RelayCommand(description, o =>
                {
                    Node.SopSettings.Title = value;
                }, o =>
                {
                    Node.SopSettings.Title = oldTitle;
                }, null);
                // Title and Description are run through the base class's ExecuteRecorded, while
                // the other setters here call UndoRedoService.ExecuteCommand directly.
                ExecuteRecorded(command);
                RaisePropertyChanged(() => Title);
            }
        }

        public override string Description
        {
            get
            {
                return Node.SopSettings.Description;
            }
            set
            {
                const string description = "Changed node description";

                if (Node.SopSettings.Description == value)
                    return;

                var oldDescription = Node.SopSettings.Description;
                var command = new RelayCommand(description, o =>
                {
                    Node.SopSettings.Description = value;
                }, o =>
                {
                    Node.SopSettings.Description = oldDescription;
                }, null);
                ExecuteRecorded(command);
                RaisePropertyChanged(() => Description);
            }
        }

        private static Version ConvertVersion(string versionString)
        {
            Version version;
            return Version.TryParse(versionString, out version) ? version : new Version(0, 0, 0, 1);
        }

        public Version Version
        {
            get
            {
                return ConvertVersion(Node.SopSettings.SopVersion);
            }
            set
            {
                const string description = "Changed sop version";

                var oldVersion = ConvertVersion(Node.SopSettings.SopVersion);
                if (oldVersion == value)
                    return;

                var command = new RelayCommand(description, o =>
                {
                    // The stored form is Version.ToString, so setting 3.0 stores "3.0" and reading
                    // it back parses to an equal Version.
                    Node.SopSettings.SopVersion = value.ToString();
                }, o =>
                {
                    Node.SopSettings.SopVersion = oldVersion.ToString();
                }, null);
                UndoRedoService.ExecuteCommand(command, null);
                RaisePropertyChanged(() => Version);
            }
        }

        /// <summary>
        /// Read-only; the id comes straight from the settings and has no undoable setter.
        /// </summary>
        public Guid Id
        {
            get { return Node.SopSettings.SopId; }
        }

        /// <summary>
        /// Follows the same pattern as ServerUrl: skip if equal, capture the old value, record a
        /// do/undo command, then notify.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                return Node.SopSettings.CreationDate;
            }
            set
            {
                const string description = "Changed creation date";

                if (Node.SopSettings.CreationDate == value)
                    return;

                var oldValue = Node.SopSettings.CreationDate;
                var command = new RelayCommand(description, o =>
                {
                    Node.SopSettings.CreationDate = value;
                }, o =>
                {
                    Node.SopSettings.CreationDate = oldValue;
                }, null);
                UndoRedoService.ExecuteCommand(command, null);
                RaisePropertyChanged(() => CreationDate);
            }
        }

        public DateTime UpdateDate
        {
            get
            {
                return Node.SopSettings.UpdateDate;
            }
            set
            {
                const string description = "Changed creation date";

                if (Node.SopSettings.UpdateDate == value)
                    return;

                var oldValue = Node.SopSettings.UpdateDate;
                var command = new RelayCommand(description, o =>
                {
                    Node.SopSettings.UpdateDate = value;
                }, o =>
                {
                    Node.SopSettings.UpdateDate = oldValue;
                }, null);
                UndoRedoService.ExecuteCommand(command, null);
                RaisePropertyChanged(() => UpdateDate);
            }
        }

        public string Creator
        {
            get
            {
                return Node.SopSettings.Creator;
            }
            set
            {
                // managed by DAL, not modifiable at the moment
                // -- explicitly forbid setting the value
            }
        }

        public string ModifiedBy
        {
            get
            {
                return Node.SopSettings.ModifiedBy;
            }
            set
            {
                // managed by DAL, not modifiable at the moment
                // -- explicitly forbid setting the value
            }
        }

        /// <summary>
        /// Assigned once in the constructor and never replaced, since the ReportTemplate setter
        /// ignores its value.
        /// </summary>
        private ReportTemplateViewModel _reportTemplateViewModel;

        public ReportTemplateViewModel ReportTemplate
        {
            get
            {
                return _reportTemplateViewModel;
            }
            set
            {
                // managed by setup, not modifiable at the moment
                // -- explicitly forbid setting the value
                return;
            }
        }

        /// <summary>
        /// This is the only setting in the General group that the property descriptions list as
        /// editable, so it is the one changed from the panel.
        /// </summary>
        public string ServerUrl
        {
            get { return Node.SopSettings.ServerUrl; }
            set
            {
                const string description = "changed server url";

                if (Node.SopSettings.ServerUrl == value)
                    return;

                var oldValue = Node.SopSettings.ServerUrl;
                var command = new RelayCommand(description, o =>
                {
                    Node.SopSettings.ServerUrl = value;
                }, o =>
                {
                    Node.SopSettings.ServerUrl = oldValue;
                }, null);
                UndoRedoService.ExecuteCommand(command, null);
                RaisePropertyChanged(() => ServerUrl);
            }
        }

        /// <summary>
        /// The getter always returns true; the setter discards its value and only raises a
        /// notification, so a binding that writes false reads back true.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return true;
            }
            set
            {
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// The getter always returns false; as with IsExpanded, setting it only re-notifies
        /// bindings, which then read false again.
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                return false;
            }
            set
            {
                RaisePropertyChanged(() => IsExpandable);
            }
        }

        public IList Children
        {
            get { return _children; }
        }

        private IMvxCommand _translateCommand;

        /// <summary>
        /// The command is created on first access and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public IMvxCommand TranslateCommand
        {
            get
            {
                _translateCommand = _translateCommand ?? new MvxCommand(OnTranslateCommand, CanTranslateCommand);
                return _translateCommand;
            }
        }

        /// <summary>
        /// Always true, so the Translate entry is never disabled.
        /// </summary>
        private bool CanTranslateCommand()
        {
            return true;
        }

        /// <summary>
        /// Shows an informational message box and changes no state.
        /// </summary>
        private void OnTranslateCommand()
        {
            _messageBoxService.ShowInfoBox("No translation service has been attached to the designer.", "Localization");
        }

        /// <summary>
        /// An iterator, so descriptions are built lazily on each enumeration, and the report
        /// template's rows are only read after the eight rows above have been consumed.
        /// </summary>
        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            // This row is declared against the base type MenuViewModelBase, while the rows after
            // it use WorkbookMenuViewModel.
            yield return new PropertyDescription(typeof(MenuViewModelBase))
            {
                PropertyName = "IsExpandable",
                PropertyPath = "IsExpandable",
                Description = "IsExpandable",
                DisplayName = "IsExpandable",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 5,
                PropertyType = typeof(string),
                DataTemplateKey = "Boolean"
            };

            // Marked read-only, so the undoable Version setter is not reachable through the
            // property panel.
            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "Version",
                PropertyPath = "Version",
                Description = "The sop version",
                DisplayName = "Version",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = true,
                OrderIndex = 15,
                PropertyType = typeof(Version),
            };

            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "Id",
                PropertyPath = "Id",
                Description = "The sop id",
                DisplayName = "Id",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = true,
                OrderIndex = 20,
                PropertyType = typeof(Guid),
            };

            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "Creator",
                PropertyPath = "Creator",
                Description = "Creator",
                DisplayName = "Creator",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = true,
                OrderIndex = 22,
                PropertyType = typeof(string),
            };

            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "CreationDate",
                PropertyPath = "CreationDate",
                Description = "CreationDate",
                DisplayName = "CreationDate",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = true,
                OrderIndex = 25,
                PropertyType = typeof(DateTime),
            };

            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "ModifiedBy",
                PropertyPath = "ModifiedBy",
                Description = "ModifiedBy",
                DisplayName = "ModifiedBy",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = true,
                OrderIndex = 27,
                PropertyType = typeof(string),
            };

            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "UpdateDate",
                PropertyPath = "UpdateDate",
                Description = "UpdateDate",
                DisplayName = "UpdateDate",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = true,
                OrderIndex = 30,
                PropertyType = typeof(DateTime),
            };

            // OrderIndex 16 places this row by index between Version (15) and Id (20), although it
            // is yielded last.
            yield return new PropertyDescription(typeof(WorkbookMenuViewModel))
            {
                PropertyName = "ServerUrl",
                PropertyPath = "ServerUrl",
                Description = "localhost:9000",
                DisplayName = "Server URL",
                GroupName = PropertyGroupNames.General,
                IsExpanded = false,
                IsReadonly = false,
                OrderIndex = 16,
                PropertyType = typeof(string),
            };

            // Appends the report template's own descriptions after this node's rows, so one panel
            // shows both.
            foreach (var item in ReportTemplate.GetPropertyDescriptions())
                yield return item;
        }

        /// <summary>
        /// The injected items come first in their given order; Translate is always appended last,
        /// even when the injected sequence is empty.
        /// </summary>
        public IEnumerable<ContextMenuItem> GetContextMenuItems()
        {
            foreach (var item in _contextMenuItems)
                yield return item;
            
            // Reuses the cached TranslateCommand, so the menu entry and any other binding share
            // one command.
            yield return new ContextMenuItem("Translate", "Updates the translation file.", TranslateCommand, false);
        }
    }
}
