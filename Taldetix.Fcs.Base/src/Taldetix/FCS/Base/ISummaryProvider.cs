/*
 * A single parameterless summary hook that returns nothing to its caller.
 */
namespace Taldetix.Fcs.Base
{
    public interface ISummaryProvider
    {
        void GetSummary();
    }
}
