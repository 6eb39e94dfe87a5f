/*
 * Event arguments that carry one read-only value, fixed when the object is constructed. The
 * cancelable variant adds a settable Cancel flag that starts as false.
 */
using System;

namespace CalraVia.IRSplit.Common
{
    public class EventArgs<T>: EventArgs 
    {
        private readonly T m_value;

        public EventArgs(T value)
        {
            m_value = value;
        }

        public T Value { get { return m_value; } }
    
    }

    public class CancelableEventArgs<T>: EventArgs<T>
    {
        public CancelableEventArgs(T value) : base(value) { }
        public Boolean Cancel { get; set; } 
    }
}
