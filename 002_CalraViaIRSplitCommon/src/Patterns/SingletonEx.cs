/*
 * Adds creation with one constructor argument to Singleton<T1>, sharing its instance, lock and
 * flag.
 */
using System;

using CalraVia.IRSplit.Common.Reflection;


namespace CalraVia.IRSplit.Common.Patterns
{
    public class SingletonEx<T1, T2> : Singleton<T1>
        where T1 : class
    {
        public static void Initialize(T2 data)
        {
            // Whichever of Instance or Initialize(data) runs first creates the object; a later
            // Initialize(data) ignores its data.
            if (_IsCreated == false)
            {
                lock (ms_singletonLocker)
                {
                    if (_IsCreated == false)
                    {
                        ms_instance = ActivationService.InvokePrivateConstructor<T1, T2>(data);
                        _MarkAsCreated();
                    }
                }
            }
        }

        /// <summary>
        /// Lets a T1 constructor that needs data throw, naming the runtime type, when it is called
        /// without that data.
        /// </summary>
        protected void _ThrowInvalidConstructorException()
        {
            throw new InvalidOperationException("The constructor of \"" + GetType().FullName + "\" " +
                                                "must be invoked with parameters");
        }
    }
}
