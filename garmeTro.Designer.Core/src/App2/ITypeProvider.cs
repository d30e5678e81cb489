/*
 * Contract for an object that names the Type it applies to.
 */
using System;

namespace App2
{
    public interface ITypeProvider
    {
        Type TargetType { get; }
    }
}
