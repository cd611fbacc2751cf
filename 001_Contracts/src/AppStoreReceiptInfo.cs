/*
 * Plain data holder pairing a Receipt with an integer status code.
 */
namespace Contracts
{
    public class AppStoreReceiptInfo
    {
        public Receipt receipt { get; set; }

        public int status { get; set; }
    }
}
