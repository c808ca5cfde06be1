/*
 * Turns condition and formula strings into expression trees. It uses a greedy trie tokenizer
 * followed by an operator-precedence (shunting-yard) pass. There are two token tries. The default
 * trie is built lazily; its operators work on ICommandData and its numbers become long
 * self-constants. The arithmetic trie is built with the class's static fields; its operators and
 * values are floats and bools. The public entry points write caller tokens from a ParserContext
 * into the chosen shared trie, run the core Parse, and then normally remove those tokens. The core
 * Parse hands each token to ProcessToken, which keeps an operand stack and an operator stack, and
 * ProcessOperator picks a handler by the operator's interface type to fold operands into function,
 * binary or concatenated expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Algorithms.Strings
{
	public class ExpressionParser
	{
		/// <summary>
		/// Built on the first call to the context-taking Parse and then reused, so only the car ids
		/// present in the config at that moment become is_selected_ and _component_upgraded keys.
		/// </summary>
		private static ITrie<ITokenInfo> _defaultTrie;

		/// <summary>
		/// An empty separator array makes Split treat every whitespace character as a delimiter,
		/// and dropping empty entries before joining removes all whitespace, not only spaces. For
		/// example, "a and b" becomes "aandb", so token boundaries come only from the trie match.
		/// </summary>
		public static string RemoveSpaces(string source)
		{
			return string.Join(string.Empty, source.Split(new char[0], StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// Parses against the default trie with useSelfExpression on, so numeric literals become
		/// long self-constants. With cleanTrie false, the context entries stay in the shared trie
		/// and remain matchable in every later call.
		/// </summary>
		public static IExpression<T> Parse<T>(string source, ParserContext context = null, bool cleanTrie = true)
		{
			if (_defaultTrie == null)
			{
                _defaultTrie = BuildTrieForCommandDataSelf();
			}
			if (context == null)
			{
				return Parse<T>(source, _defaultTrie, true);
			}
			// Entries are written into the shared static trie itself rather than a copy, so they
			// are visible to every parse using it until they are removed below.
			foreach (KeyValuePair<string, ITokenInfo> entry in context.Context)
			{
				_defaultTrie.SetValue(entry.Key, entry.Value);
			}
			IExpression<T> result = Parse<T>(source, _defaultTrie, true);
			if (cleanTrie)
			{
				foreach (KeyValuePair<string, ITokenInfo> entry in context.Context)
				{
					_defaultTrie.RemoveByKey(entry.Key);
				}
			}
			return result;
		}

		/// <summary>
		/// Same add, parse and remove sequence as Parse, but it uses ArithmeticTrie with
		/// useSelfExpression off, so literals become float constants. The context entries are
		/// always removed afterwards.
		/// </summary>
		public static IExpression<T> ParseCustom<T>(string source, ParserContext context = null)
		{
			if (context == null)
			{
				return Parse<T>(source, ArithmeticTrie, false);
			}
			foreach (KeyValuePair<string, ITokenInfo> entry in context.Context)
			{
				ArithmeticTrie.SetValue(entry.Key, entry.Value);
			}
			IExpression<T> result = Parse<T>(source, ArithmeticTrie, false);
			foreach (KeyValuePair<string, ITokenInfo> entry in context.Context)
			{
				ArithmeticTrie.RemoveByKey(entry.Key);
			}
			return result;
		}

		/// <summary>
		/// Fixes T to float. The final cast in the core Parse fails for an expression whose top
		/// node is not an IExpression&lt;float&gt;.
		/// </summary>
		public static IExpression<float> ParseArithmetic(string source, ParserContext context = null)
		{
			return ParseCustom<float>(source, context);
		}

		/// <summary>
		/// Core tokenizer and shunting-yard loop. Null or empty input returns null. Otherwise the
		/// text is stripped of whitespace and lowercased, which is why every trie key must be
		/// stored in lower case to ever match.
		/// </summary>
		public static IExpression<T> Parse<T>(string source, ITrie<ITokenInfo> trie, bool useSelfExpression = true)
		{
			if (string.IsNullOrEmpty(source))
			{
				return null;
			}
			source = RemoveSpaces(source).ToLower();
			int position = 0;
			// The iterator walks the trie one character at a time, and resetting it to
			// RootIterator starts a new token.
			TrieIterator<ITokenInfo> trieIterator = trie.RootIterator;
			Stack<IExpression> operands = new Stack<IExpression>();
			Stack<IOperator> operators = new Stack<IOperator>();
			while (position < source.Length)
			{
				// Greedy match: characters are consumed as long as some key continues with them,
				// so ">=" wins over ">". There is no backtracking. With keys "day" and
				// "day_of_week", the input "day_x" stops at the valueless node "day_" and ends in
				// the exception below.
				if (trieIterator.CanAcceptCharacter(source[position]))
				{
					trieIterator = trieIterator.AcceptCharacter(source[position++]);
					continue;
				}
				// The character cannot extend the token, so the token that ended at the previous
				// character is emitted. Position is not advanced, so the same character is retried
				// from the root. For example, in "level>=5", "level" is emitted when '>' cannot
				// follow it, ">=" is emitted when '5' cannot follow it, and 5 is then read as a
				// literal.
				if (trieIterator.HasValue)
				{
					ProcessToken(operands, operators, trieIterator.Value);
					trieIterator = trie.RootIterator;
					continue;
				}
				// Reached when the current node cannot take this character and holds no token. A
				// run of digits, '.' and ',' is taken as one literal, and the whole substring goes
				// to ParseHelper.
				if (char.IsDigit(source[position]))
				{
					int literalStart = position;
					while (position < source.Length && (char.IsDigit(source[position]) || source[position] == '.' || source[position] == ','))
					{
						position++;
					}
					// In the default trie, literals become long self-constants; in the arithmetic
					// trie, they become float constants.
					if (useSelfExpression)
					{
						operands.Push(new ConstantSelfExpression<long>(ParseHelper.ParseLong(source.Substring(literalStart, position - literalStart))));
					}
					else
					{
						operands.Push(new ConstantExpression<float>(ParseHelper.ParseFloat(source.Substring(literalStart, position - literalStart))));
					}
					continue;
				}
				// Any other character aborts the parse. The message carries the already stripped
				// and lowercased text.
				throw new ArgumentException("Parse: cannot parse string " + source);
			}
			// A token that runs up to the last character is still pending in the iterator when the
			// loop ends, and it is flushed here.
			if (trieIterator.HasValue)
			{
				ProcessToken(operands, operators, trieIterator.Value);
			}
			// Remaining operators are applied from the top of the stack, so the one pushed last
			// binds first.
			while (operators.Count > 0)
			{
				ProcessOperator(operands, operators.Pop());
			}
			// The top operand is the finished tree. The cast throws InvalidCastException when it
			// is not an IExpression<T>, and an empty operand stack makes Pop throw
			// InvalidOperationException.
			return (IExpression<T>)operands.Pop();
		}

		/// <summary>
		/// Built by the static field initializer, so the config's car list must be readable when
		/// the type's statics are initialized, which happens no later than the first use of the
		/// class. ParseCustom adds and removes context keys on this shared instance.
		/// </summary>
		public static ITrie<ITokenInfo> ArithmeticTrie = BuildArithmeticalTrie();
		/// <summary>
		/// Shared by random_i and random in the arithmetic trie.
		/// </summary>
		public static Random _random = new System.Random();

		/// <summary>
		/// One shunting-yard step. A null token is ignored, and an expression token goes straight
		/// onto the operand stack. Any other token is treated as an OperatorTokenInfo.
		/// </summary>
		private static void ProcessToken(Stack<IExpression> expressions, Stack<IOperator> operators, ITokenInfo token)
		{
			if (token == null)
			{
				return;
			}
			if (token is ExpressionTokenInfo)
			{
				expressions.Push((token as ExpressionTokenInfo).Expression);
				return;
			}
			IOperator o = (token as OperatorTokenInfo).Operator;
			if (o is Bracket)
			{
				Bracket bracket = o as Bracket;
				if (bracket.Type == BracketType.Open)
				{
					operators.Push(bracket);
				}
				else
				{
					// A closing bracket applies pending operators down to the nearest bracket and
					// then drops that bracket. With no open bracket on the stack, the stack runs
					// empty and Peek throws InvalidOperationException.
					while (!(operators.Peek() is Bracket))
					{
						ProcessOperator(expressions, operators.Pop());
					}
					operators.Pop();
				}
			}
			else
			{
				// Operators of equal or higher priority are applied before the new one is pushed,
				// which makes equal-priority operators left-associative: "8-3-2" gives (8-3)-2 =
				// 3. The loop does not test for Bracket, so it stops at an open bracket only
				// through that bracket's Priority value.
				while (operators.Count > 0 && operators.Peek().Priority >= o.Priority)
				{
					ProcessOperator(expressions, operators.Pop());
				}
				operators.Push(o);
			}
		}

		/// <summary>
		/// Chooses a handler from the operator's runtime type. The checks run in this order and the
		/// first match wins, so an operator implementing several of these interfaces is handled by
		/// the earliest. Any operator matching none of them raises ArgumentException.
		/// </summary>
		private static void ProcessOperator(Stack<IExpression> expressions, IOperator Operator)
		{
			if (Operator is IBinaryOperator<bool, bool>)
			{
				ProcessBinaryOperator(expressions, Operator as IBinaryOperator<bool, bool>);
			}
			else if (Operator is IBinaryOperator<bool, long>)
			{
				ProcessBinaryOperator(expressions, Operator as IBinaryOperator<bool, long>);
			}
			else if (Operator is IBinaryOperator<bool, float>)
			{
				ProcessBinaryOperator(expressions, Operator as IBinaryOperator<bool, float>);
			}
			else if (Operator is IBinaryOperator<ICommandData, ICommandData>)
			{
				ProcessBinaryOperator(expressions, Operator as IBinaryOperator<ICommandData, ICommandData>);
			}
			else if (Operator is IBinaryOperator<ICommandData, IExpression>)
			{
				ProcessBinaryOperatorSelf(expressions, Operator as IBinaryOperator<ICommandData, IExpression>);
			}
			else if (Operator is IBinaryOperator<ICommandData, long>)
			{
				ProcessBinaryOperator(expressions, Operator as IBinaryOperator<ICommandData, long>);
			}
			else if (Operator is ConcatinationOperator)
			{
				ProcessConcatinationOperator(expressions, Operator as ConcatinationOperator);
			}
			else if (Operator is IBinaryOperator<float, float>)
			{
				ProcessBinaryOperator(expressions, Operator as IBinaryOperator<float, float>);
			}
			else if (Operator is IFunction<float>)
			{
				ProcessUnaryOperator(expressions, Operator as IFunction<float>);
			}
			else
			{
				if (!(Operator is IFunction<bool>))
				{
					throw new ArgumentException("ProcessOperator: Unknown operator type");
				}
				ProcessUnaryOperator(expressions, Operator as IFunction<bool>);
			}
		}

		/// <summary>
		/// A function pops exactly one operand. In "min(2;3)", the ';' between the brackets is
		/// applied before the closing bracket is processed, so min receives the single operand
		/// already combined by ConcatinationOperator.
		/// </summary>
		private static void ProcessUnaryOperator<TResult>(Stack<IExpression> expressions, IFunction<TResult> Operator)
		{
			IExpression expression = expressions.Pop();
			expressions.Push(new FunctionExpression<TResult>(Operator, ExpessionList.ToExpessionList(expression)));
		}

		private static void ProcessConcatinationOperator(Stack<IExpression> expressions, ConcatinationOperator Operator)
		{
			// The right operand is popped first because it was pushed last; Apply then gets both
			// operands in source order.
			IExpression rightOperand = expressions.Pop();
			IExpression leftOperand = expressions.Pop();
			expressions.Push(Operator.Apply(leftOperand, rightOperand));
		}

		/// <summary>
		/// Pops the right operand, then the left, so the operands keep source order. A type
		/// mismatch is only logged, and the casts in the constructor call below then throw
		/// InvalidCastException.
		/// </summary>
		private static void ProcessBinaryOperator<TResult, TArgument>(Stack<IExpression> expressions, IBinaryOperator<TResult, TArgument> Operator)
		{
			IExpression right = expressions.Pop();
			IExpression left = expressions.Pop();
			if (!(right is IExpression<TArgument>))
			{
				TorralioLogger.Error("Expression parsing error: Check the Token Trie right argument has type " + right.GetType().Name, null);
			}
			if (!(left is IExpression<TArgument>))
			{
				TorralioLogger.Error("Expression parsing error: Check the Token Trie left argument has type " + left.GetType().Name, null);
			}
			expressions.Push(new BinaryOperatorExpression<TResult, TArgument>(Operator, (IExpression<TArgument>)left, (IExpression<TArgument>)right));
		}

		/// <summary>
		/// Same steps as ProcessBinaryOperator for operators whose argument type is IExpression
		/// itself, so each operand must be an IExpression&lt;IExpression&gt;.
		/// </summary>
		private static void ProcessBinaryOperatorSelf<TResult>(Stack<IExpression> expressions, IBinaryOperator<TResult, IExpression> Operator)
		{
			IExpression right = expressions.Pop();
			IExpression left = expressions.Pop();
			if (!(right is IExpression<IExpression>))
			{
				TorralioLogger.Error("Expression parsing error: Check the Token Trie right argument has type " + right.GetType().Name, null);
			}
			if (!(left is IExpression<IExpression>))
			{
				TorralioLogger.Error("Expression parsing error: Check the Token Trie left argument has type " + left.GetType().Name, null);
			}
			expressions.Push(new BinaryOperatorExpression<TResult, IExpression>(Operator, (IExpression<IExpression>)left, (IExpression<IExpression>)right));
		}

		/// <summary>
		/// Builds the default trie: brackets, and/or, and comparisons over command data, plus named
		/// player, vehicle, date and config values as self-expressions. It has no arithmetic
		/// operators and no ';', so a '+' in a default parse hits the ArgumentException in Parse
		/// unless a context supplies that key.
		/// </summary>
		private static ITrie<ITokenInfo> BuildTrieForCommandDataSelf()
		{
            Trie<ITokenInfo> trie = new Trie<ITokenInfo>();
            trie.SetValue("(", new OperatorTokenInfo(new Bracket(BracketType.Open)));
            trie.SetValue(")", new OperatorTokenInfo(new Bracket(BracketType.Close)));
            trie.SetValue("and", new OperatorTokenInfo(new BooleanCommandDataOperator(BooleanOperation.AND)));
            trie.SetValue("or", new OperatorTokenInfo(new BooleanCommandDataOperator(BooleanOperation.OR)));
            trie.SetValue("==", new OperatorTokenInfo(new CompareCommandDataOperator<IExpression>(CompareOperation.EQUAL)));
            trie.SetValue("!=", new OperatorTokenInfo(new CompareCommandDataOperator<IExpression>(CompareOperation.NOT_EQUAL)));
            trie.SetValue(">", new OperatorTokenInfo(new CompareCommandDataOperator<IExpression>(CompareOperation.GREATER)));
            trie.SetValue(">=", new OperatorTokenInfo(new CompareCommandDataOperator<IExpression>(CompareOperation.GREATER_OR_EQUAL)));
            trie.SetValue("<", new OperatorTokenInfo(new CompareCommandDataOperator<IExpression>(CompareOperation.LOWER)));
            trie.SetValue("<=", new OperatorTokenInfo(new CompareCommandDataOperator<IExpression>(CompareOperation.LOWER_OR_EQUAL)));
            // true maps to CommandData.Ok and false to the data for CommandStatus.Error, so both
            // are command-data operands rather than bools.
            trie.SetValue("true", new ExpressionTokenInfo(new ConstantExpression<ICommandData>(ParkingMania2.MissionLogic.Campaign.Commands.CommandData.Ok)));
            trie.SetValue("false", new ExpressionTokenInfo(new ConstantExpression<ICommandData>(ParkingMania2.MissionLogic.Campaign.Commands.CommandData.GetData(CommandStatus.Error))));
            foreach (VehicleParameterType parameterType in Enum.GetValues(typeof(VehicleParameterType)))
            {
                VehicleParamSelfExpression expression = new VehicleParamSelfExpression(parameterType);
                // Enum names are lowercased to match the lowercased source text.
                trie.SetValue(parameterType.ToString().ToLower(), new ExpressionTokenInfo(expression));
            }
            ItemType[] playerItemTypes = new ItemType[3]
            {
                ItemType.Money,
                ItemType.Crystal,
                ItemType.Experience
            };
            foreach (ItemType itemType in playerItemTypes)
            {
                PlayerInventorySelfExpression inventoryExpression = new PlayerInventorySelfExpression(itemType);
                trie.SetValue(itemType.ToString().ToLower(), new ExpressionTokenInfo(inventoryExpression));
            }
            trie.SetValue("level", new ExpressionTokenInfo(new PlayerLevelSelfExpression()));
            trie.SetValue("bonus_for_luxury", new ExpressionTokenInfo(new PlayerBonusForLuxurySelfExpression()));
            trie.SetValue("total_any_component_upgraded", new ExpressionTokenInfo(new TotalAnyComponentUpgradedSelfExpression()));
            trie.SetValue("total_lightweight_component_upgraded", new ExpressionTokenInfo(new TotalLightweightComponentUpgradedSelfExpression()));
            trie.SetValue("total_pickup_component_upgraded", new ExpressionTokenInfo(new TotalPickupComponentUpgradedSelfExpression()));
            trie.SetValue("is_payment_user", new ExpressionTokenInfo(new IsPaymentUserSelfExpression()));
            trie.SetValue("vehicle_star_count", new ExpressionTokenInfo(new VehicleStarCountSelfExpression()));
            trie.SetValue("vehicle_component_upgraded", new ExpressionTokenInfo(new SelectedVehicleComponentUpgradedSelfExpression()));
            trie.SetValue("capacity", new ExpressionTokenInfo(new VehicleCapacityExpression()));
            // Each lambda reads DateTime.Now in local time when the expression is evaluated, not
            // when it is parsed. DayOfWeek counts from Sunday = 0, so a Wednesday gives 3.
            trie.SetValue("day_of_week", new ExpressionTokenInfo(new FuncExpression<long>(() => { return (int)DateTime.Now.DayOfWeek; })));
            trie.SetValue("day_of_year", new ExpressionTokenInfo(new FuncExpression<long>(() => { return DateTime.Now.DayOfYear; })));
            trie.SetValue("day", new ExpressionTokenInfo(new FuncExpression<long>(() => { return DateTime.Now.Day; })));
            trie.SetValue("month", new ExpressionTokenInfo(new FuncExpression<long>(() => { return DateTime.Now.Month; })));
            trie.SetValue("year", new ExpressionTokenInfo(new FuncExpression<long>(() => { return DateTime.Now.Year; })));
            foreach (VehicleComponentType componentType in Enum.GetValues(typeof(VehicleComponentType)).Cast<VehicleComponentType>())
            {
                // None (value 0) gets no component_level_ key.
                if (componentType != VehicleComponentType.None)
                {
                    VehicleComponentLevelSelfExpression componentLevelExpression = new VehicleComponentLevelSelfExpression(componentType);
                    trie.SetValue("component_level_" + componentType.ToString().ToLower(), new ExpressionTokenInfo(componentLevelExpression));
                }
            }
            // Car ids are read from the config at build time and lowercased, so an id "Van" gives
            // the key "is_selected_van".
            foreach (CarInfo car in ConfigManager.ConfigDefaultContainer.GetData().cars)
            {
                trie.SetValue("is_selected_" + car.CarId.ToLower(), new ExpressionTokenInfo(new VehicleIsSelected(car.CarId)));
            }
            foreach (CarInfo car in ConfigManager.ConfigDefaultContainer.GetData().cars)
            {
                trie.SetValue(car.CarId.ToLower() + "_component_upgraded", new ExpressionTokenInfo(new VehicleComponentUpgradedSelfExpression(car.CarId)));
            }
            trie.SetValue("component_max_level", new ExpressionTokenInfo(new VehicleComponentMaxLevelSelfExpression()));
            trie.SetValue("total_money", new ExpressionTokenInfo(new PlayerTotalMoneySelfExpression()));
            trie.SetValue("total_money_spent", new ExpressionTokenInfo(new PlayerTotalMoneySpentSelfExpression()));
            trie.SetValue("missions_passed", new ExpressionTokenInfo(new PlayerMissionPassedSelfExpression()));
            return trie;
		}

        /// <summary>
        /// Builds the float and bool trie used by ParseCustom. It holds arithmetic, boolean and
        /// comparison operators, ';' for argument lists, math functions, random numbers, and
        /// player, vehicle and date values. Most numeric values are wrapped in
        /// CastExpression&lt;long, float&gt; so they meet ArithmeticOperator and
        /// CompareOperator&lt;float&gt; as floats.
        /// </summary>
        private static ITrie<ITokenInfo> BuildArithmeticalTrie()
        {
			Trie<ITokenInfo> trie = new Trie<ITokenInfo>();
            trie.SetValue("(", new OperatorTokenInfo(new Bracket(BracketType.Open)));
            trie.SetValue(")", new OperatorTokenInfo(new Bracket(BracketType.Close)));
            // ';' joins two operands into one, which is how the multi-argument functions min, max,
            // log, pow and if receive their arguments.
            trie.SetValue(";", new OperatorTokenInfo(new ConcatinationOperator()));
            trie.SetValue("+", new OperatorTokenInfo(new ArithmeticOperator(ArithmeticOperation.ADD)));
            trie.SetValue("-", new OperatorTokenInfo(new ArithmeticOperator(ArithmeticOperation.SUBTRACT)));
            trie.SetValue("*", new OperatorTokenInfo(new ArithmeticOperator(ArithmeticOperation.MULTIPLY)));
            trie.SetValue("/", new OperatorTokenInfo(new ArithmeticOperator(ArithmeticOperation.DIVIDE)));
            trie.SetValue("%", new OperatorTokenInfo(new ArithmeticOperator(ArithmeticOperation.MOD)));
            trie.SetValue("and", new OperatorTokenInfo(new BooleanOperator(BooleanOperation.AND)));
            trie.SetValue("or", new OperatorTokenInfo(new BooleanOperator(BooleanOperation.OR)));
            trie.SetValue("xor", new OperatorTokenInfo(new BooleanOperator(BooleanOperation.XOR)));
            // not and the functions below are operators rather than operands, so each applies to
            // the operand that follows it: "not(true)" gives false, and "sqrt(16)" gives 4.
            trie.SetValue("not", new OperatorTokenInfo(new CustomFunction<bool, bool>((p) => { return !p; })));
            trie.SetValue("==", new OperatorTokenInfo(new CompareOperator<float>(CompareOperation.EQUAL)));
            trie.SetValue("!=", new OperatorTokenInfo(new CompareOperator<float>(CompareOperation.NOT_EQUAL)));
            trie.SetValue(">", new OperatorTokenInfo(new CompareOperator<float>(CompareOperation.GREATER)));
            trie.SetValue(">=", new OperatorTokenInfo(new CompareOperator<float>(CompareOperation.GREATER_OR_EQUAL)));
            trie.SetValue("<", new OperatorTokenInfo(new CompareOperator<float>(CompareOperation.LOWER)));
            trie.SetValue("<=", new OperatorTokenInfo(new CompareOperator<float>(CompareOperation.LOWER_OR_EQUAL)));
            // Greedy matching keeps sqr and sqrt apart: in "sqrt(" the iterator continues past
            // "sqr" on 't', while in "sqr(" it stops at "sqr".
            trie.SetValue("sqr", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return p * p; })));
            trie.SetValue("sqrt", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Sqrt(p); })));
            trie.SetValue("sign", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return Math.Sign(p); })));
            trie.SetValue("abs", new OperatorTokenInfo(new CustomFunction<float, float>(Math.Abs)));
            trie.SetValue("round", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Round(p); })));
            trie.SetValue("ceil", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Ceiling(p); })));
            trie.SetValue("floor", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Floor(p); })));
            trie.SetValue("min", new OperatorTokenInfo(new CustomFunction<float, float, float>(Math.Min)));
            trie.SetValue("max", new OperatorTokenInfo(new CustomFunction<float, float, float>(Math.Max)));
            trie.SetValue("sin", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Sin(p); })));
            trie.SetValue("cos", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Cos(p); })));
            trie.SetValue("tan", new OperatorTokenInfo(new CustomFunction<float, float>((p) => { return (float)Math.Tan(p); })));
            // In the lambda, Math.Log(p, logBase) is the logarithm of p in base logBase: p = 8 and
            // logBase = 2 give 3. Pow's lambda returns p raised to powBase: p = 2 and powBase = 3
            // give 8.
            trie.SetValue("log", new OperatorTokenInfo(new CustomFunction<float, float, float>((p, logBase) => { return (float)Math.Log(p, logBase); })));
            trie.SetValue("pow", new OperatorTokenInfo(new CustomFunction<float, float, float>((p, powBase) => { return (float)Math.Pow(p, powBase); })));
            // Returns p1 when the bool f is true and p2 otherwise.
            trie.SetValue("if", new OperatorTokenInfo(new CustomFunction<bool, float, float, float>((f, p1, p2) => { return f ? p1 : p2; })));
            // One argument a gives an integer in [0, ceil(a)); for example, 2.5 gives 0, 1 or 2.
            // Two arguments a and b give [floor(a), ceil(b)); for example, 1.2 and 3.7 give 1, 2
            // or 3. Any other count gives Random.Next() over the non-negative int range. A
            // negative bound, or a first bound above the second, makes Random throw
            // ArgumentOutOfRangeException. Arguments are evaluated on every call.
            trie.SetValue("random_i", new OperatorTokenInfo(new CustomExpressionFunction<float>((IExpression[] args) =>
            {
                switch (args.Length)
                {
                    case 1:
                        return _random.Next((int)Math.Ceiling((float)args[0].Evaluate()));
                    case 2:
                        return _random.Next((int)Math.Floor((float)args[0].Evaluate()), (int)Math.Ceiling((float)args[1].Evaluate()));
                    default:
                        return _random.Next();
                }
            })));
            // Takes no arguments and yields a new float in [0, 1) on each evaluation.
            trie.SetValue("random", new OperatorTokenInfo(new CustomFunction<float>(() => { return (float)_random.NextDouble(); })));
            foreach (VehicleParameterType parameterType in Enum.GetValues(typeof(VehicleParameterType)))
            {
                VehicleParamExpression exp = new VehicleParamExpression(parameterType);
                // Unlike the default trie, vehicle parameters here are plain values cast from long
                // to float.
                trie.SetValue(parameterType.ToString().ToLower(), new ExpressionTokenInfo(new CastExpression<long, float>(exp)));
            }
            // Here true and false are plain bools, the operand type of and, or, xor, not and the
            // condition of if.
            trie.SetValue("true", new ExpressionTokenInfo(new ConstantExpression<bool>(true)));
            trie.SetValue("false", new ExpressionTokenInfo(new ConstantExpression<bool>(false)));
            ItemType[] playerItemTypes = new ItemType[3]
            {
                ItemType.Money,
                ItemType.Crystal,
                ItemType.Experience
            };
            foreach (ItemType itemType in playerItemTypes)
            {
                PlayerInventoryExpression baseExpressionInt = new PlayerInventoryExpression(itemType);
                trie.SetValue(itemType.ToString().ToLower(), new ExpressionTokenInfo(new CastExpression<long, float>(baseExpressionInt)));
            }
            trie.SetValue("total_any_component_upgraded", new ExpressionTokenInfo(new CastExpression<long, float>(new TotalAnyComponentUpgradedExpression())));
            trie.SetValue("total_lightweight_component_upgraded", new ExpressionTokenInfo(new CastExpression<long, float>(new TotalLightweightComponentUpgradedExpression())));
            trie.SetValue("total_pickup_component_upgraded", new ExpressionTokenInfo(new CastExpression<long, float>(new TotalPickupComponentUpgradedExpression())));
            trie.SetValue("level", new ExpressionTokenInfo(new CastExpression<long, float>(new PlayerLevelExpression())));
            trie.SetValue("bonus_for_luxury", new ExpressionTokenInfo(new CastExpression<float, float>(new PlayerBonusForLuxuryExpression())));
            trie.SetValue("is_payment_user", new ExpressionTokenInfo(new IsPaymentUserExpression()));
            trie.SetValue("vehicle_star_count", new ExpressionTokenInfo(new CastExpression<long, float>(new VehicleStarCountExpression())));
            // As in the default trie, car ids come from the config at build time and are
            // lowercased.
            foreach (CarInfo car in ConfigManager.ConfigDefaultContainer.GetData().cars)
            {
                trie.SetValue(car.CarId.ToLower() + "_component_upgraded", new ExpressionTokenInfo(new VehicleComponentUpgradedExpression(car.CarId)));
            }
            trie.SetValue("vehicle_component_upgraded", new ExpressionTokenInfo(new SelectedVehicleComponentUpgradedExpression()));
            trie.SetValue("capacity", new ExpressionTokenInfo(new CastExpression<long, float>(new VehicleCapacityExpression())));
            // Same date values as the default trie but typed float, so they compare directly with
            // float literals, as in "month==12".
            trie.SetValue("day_of_week", new ExpressionTokenInfo(new FuncExpression<float>(() => { return (int)DateTime.Now.DayOfWeek; })));
            trie.SetValue("day_of_year", new ExpressionTokenInfo(new FuncExpression<float>(() => { return DateTime.Now.DayOfYear; })));
            trie.SetValue("day", new ExpressionTokenInfo(new FuncExpression<float>(() => { return DateTime.Now.Day; })));
            trie.SetValue("month", new ExpressionTokenInfo(new FuncExpression<float>(() => { return DateTime.Now.Month; })));
            trie.SetValue("year", new ExpressionTokenInfo(new FuncExpression<float>(() => { return DateTime.Now.Year; })));
			return trie;
		}
	}
}
