/*
 * Wraps System.WeakReference with a typed target so callers can read T directly, test whether it
 * is alive, and use the wrapper in if conditions through operator true and false. Equality and
 * hashing follow the current target rather than the wrapper instance. Two wrappers of the same
 * object compare equal, and a wrapper whose object is gone hashes to -1.
 */
using System;
using JetBrains.Annotations;

namespace Mimenia.SDK
{
    public class WeakReference<T> : WeakReference where T : class
    {
        public WeakReference(T _value) : base(_value)
        {
        }
        
        [CanBeNull]
        public T Get()
        {
            // Yields null both when the target has been collected and when it is not a T.
            return Target as T;
        }

        public bool Exists()
        {
            return !ReferenceEquals(Get(), null);
        }

        [CanBeNull]
        public static T Get(WeakReference<T> _ref)
        {
            if (ReferenceEquals(_ref, null))
                return null;
            return _ref.Get();
        }

        public static bool Exists(WeakReference<T> _ref)
        {
            return !ReferenceEquals(Get(_ref), null);
        }

        public void Set(T _value)
        {
            Target = _value;
        }
        
        
        public static implicit operator T(WeakReference<T> _ref)
        {
            return _ref.Get();
        }
        
        /// <summary>
        /// Any T, null included, converts to a new wrapper, so each conversion allocates.
        /// </summary>
        public static implicit operator WeakReference<T>(T _value)
        {
            return new WeakReference<T>(_value);
        }
        
        
        public override bool Equals(object obj)
        {
            return this == obj;
        }
        public static bool operator == (WeakReference<T> f1, object f2)
        {                             
            // Check for ReferenceEquals first
            if (ReferenceEquals(f1, f2))
                return true;
            // `as` binds tighter than ==, so this calls the wrapper-to-wrapper overload below.
            if (f2 is WeakReference<T>)
                return f1 == f2 as WeakReference<T>;
            return false;
        }

        public static bool operator != (WeakReference<T> f1, object f2)
        {
            return !(f1 == f2);
        }
        public static bool operator == (object f1, WeakReference<T> f2)
        {                             
            return f2 == f1;
        }

        public static bool operator != (object f1, WeakReference<T> f2)
        {
            return f2 != f1;
        }

        public static bool operator == (WeakReference<T> f1, WeakReference<T> f2)
        {
            // Check for ReferenceEquals first
            if (ReferenceEquals(f1, f2))
                return true;
            // The targets are compared by reference because T is class-constrained. Two wrappers
            // whose targets are both gone compare equal, since both yield null.
            return Get(f1) == Get(f2);
        }

        public static bool operator != (WeakReference<T> f1, WeakReference<T> f2)
        {
            return !(f1 == f2);
        }
        
        public static bool operator true(WeakReference<T> _ref)
        {
            return Exists(_ref);
        }
        
        public static bool operator false(WeakReference<T> _ref)
        {
            return !Exists(_ref);
        }

        public override int GetHashCode()
        {
            var target = Get();
            return target != null ? target.GetHashCode() : -1;
        }
    }
}
