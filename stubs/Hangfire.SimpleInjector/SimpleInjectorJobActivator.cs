// Stand-in for Hangfire.SimpleInjector (not served on NuGet): Hangfire builds each job's object through the SimpleInjector container.
using System;
using SimpleInjector;

namespace Hangfire.SimpleInjector
{
    public class SimpleInjectorJobActivator : JobActivator
    {
        private readonly Container _container;

        public SimpleInjectorJobActivator(Container container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public override object ActivateJob(Type jobType)
        {
            return _container.GetInstance(jobType);
        }
    }
}
