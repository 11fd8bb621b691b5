/*
 * Holds one header record as ten string properties, each reading and writing its own private field
 * directly. No setter validates, trims or converts its value, so null, empty or malformed text is
 * stored and returned exactly as set, and an unset property reads as null. No property depends on
 * another, so they can be assigned in any order.
 */
namespace Xml
{
    public class BarcodeNoRuleHeader
    {
        private string strCode;
        private string strPalletNo;
        /// <summary>
        /// PackQty and PalletQty (the last field) are separate values, and setting one never
        /// changes the other.
        /// </summary>
        private string strPackQty;
        private string strSupplierCode;
        private string strDischargePort;
        private string strFactory;
        private string strInvoiceNo;
        /// <summary>
        /// Weight and Volume are kept as text, so the number format and any unit are whatever the
        /// caller supplies; nothing here parses or rounds them.
        /// </summary>
        private string strWeight;
        private string strVolume;
        private string strPalletQty;

        public string Code
        {
            get
            {
                return strCode;
            }
            set
            {
                strCode = value;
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

        public string PackQty
        {
            get
            {
                return strPackQty;
            }
            set
            {
                strPackQty = value;
            }
        }

        public string SupplierCode
        {
            get
            {
                return strSupplierCode;
            }
            set
            {
                strSupplierCode = value;
            }
        }

        public string DischargePort
        {
            get
            {
                return strDischargePort;
            }
            set
            {
                strDischargePort = value;
            }
        }

        public string Factory
        {
            get
            {
                return strFactory;
            }
            set
            {
                strFactory = value;
            }
        }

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

        public string Weight
        {
            get
            {
                return strWeight;
            }
            set
            {
                strWeight = value;
            }
        }

        public string Volume
        {
            get
            {
                return strVolume;
            }
            set
            {
                strVolume = value;
            }
        }

        /// <summary>
        /// Count-like values here stay strings, so a caller that compares or sums them has to parse
        /// them first.
        /// </summary>
        public string PalletQty
        {
            get
            {
                return strPalletQty;
            }
            set
            {
                strPalletQty = value;
            }
        }
    }
}
