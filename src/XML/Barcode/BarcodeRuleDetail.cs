/*
 * Holds one detail record as five string properties, each a direct get/set over its own private
 * field. Nothing is validated or converted, so null, empty or non-numeric text in Quantity is kept
 * as given, and a new instance returns null from every property.
 */
namespace Xml
{
    public class BarcodeRuleDetail
    {
        private string strCartonNo;
        private string strSKU;
        private string strQuantity;
        private string strInvoiceNo;
        private string strField10;

        public string CartonNo
        {
            get
            {
                return strCartonNo;
            }
            set
            {
                strCartonNo = value;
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
        /// <summary>
        /// Field10 is carried like the other fields, and this class imposes no meaning or format on
        /// it.
        /// </summary>
        public string Field10
        {
            get
            {
                return strField10;
            }
            set
            {
                strField10 = value;
            }
        }
    }
}
