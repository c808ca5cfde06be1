// Small replacement for FullSerializer, written from the game's calls: fsData to JSON text, compact or indented.
using System.Globalization;
using System.Text;

namespace FullSerializer
{
    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            var sb = new StringBuilder();
            Write(sb, data, -1);
            return sb.ToString();
        }

        public static string PrettyJson(fsData data)
        {
            var sb = new StringBuilder();
            Write(sb, data, 0);
            return sb.ToString();
        }

        /// <summary>depth below zero prints compact; otherwise one member per line, indented by tabs.</summary>
        private static void Write(StringBuilder sb, fsData data, int depth)
        {
            int inner = depth < 0 ? depth : depth + 1;
            switch (data.Type)
            {
                case fsDataType.Null: sb.Append("null"); break;
                case fsDataType.Boolean: sb.Append(data.AsBool ? "true" : "false"); break;
                case fsDataType.Int64: sb.Append(data.AsInt64.ToString(CultureInfo.InvariantCulture)); break;
                case fsDataType.Double: WriteDouble(sb, data.AsDouble); break;
                case fsDataType.String: WriteString(sb, data.AsString); break;
                case fsDataType.Array:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var item in data.AsList)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        NewLine(sb, inner);
                        Write(sb, item, inner);
                    }
                    if (!firstItem) NewLine(sb, depth);
                    sb.Append(']');
                    break;
                default:
                    sb.Append('{');
                    bool firstMember = true;
                    foreach (var pair in data.AsDictionary)
                    {
                        if (!firstMember) sb.Append(',');
                        firstMember = false;
                        NewLine(sb, inner);
                        WriteString(sb, pair.Key);
                        sb.Append(depth < 0 ? ":" : ": ");
                        Write(sb, pair.Value, inner);
                    }
                    if (!firstMember) NewLine(sb, depth);
                    sb.Append('}');
                    break;
            }
        }

        private static void NewLine(StringBuilder sb, int depth)
        {
            if (depth < 0) return;
            sb.Append('\n');
            sb.Append('\t', depth);
        }

        private static void WriteDouble(StringBuilder sb, double value)
        {
            if (double.IsNaN(value)) sb.Append("NaN");
            else if (double.IsPositiveInfinity(value)) sb.Append("Infinity");
            else if (double.IsNegativeInfinity(value)) sb.Append("-Infinity");
            else
            {
                string text = value.ToString("R", CultureInfo.InvariantCulture);
                sb.Append(text);
                // A whole double keeps a decimal point so it reads back as a double.
                if (text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0) sb.Append(".0");
            }
        }

        private static void WriteString(StringBuilder sb, string value)
        {
            sb.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
