// Small replacement for FullSerializer, written from the game's calls: the reflection helpers the converter registrar uses.
using System;
using System.Reflection;

namespace FullSerializer.Internal
{
    public static class fsPortableReflection
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic |
                                              BindingFlags.Instance | BindingFlags.Static;

        public static FieldInfo[] GetDeclaredFields(Type type) { return type.GetFields(Declared); }

        public static MethodInfo[] GetDeclaredMethods(Type type) { return type.GetMethods(Declared); }
    }
}
