/*
 * Contract for setting the clipboard's filter, either one string or a set.
 */
using System.Collections.Generic;

namespace App2
{
    public interface IClipboardService
    {
        void SetFilter(string filter);
        void SetFilters(IEnumerable<string> filters);
    }
}
