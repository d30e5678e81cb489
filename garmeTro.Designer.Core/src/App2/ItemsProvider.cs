/*
 * Answers every implementation lookup with a new, empty list, whatever type is asked for.
 */
using System;
using System.Collections.Generic;

namespace App2
{
    public class ItemsProvider : IValidationService
    {
        public IEnumerable<TItem> GetImplementationsOf<TItem>(Type itemType) where TItem : class, ITypeProvider
        {
            return new List<TItem>();
        }
    }
}
