/*
 * Presents the client's status callbacks to the compare-interface library under its status
 * interface. Progress updates, cancellation checks and cancel requests go straight to the wrapped
 * object. Event subscriptions are added to and removed from the wrapped object's Cancelled event,
 * so handlers fire whenever that object raises it.
 */
using System;
using ZalriLio.SOCCompareInterface;
using ZalriLio.SqlSourceControl.Client.SmartAssemblySafeguarding;

namespace ZalriLio.SqlSourceControl.Client.Adapters
{
    [DoNotCapture, DoNotCaptureVariables]
    internal class AdaptedStatusCallbacks : ISOCCompareStatus
    {
        private readonly IStatusCallbacks _statusCallback;

        public AdaptedStatusCallbacks(IStatusCallbacks statusCallback)
        {
            _statusCallback = statusCallback;
        }

        public void Update(string message, int percentage)
        {
            _statusCallback.Update(message, percentage);
        }

        public bool CheckForCancel()
        {
            return _statusCallback.CheckForCancel();
        }

        public void CancelOperation()
        {
            _statusCallback.CancelOperation();
        }

        public event EventHandler Cancelled
        {
            add { _statusCallback.Cancelled += value; }
            remove { _statusCallback.Cancelled -= value; }
        }
    }
}
