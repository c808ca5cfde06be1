// Small replacement for FullSerializer, written from the game's calls: JSON text to fsData.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace FullSerializer
{
    /// <summary>
    /// Reads the whole JSON grammar. Malformed input gives a failed result, never an exception.
    /// Raw line breaks inside strings are accepted, since the language texts hold them.
    /// </summary>
    public class fsJsonParser
    {
        private readonly string _input;
        private int _pos;

        private fsJsonParser(string input) { _input = input ?? ""; }

        public static fsResult Parse(string input, out fsData data)
        {
            var parser = new fsJsonParser(input);
            var result = parser.ParseValue(out data);
            if (result.Succeeded)
            {
                parser.SkipSpace();
                if (parser._pos < parser._input.Length) result = parser.Error("unexpected text after the value");
            }
            if (result.Failed) data = null;
            return result;
        }

        private fsResult Error(string message)
        {
            return fsResult.Fail("JSON error at " + _pos + ": " + message);
        }

        private void SkipSpace()
        {
            while (_pos < _input.Length && char.IsWhiteSpace(_input[_pos])) _pos++;
        }

        private bool TryWord(string word)
        {
            if (string.CompareOrdinal(_input, _pos, word, 0, word.Length) != 0) return false;
            _pos += word.Length;
            return true;
        }

        private fsResult ParseValue(out fsData data)
        {
            data = null;
            SkipSpace();
            if (_pos >= _input.Length) return Error("unexpected end of input");
            char c = _input[_pos];
            if (c == '{') return ParseObject(out data);
            if (c == '[') return ParseArray(out data);
            if (c == '"')
            {
                string s;
                var result = ParseString(out s);
                if (result.Succeeded) data = new fsData(s);
                return result;
            }
            if (TryWord("true")) { data = new fsData(true); return fsResult.Success; }
            if (TryWord("false")) { data = new fsData(false); return fsResult.Success; }
            if (TryWord("null")) { data = new fsData(); return fsResult.Success; }
            if (TryWord("NaN")) { data = new fsData(double.NaN); return fsResult.Success; }
            if (TryWord("Infinity")) { data = new fsData(double.PositiveInfinity); return fsResult.Success; }
            if (TryWord("-Infinity")) { data = new fsData(double.NegativeInfinity); return fsResult.Success; }
            if (c == '-' || (c >= '0' && c <= '9')) return ParseNumber(out data);
            return Error("unexpected character '" + c + "'");
        }

        private fsResult ParseNumber(out fsData data)
        {
            data = null;
            int start = _pos;
            bool isReal = false;
            if (_input[_pos] == '-') _pos++;
            int digits = _pos;
            while (_pos < _input.Length && char.IsDigit(_input[_pos])) _pos++;
            if (_pos == digits) return Error("digit expected");
            if (_pos < _input.Length && _input[_pos] == '.')
            {
                isReal = true;
                _pos++;
                digits = _pos;
                while (_pos < _input.Length && char.IsDigit(_input[_pos])) _pos++;
                if (_pos == digits) return Error("digit expected after '.'");
            }
            if (_pos < _input.Length && (_input[_pos] == 'e' || _input[_pos] == 'E'))
            {
                isReal = true;
                _pos++;
                if (_pos < _input.Length && (_input[_pos] == '+' || _input[_pos] == '-')) _pos++;
                digits = _pos;
                while (_pos < _input.Length && char.IsDigit(_input[_pos])) _pos++;
                if (_pos == digits) return Error("digit expected in exponent");
            }
            string text = _input.Substring(start, _pos - start);
            long l;
            if (!isReal && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
                data = new fsData(l);
            else
                data = new fsData(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
            return fsResult.Success;
        }

        private fsResult ParseString(out string value)
        {
            value = null;
            _pos++; // opening quote
            var sb = new StringBuilder();
            while (true)
            {
                if (_pos >= _input.Length) return Error("unterminated string");
                char c = _input[_pos++];
                if (c == '"') break;
                if (c != '\\') { sb.Append(c); continue; }
                if (_pos >= _input.Length) return Error("unterminated escape");
                char e = _input[_pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (_pos + 4 > _input.Length ||
                            !int.TryParse(_input.Substring(_pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            return Error("bad \\u escape");
                        sb.Append((char)code);
                        _pos += 4;
                        break;
                    default: return Error("bad escape '\\" + e + "'");
                }
            }
            value = sb.ToString();
            return fsResult.Success;
        }

        private fsResult ParseArray(out fsData data)
        {
            data = null;
            _pos++; // [
            var list = new List<fsData>();
            SkipSpace();
            if (_pos < _input.Length && _input[_pos] == ']') { _pos++; data = new fsData(list); return fsResult.Success; }
            while (true)
            {
                fsData item;
                var result = ParseValue(out item);
                if (result.Failed) return result;
                list.Add(item);
                SkipSpace();
                if (_pos >= _input.Length) return Error("unterminated array");
                char c = _input[_pos++];
                if (c == ']') break;
                if (c != ',') return Error("',' or ']' expected");
            }
            data = new fsData(list);
            return fsResult.Success;
        }

        private fsResult ParseObject(out fsData data)
        {
            data = null;
            _pos++; // {
            var dict = new Dictionary<string, fsData>(StringComparer.Ordinal);
            SkipSpace();
            if (_pos < _input.Length && _input[_pos] == '}') { _pos++; data = new fsData(dict); return fsResult.Success; }
            while (true)
            {
                SkipSpace();
                if (_pos >= _input.Length || _input[_pos] != '"') return Error("member name expected");
                string key;
                var result = ParseString(out key);
                if (result.Failed) return result;
                SkipSpace();
                if (_pos >= _input.Length || _input[_pos] != ':') return Error("':' expected");
                _pos++;
                fsData value;
                result = ParseValue(out value);
                if (result.Failed) return result;
                dict[key] = value;
                SkipSpace();
                if (_pos >= _input.Length) return Error("unterminated object");
                char c = _input[_pos++];
                if (c == '}') break;
                if (c != ',') return Error("',' or '}' expected");
            }
            data = new fsData(dict);
            return fsResult.Success;
        }
    }
}
