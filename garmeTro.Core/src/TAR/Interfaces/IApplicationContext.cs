/*
 * Shared holder for a current SopSetup and a current object, each paired with its own change
 * event.
 */
using System;
using garmeTro.Core.Entities.Sop;

namespace TAR.Interfaces
{
    public interface IApplicationContext
    {
        event EventHandler CurrentSetupChanged;
        event EventHandler CurrentObjectChanged;
        SopSetup CurrentSetup { get; set; }
        object CurrentObject { get; set; }
    }
}
