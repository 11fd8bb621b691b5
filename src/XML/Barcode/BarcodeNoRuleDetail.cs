/*
 * Holds one detail record as three string properties, each a direct get/set over its own private
 * field with no checks, so null or any text is stored and returned unchanged; Quantity stays text
 * and is never parsed here.
 */
namespace Xml
{
    public class BarcodeNoRuleDetail
    {
        private string strPO;
        private string strSKU;
        private string strQuantity;

        public string PO
        {
            get
            {
                return strPO;
            }
            set
            {
                strPO = value;
            }
        }

        public string SKU
        {
            get
            {
                return strSKU;
            }
            set
            {
                strSKU = value;
            }
        }
        public string Quantity
        {
            get
            {
                return strQuantity;
            }
            set
            {
                strQuantity = value;
            }
        }
    }
}
