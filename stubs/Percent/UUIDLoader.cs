// Stands in for Percent's UUIDLoader: no UUID is ever issued.
namespace Percent
{
    public static class UUIDLoader
    {
        public static bool hasUUID()
        {
            return false;
        }

        public static string tryGetUUID()
        {
            return "";
        }
    }
}
