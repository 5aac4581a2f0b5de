/*
 * Wraps one value of any type in an EventArgs; the value is set once in the constructor and is
 * read-only to handlers.
 */
using System;

namespace Framework
{
    /// <summary>
    /// 携带一个值的事件参数。
    /// </summary>
    public class CommonEventArgs<T> : EventArgs
    {
        public CommonEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
