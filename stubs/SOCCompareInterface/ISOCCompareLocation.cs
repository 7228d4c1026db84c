// Stand-in for SQL Source Control's compare interface (ZalriLio.SOCCompareInterface), which the product ships:
// only the members that ZalriLio.SqlSourceControl.Client calls, in the forms it calls them.
namespace ZalriLio.SOCCompareInterface
{
    public interface ISOCCompareLocation
    {
        string ToXml();
        string GetDescription();
    }
}
