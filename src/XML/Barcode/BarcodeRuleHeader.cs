/*
 * Holds one header record as two string properties, InvoiceNo and PalletNo, each stored and
 * returned unchanged through its own private field and null until set.
 */
namespace Xml
{
    public class BarcodeRuleHeader
    {
        private string strInvoiceNo;
        private string strPalletNo;
        public string InvoiceNo
        {
            get
            {
                return strInvoiceNo;
            }
            set
            {
                strInvoiceNo = value;
            }
        }
        public string PalletNo
        {
            get
            {
                return strPalletNo;
            }
            set
            {
                strPalletNo = value;
            }
        }
    }
}
