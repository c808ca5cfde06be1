using System;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Function over evaluated arguments. Arguments are read in order and unboxed, so each must
    /// evaluate to exactly its parameter type; extra arguments are ignored. This one takes none.
    /// </summary>
    public class CustomFunction<TResult> : IFunction<TResult>
    {
        private Func<TResult> _function;

        public CustomFunction(Func<TResult> function)
        {
            _function = function;
        }

        public int Priority
        {
            // Above every binary operator (8), so a function binds to the bracket right after it.
            get { return 10; }
        }

        public TResult Apply(ExpessionList args)
        {
            return _function();
        }
    }

    public class CustomFunction<T1, TResult> : IFunction<TResult>
    {
        private Func<T1, TResult> _function;

        public CustomFunction(Func<T1, TResult> function)
        {
            _function = function;
        }

        public int Priority
        {
            get { return 10; }
        }

        public TResult Apply(ExpessionList args)
        {
            IExpression[] a = args.Evaluate();
            return _function(a[0].Evaluate<T1>());
        }
    }

    public class CustomFunction<T1, T2, TResult> : IFunction<TResult>
    {
        private Func<T1, T2, TResult> _function;

        public CustomFunction(Func<T1, T2, TResult> function)
        {
            _function = function;
        }

        public int Priority
        {
            get { return 10; }
        }

        public TResult Apply(ExpessionList args)
        {
            IExpression[] a = args.Evaluate();
            return _function(a[0].Evaluate<T1>(), a[1].Evaluate<T2>());
        }
    }

    public class CustomFunction<T1, T2, T3, TResult> : IFunction<TResult>
    {
        private Func<T1, T2, T3, TResult> _function;

        public CustomFunction(Func<T1, T2, T3, TResult> function)
        {
            _function = function;
        }

        public int Priority
        {
            get { return 10; }
        }

        public TResult Apply(ExpessionList args)
        {
            IExpression[] a = args.Evaluate();
            return _function(a[0].Evaluate<T1>(), a[1].Evaluate<T2>(), a[2].Evaluate<T3>());
        }
    }
}
