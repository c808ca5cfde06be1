using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Named values that ExpressionParser writes into its trie for one parse. Numbers become float
    /// constants and bools bool constants, as the arithmetic trie expects; adding a name again
    /// replaces its value.
    /// </summary>
    public class ParserContext
    {
        private Dictionary<string, ITokenInfo> _context = new Dictionary<string, ITokenInfo>();

        public IDictionary<string, ITokenInfo> Context
        {
            get { return _context; }
        }

        public void AddConstant(string name, float value)
        {
            _context[name] = new ExpressionTokenInfo(new ConstantExpression<float>(value));
        }

        public void AddConstant(string name, double value)
        {
            AddConstant(name, (float)value);
        }

        public void AddConstant(string name, bool value)
        {
            _context[name] = new ExpressionTokenInfo(new ConstantExpression<bool>(value));
        }

        public void Clear()
        {
            _context.Clear();
        }
    }
}
