/*
 * Starts one Hangfire job server for the fixtures in this namespace, backed by in-memory job
 * storage. Its jobs are created through a SimpleInjector container that hands out the shared
 * MemoryStorage instance, so jobs and tests see the same data. Tests enqueue work, then call
 * WaitForJobsToFinish to block until the cleanup and comparison queues are drained.
 */
using System;
using System.Threading;
using CompareProxy.FPSSupport;
using CompareProxy.Support;
using Hangfire;
using NUnit.Framework;
using SimpleInjector;
using Hangfire.MemoryStorage;
using Hangfire.SimpleInjector;
using Hangfire.Storage.Monitoring;

namespace TestCompareProxy
{
	[SetUpFixture]
	public class TestBackgroundRunner
	{
		public static readonly MemoryStorage Storage = new MemoryStorage();
		private static BackgroundJobServer _backgroundJobServer;

		[OneTimeSetUp]
		public void Setup()
		{
			var container = new Container();
			container.Register<IStorage>(() => Storage);
			GlobalConfiguration.Configuration.UseMemoryStorage();
			GlobalConfiguration.Configuration.UseActivator(new SimpleInjectorJobActivator(container));
			var bss = new BackgroundJobServerOptions
			{
				Queues = new[] {"cleanup", "comparison"},
				WorkerCount = Environment.ProcessorCount * 2
			};
			_backgroundJobServer = new BackgroundJobServer(bss);
			QueuedComparisonRunner.DelayTimeSpan = TimeSpan.FromMilliseconds(5);
		}

		[OneTimeTearDown]
		public void TearDown()
		{
			_backgroundJobServer.Dispose();
		}

		public static void WaitForJobsToFinish()
		{
			// The first 100 ms pause gives freshly enqueued jobs time to show up in the
			// statistics. The loop then polls every millisecond until nothing is enqueued or
			// processing, with no timeout.
			Thread.Sleep(100);
			var storage = JobStorage.Current.GetMonitoringApi();
			while(true)
			{
				StatisticsDto stats = storage.GetStatistics();
				if (stats.Enqueued == 0 && stats.Processing == 0)
					break;
				Thread.Sleep(1);
			}
		}
	}
}
