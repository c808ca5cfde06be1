/*
 * Strips every assembly-qualifier segment from a type name, each running from ", Assembly" up to
 * the next "]" or the end of the string.
 */
using System;

namespace ParkingMania2
{
    public class StringHelper
    {
        public StringHelper()
        {
        }

        public static string RemoveAssemblyInfo(string fullName)
        {
            var assemblyText = ", Assembly";
            while (fullName.Contains(assemblyText))
            {
                var startingIndex = fullName.IndexOf(assemblyText, StringComparison.Ordinal);
                var endingIndex = fullName.IndexOf("]", startingIndex + 1, StringComparison.Ordinal);
                if (endingIndex < 0)
                    endingIndex = fullName.Length;
                var text = fullName.Substring(startingIndex, endingIndex - startingIndex);
                // Replace removes every identical copy at once, so "A[[B, Assembly-CSharp]],
                // Assembly-CSharp" becomes "A[[B]]" in one pass.
                fullName = fullName.Replace(text, string.Empty);
            }

            return fullName;
        }
    }
}
