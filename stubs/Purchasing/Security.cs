// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): accepts only receipts the stand-in store issued.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

// CrossPlatformValidator accepts only a receipt that the stand-in store issued for a purchase this run (unchanged,
// for this app, checked with the stand-in store's keys) and throws IAPSecurityException for anything else.
namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    internal class StandInPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class CrossPlatformValidator
    {
        readonly byte[] googlePublicKey;
        readonly byte[] appleRootCert;
        readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey;
            this.appleRootCert = appleRootCert;
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (googlePublicKey == null || appleRootCert == null || !googlePublicKey.SequenceEqual(GooglePlayTangle.Data()) || !appleRootCert.SequenceEqual(AppleTangle.Data()))
                throw new IAPSecurityException("The validator was not given the store's keys");
            if (string.IsNullOrEmpty(unityIAPReceipt))
                throw new IAPSecurityException("Empty receipt");

            string transactionId;
            try
            {
                JObject receipt = JObject.Parse(unityIAPReceipt);
                transactionId = (string)receipt["TransactionID"];
            }
            catch (Exception)
            {
                throw new IAPSecurityException("Receipt is not a store receipt");
            }

            if (transactionId == null || !StandInStore.issued.TryGetValue(transactionId, out StandInStore.Issued issued))
                throw new IAPSecurityException("Receipt was not issued by the store");
            if (!string.Equals(issued.receipt, unityIAPReceipt, StringComparison.Ordinal))
                throw new IAPSecurityException("Receipt does not match the one the store issued");
            if (!string.Equals(issued.bundleId, appBundleId, StringComparison.Ordinal))
                throw new IAPSecurityException("Receipt was issued for another app");

            return new IPurchaseReceipt[]
            {
                new StandInPurchaseReceipt { productID = issued.productId, purchaseDate = issued.date, transactionID = transactionId }
            };
        }
    }
}
