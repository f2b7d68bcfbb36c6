/*
 * Values that merge by overlaying another instance (Apply) or by filling gaps from defaults
 * (ApplyDefault). The static helpers accept null on either side.
 */
namespace Taldetix.Fcs.Base
{
    public abstract class IApplyable : System.ICloneable
    {
        protected IApplyable()
        {
        }

        public abstract void Apply(IApplyable otherObject);

        public abstract void ApplyDefault(IApplyable defaultValues);

        /// <summary>
        /// Copies by applying this instance onto a fresh Construct() result, so the clone holds
        /// only what Apply copies.
        /// </summary>
        public object Clone()
        {
            var instance = Construct();
            instance.Apply(this);

            return instance;
        }

        public abstract IApplyable Construct();
    }

    public sealed class ApplyableHelper
    {
        private ApplyableHelper()
        {
        }

        public static T DoApply<T>(T destination, T source) where T : IApplyable
        {
            // A null source changes nothing, and the destination, even if null, comes back
            // unchanged.
            if (source == null)
                return destination;
            // With no destination, the caller gets a clone rather than the source itself, so later
            // edits to the result do not reach the source.
            if (destination == null)
                return (T) source.Clone();

            destination.Apply(source);
            return destination;
        }

        public static T DoApplyDefault<T>(T destination, T defaultValue) where T : IApplyable
        {
            // Same null handling as DoApply, but existing destination values take priority over
            // the defaults.
            if (defaultValue == null)
                return destination;
            if (destination == null)
                return (T) defaultValue.Clone();

            destination.ApplyDefault(defaultValue);
            return destination;
        }
    }
}
