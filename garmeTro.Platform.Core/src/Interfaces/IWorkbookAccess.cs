/*
 * Contract for one open workbook: its SopSetup model, adding, finding and removing forms and
 * observations, a dirty-state event, and files addressed by paths relative to TemporaryFolderPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using garmeTro.Core.Entities.Sop;
using garmeTro.Platform.Core.Utility;

namespace garmeTro.Platform.Core.Interfaces
{
    public interface IWorkbookAccess
    {
        SopSetup Model { get; }

        void AddForm(Form form);
        void AddVob(Vob vob);

        string CurrentFilePath { get; set; }
        string TemporaryFolderPath { get; set; }

        void RemoveVob(Vob vob);
        void RemoveForm(Form form);

        Form GetForm(Guid formId);
        Vob GetObservation(Guid id);

        IList<Vob> AvailableFindings { get; }

        bool IsNew { get; set; }

        event Action<object, DirtyChangedEventArgs> IsDirtyChanged;

        void Close();
        Stream OpenFile(string relativeFilePath);

        string GetFilePath(string relativeFilePath);

        /// <summary>
        /// In WorkbookAccess, the overloads without overwrite pass false, so they throw when the
        /// target file already exists.
        /// </summary>
        void AddFile(string sourceFilePath, string relativeTargetPath);
        void AddFile(string sourceFilePath, string relativeTargetPath, bool overwrite);

        void AddFile(Stream fileStream, string relativeTargetPath);
        void AddFile(Stream fileStream, string relativeTargetPath, bool overwrite);

        void RemoveFile(string relativeFilePath);
    }
}
