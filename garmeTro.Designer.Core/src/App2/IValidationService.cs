/*
 * Contract returning the implementations of T, each an ITypeProvider, for a given Type.
 */
using System;
using System.Collections.Generic;

namespace App2
{
    public interface IValidationService
    {
        IEnumerable<T> GetImplementationsOf<T>(Type type) where T : class, ITypeProvider;
    }
}
