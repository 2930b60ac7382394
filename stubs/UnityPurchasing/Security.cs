// Stands in for Unity IAP's receipt-validation namespace (UnityEngine.Purchasing.Security); the scripts only import it.
namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : System.Exception
    {
    }
}
