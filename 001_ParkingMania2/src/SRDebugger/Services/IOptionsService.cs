/*
 * Option service holding a collection of OptionDefinition, plus Scan, which takes any object.
 */
using System.Collections.Generic;
using SRDebugger.Internal;

namespace SRDebugger.Services
{
    public interface IOptionsService
    {
        ICollection<OptionDefinition> Options { get; }

        void Scan(object obj);
    }
}
