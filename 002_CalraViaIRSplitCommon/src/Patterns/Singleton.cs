/*
 * Lazily creates one instance of T through its private constructor, using a double-checked lock on
 * a creation flag.
 */
using CalraVia.IRSplit.Common.Reflection;


namespace CalraVia.IRSplit.Common.Patterns
{
    public class Singleton<T>
        where T : class
    {

        #region implementation

        // thread locking
        protected internal static readonly object ms_singletonLocker = new object();
        protected internal static bool _IsCreated
        {
            get { return ms_created; }
        }

        protected internal static T ms_instance;
        protected internal static void _MarkAsCreated()
        {
            ms_created = true;
        }

        #endregion implementation


        #region public Singleton

        public static T Instance
        {
            get
            {
                if (_IsCreated == false)
                {
                    lock (ms_singletonLocker)
                    {
                        // Rechecked under the lock so that only the first thread past the outer
                        // test constructs the instance.
                        if (_IsCreated == false)
                        {
                            ms_instance = ActivationService.InvokePrivateConstructor<T>();
                            _MarkAsCreated();
                        }
                    }
                }

                return ms_instance;
            }
        }

        public static void Initialize()
        {
            T oOjbect = Instance;
        }

        #endregion public Singleton

        /// <summary>
        /// Like the other statics, one flag exists per closed Singleton&lt;T&gt;, so each T also
        /// has its own instance and lock; SingletonEx shares them through its base.
        /// </summary>
        private static bool ms_created;
    }
}
