// Stand-in for SQL Source Control's compare interface (ZalriLio.SOCCompareInterface), which the product ships:
// only the members that ZalriLio.SqlSourceControl.Client calls, in the forms it calls them.
using System;

namespace ZalriLio.SOCCompareInterface
{
    public interface ISOCCompareStatus
    {
        void Update(string message, int percentage);
        bool CheckForCancel();
        void CancelOperation();
        event EventHandler Cancelled;
    }
}
