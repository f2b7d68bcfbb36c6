/*
 * Disposable receiver of DocElement objects whose three calls each return a bool.
 */
using System;

namespace Taldetix.Fcs.Base
{
    public interface IConsumer : IDisposable
    {
        bool Start();
        bool Finish();
        bool AddElement(DocElement element);
    }
}
