/*
 * Adds override flags to a cloneable object: whether overriding, allowed, and possible.
 */
using System;

namespace Garrirel.Integration.Framework.Interfaces
{
    public interface IOverridable : ICloneable
    {
        bool IsOverriding { get; set; }
        bool AllowOverride { get; set; }
        bool CanOverride { get; }
    }
}
