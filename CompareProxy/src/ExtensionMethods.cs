/*
 * Small extension helpers: a dictionary lookup that falls back to a supplied default, and two lazy
 * walks that flatten a FaultException's code chain and an exception's tree of inner exceptions.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace CompareProxy
{
    public static class ExtensionMethods
    {
        public static TV TryGetValue<TK, TV>(this IReadOnlyDictionary<TK, TV> target,  TK key, TV defaultValue = default(TV))
        {
            TV value;
            return target.TryGetValue(key, out value)
                ? value
                : defaultValue;
        }

        /// <summary>
        /// Yields the top code name first, then each SubCode name down the chain; a fault with no
        /// code yields nothing.
        /// </summary>
        public static IEnumerable<string> Codes(this FaultException ex)
        {
            if(ex.Code == null)
                yield break;

            FaultCode code = ex.Code;
            while(code != null)
            {
                yield return code.Name;
                code = code.SubCode;
            }
        }

        /// <summary>
        /// Walks depth-first: each exception comes before its inner ones, and each inner exception
        /// of an AggregateException is walked fully before the loop moves on to its InnerException.
        /// </summary>
        public static IEnumerable<Exception> All(this Exception ex)
        {
            while(true)
            {
                yield return ex;

                if(ex is AggregateException ae)
                {
                    foreach(var inner in ae.InnerExceptions)
                    foreach(var exception in inner.All())
                        yield return exception;
                }
                
                if(ex.InnerException == null)
                    break;
                else
                    ex = ex.InnerException;
            }
        }
    }
}
