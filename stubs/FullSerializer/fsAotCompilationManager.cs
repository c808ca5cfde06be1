// Small replacement for FullSerializer, written from the game's calls: the list of types that have generated converters.
using System;

namespace FullSerializer
{
    /// <summary>Takes the model types the generated converters announce.</summary>
    public static class fsAotCompilationManager
    {
        /// <summary>There is no code generation here: the announcement needs no record.</summary>
        public static void AddAotCompilation(Type type)
        {
        }
    }
}
