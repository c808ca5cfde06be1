/*
 * Library version string held as a const, which C# copies into referencing assemblies at build
 * time.
 */
namespace SRDebugger
{
    public static class VersionInfo
    {
        public const string Version = "1.4.9";
    }
}
