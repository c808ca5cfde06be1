// Small replacement for FullSerializer, written from the game's calls: the list of types that have generated converters.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>Collects the model types the generated converters announce; there is no code generation here.</summary>
    public static class fsAotCompilationManager
    {
        private static readonly HashSet<Type> _aotTypes = new HashSet<Type>();

        public static IEnumerable<Type> AotTypes { get { lock (_aotTypes) return new List<Type>(_aotTypes); } }

        public static void AddAotCompilation(Type type)
        {
            lock (_aotTypes) _aotTypes.Add(type);
        }
    }
}
