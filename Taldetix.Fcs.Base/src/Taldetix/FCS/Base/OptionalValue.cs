/*
 * Value-type wrapper that remembers whether a value was set or is an unset default. Merge steps
 * use that flag so that only set values flow through.
 */
using System.Diagnostics;

namespace Taldetix.Fcs.Base
{
    [DebuggerDisplay("{(m_bNonDefault) ? m_value.ToString() : \"<Unset>\"}")]
    public struct OptionalValue<T> where T : struct
    {
        private T m_value;
        /// <summary>
        /// Keep negative logic to ensure defaults for structs are used
        /// </summary>
        private bool m_bNonDefault;

        /// <summary>
        /// The one-argument form marks the value as set, so new OptionalValue&lt;int&gt;(0) is set
        /// even though it holds 0.
        /// </summary>
        public OptionalValue(T value) : this(value, false) { }

        public OptionalValue(T value, bool isDefault)
        {
            m_value = value;
            m_bNonDefault = (!isDefault);
        }

        public bool IsDefault()
        {
            return (!m_bNonDefault);
        }

        /// <summary>
        /// Implicit conversion also marks the value as set: assigning 0 gives a set 0, unlike
        /// default, which is an unset 0.
        /// </summary>
        public static implicit operator OptionalValue<T>(T value)
        {
            return new OptionalValue<T>(value);
        }

        public static OptionalValue<T> FromT(T value)
        {
            return new OptionalValue<T>(value);
        }

        /// <summary>
        /// Returns the stored value even when unset, which is then default(T).
        /// </summary>
        public static implicit operator T(OptionalValue<T> item)
        {
            return item.m_value;
        }

        public T ToT()
        {
            return m_value;
        }

        /// <summary>
        /// Only a set value overwrites: a set 5 with Apply(unset) stays 5, while Apply(set 7) gives
        /// a set 7. Being a struct, calling this on a copy, such as one returned by a property,
        /// changes only the copy.
        /// </summary>
        public void Apply(OptionalValue<T> other)
        {
            if (other.IsDefault())
                return; // other is default so nothing to apply

            m_value = other.m_value;
            m_bNonDefault = other.m_bNonDefault;
        }

        /// <summary>
        /// Fills only when unset and copies the default's flag too, so applying an unset default
        /// leaves this unset.
        /// </summary>
        public void ApplyDefault(OptionalValue<T> defaultValue)
        {
            if (!IsDefault())
                return; // we've got something specific set, so won't need default

            m_value = defaultValue.m_value;
            m_bNonDefault = defaultValue.m_bNonDefault;
        }

        /// <summary>
        /// The flag takes part in equality: a set 0 and an unset 0 are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(OptionalValue<T>))
                return false;
            OptionalValue<T> val = (OptionalValue<T>)obj;

            return this.m_bNonDefault == val.m_bNonDefault && this.m_value.Equals(val.m_value);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode() ^ m_bNonDefault.GetHashCode() ^ (typeof(T).GetHashCode());
        }

        public static bool operator ==(OptionalValue<T> left, OptionalValue<T> right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(OptionalValue<T> left, OptionalValue<T> right)
        {
            return !left.Equals(right);
        }
    }
}
