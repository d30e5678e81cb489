/*
 * Scope that exposes the current selection as a list of objects.
 */
using System.Collections.Generic;

namespace garmeTro.Designer.Core.Interfaces
{
    public interface ISelectionScope: IScope
    {
        IList<object> Selection { get; }
    }
}
