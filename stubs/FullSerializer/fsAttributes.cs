// Small replacement for FullSerializer, written from the game's calls: the attributes that mark what is saved.
using System;

namespace FullSerializer
{
    /// <summary>Marks a class or struct as serialized; its members follow the usual rules.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsObjectAttribute : Attribute { }

    /// <summary>Saves a field or property even when it is not public.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute { }

    /// <summary>Keeps a field or property out of the save.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute { }
}
