/*
 * Event arguments carrying a SopSetup and a dirty flag, both fixed at construction and exposed
 * read-only; WorkbookAccess fills them from its model when it relays dirty changes.
 */
using System;
using garmeTro.Core.Entities.Sop;

namespace garmeTro.Platform.Core.Utility
{
    public class DirtyChangedEventArgs : EventArgs
    {
        private readonly SopSetup _setup;
        private readonly bool _isDirty;

        public DirtyChangedEventArgs(SopSetup setup, bool isDirty)
        {
            _setup = setup;
            _isDirty = isDirty;
        }

        public SopSetup Setup
        {
            get { return _setup; }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
        }
    }
}
