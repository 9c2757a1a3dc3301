using System;

namespace Util
{
    /// <summary>
    /// A value that may be missing; Match runs the action that fits, a null action does nothing.
    /// </summary>
    public struct Option<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        internal Option(T value)
        {
            _value = value;
            _hasValue = true;
        }

        public static Option<T> None => default(Option<T>);

        public void Match(Action<T> Some, Action None)
        {
            if (_hasValue)
            {
                Some?.Invoke(_value);
            }
            else
            {
                None?.Invoke();
            }
        }
    }

    public static class Option
    {
        /// <summary>
        /// None for null or a destroyed object.
        /// </summary>
        public static Option<T> Create<T>(T value)
        {
            if (value == null || value is UnityEngine.Object obj && obj == null)
            {
                return Option<T>.None;
            }

            return new Option<T>(value);
        }
    }
}
