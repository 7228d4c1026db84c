/*
 * Progress and cancellation contract the caller supplies for long-running exports.
 */
using System;

namespace ZalriLio.SqlSourceControl.Client
{
    public interface IStatusCallbacks
    {
        void Update(string message, int percentComplete);
        bool CheckForCancel();
        void CancelOperation();
        event EventHandler Cancelled;
    }
}
