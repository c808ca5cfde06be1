using System;
using System.IO;
using System.Linq;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The designer formulas of the config: arithmetic and conditions parsed by ExpressionParser,
    // its errors, and the primary config link that a formula over the device hash selects.
    public class ExpressionTests
    {
        static ExpressionTests()
        {
            GameStart.NewDataFolder("expr");
        }

        private static ParserContext Context(float h)
        {
            var context = new ParserContext();
            context.AddConstant("h", h);
            return context;
        }

        [Fact]
        public void ArithmeticWithBoundNameEvaluates()
        {
            Assert.Equal(2f, ExpressionParser.ParseArithmetic("(h % 3) + 1", Context(7)).Evaluate());
            Assert.Equal(14f, ExpressionParser.ParseArithmetic("2 + 3 * 4").Evaluate());
            Assert.Equal(5f, ExpressionParser.ParseArithmetic("10 - 3 - 2").Evaluate());
            Assert.Equal(9f, ExpressionParser.ParseArithmetic("max(h; 4) + sqrt(4)", Context(7)).Evaluate());
            Assert.Equal(3f, ExpressionParser.ParseArithmetic("if(h > 5; 3; 4)", Context(7)).Evaluate());
            // The bound name is gone again after the parse.
            Assert.Throws<ArgumentException>(() => ExpressionParser.ParseArithmetic("h + 1"));
        }

        [Fact]
        public void ConditionEvaluatesToItsTruth()
        {
            Assert.True(ExpressionParser.ParseCustom<bool>("h > 2 and h <= 10", Context(7)).Evaluate());
            Assert.False(ExpressionParser.ParseCustom<bool>("h > 2 and h <= 10", Context(12)).Evaluate());
            Assert.True(ExpressionParser.ParseCustom<bool>("not(h == 3) or false", Context(7)).Evaluate());

            // A mission condition keeps its requirements readable, as the mission tooltip reads them.
            IExpression<ICommandData> condition = ExpressionParser.Parse<ICommandData>("level >= 3 and true");
            var node = (BinaryOperatorExpression<ICommandData, IExpression>)condition.FindExpression(e =>
                e is BinaryOperatorExpression<ICommandData, IExpression> b && b.LeftExpression is PlayerLevelSelfExpression);
            Assert.IsType<CompareCommandDataOperator<IExpression>>(node.Operator);
            Assert.Equal(3L, ((ConstantSelfExpression<long>)node.RightExpression).Value);
        }

        // A requirement written constant first, "3 < level", is kept as "level > 3": the key names the same test.
        [Fact]
        public void ConstantFirstComparisonIsMirrored()
        {
            var lower = new CompareCommandData<IExpression>(CommandStatus.RequiredOk, CompareOperation.LOWER,
                new ConstantSelfExpression<long>(3), new PlayerLevelSelfExpression());
            Assert.Equal("PlayerLevel>", lower.Key);
            var lowerOrEqual = new CompareCommandData<IExpression>(CommandStatus.RequiredOk, CompareOperation.LOWER_OR_EQUAL,
                new ConstantSelfExpression<long>(3), new PlayerLevelSelfExpression());
            Assert.Equal("PlayerLevel>=", lowerOrEqual.Key);
        }

        [Fact]
        public void BrokenTextFailsAsTheParserReports()
        {
            // No names are bound here: a failed parse leaves its context names in the shared trie.
            Assert.Throws<ArgumentException>(() => ExpressionParser.ParseArithmetic("(1 + 2"));
            Assert.Throws<InvalidOperationException>(() => ExpressionParser.ParseArithmetic("1 + 2)"));
            var unknown = Assert.Throws<ArgumentException>(() => ExpressionParser.ParseArithmetic("foo + 1"));
            Assert.StartsWith("Parse: cannot parse string", unknown.Message);
        }

        [Fact]
        public void ConfigLinkIsTheEntryTheDeviceHashSelects()
        {
            var container = ConfigManager.PrimaryConfigContainer;
            File.WriteAllText(container.FullPath,
                "{\"configurations\":[" +
                "{\"config_name\":\"default\",\"config_id\":\"-1\",\"config_link\":\"abs(h % 3) + 1\"}," +
                "{\"config_name\":\"default\",\"config_id\":\"1\",\"config_link\":\"file:///config-1\"}," +
                "{\"config_name\":\"default\",\"config_id\":\"2\",\"config_link\":\"file:///config-2\"}," +
                "{\"config_name\":\"default\",\"config_id\":\"3\",\"config_link\":\"file:///config-3\"}]}");
            try
            {
                // h is the id's hash as the engine's runtime gives it, the same on every start.
                float h = SystemInfo.deviceUniqueIdentifier.Aggregate(0, (hash, c) => hash * 31 + c);
                int expected = (int)(Math.Abs(h % 3f) + 1f);
                Assert.Equal("file:///config-" + expected, ConfigManager.GetConfigLink());
            }
            finally
            {
                container.Clear();
            }
        }
    }
}
