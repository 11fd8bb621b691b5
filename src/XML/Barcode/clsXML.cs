/*
 * Builds XML request strings for a logon, a check request and order documents whose CONTENTTYPE is
 * INR, OUTPIK or QC, saves copies of them in folders beside the executable, and parses reply
 * messages. A single shared instance holds header collections and, in parallel, one detail list
 * per header; the caller fills these before calling an order builder, which walks them by index to
 * nest HEADER and DETAIL elements under CONTENT elements. SaveXML writes a built string under a
 * type and company folder, first deleting an older file for the same code or day. ReadReturnXML
 * returns the reply code and text and stores any carton entries in rescanpalletno. Clear resets
 * all of this state between orders.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using Log;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;

namespace Xml
{
    /// <summary>
    /// Holds the shared order state together with every XML builder, the saver and the reply
    /// parser; callers reach it through Instance so that each builder reads the collections they
    /// filled.
    /// </summary>
    public class clsXML
    {
        /// <summary>
        /// 用来表示clsXML类的一个实例
        /// </summary>
        private static clsXML instance;
        /// <summary>
        /// Headers for the NORULE form. The header at index i is paired with the detail list at
        /// barcodenoruleDetails[i], so both collections must be added to and removed from in step.
        /// </summary>
        public Collection<BarcodeNoRuleHeader> barcodenoruleHeader;
        /// <summary>
        /// Headers for the rule form, which the order builders read whenever the rule argument is
        /// anything other than the exact text NORULE; they are paired by index with
        /// barcoderuleDetails.
        /// </summary>
        public Collection<BarcodeRuleHeader> barcoderuleHeader;
        /// <summary>
        /// Working list that the caller fills with details for the header being built. The order
        /// builders also reassign it to each header's list while they run, so after a build it
        /// refers to the last header's details.
        /// </summary>
        public Collection<BarcodeNoRuleDetail> barcodenoruleDetailitem;
        /// <summary>
        /// Working detail list for the rule form; it behaves like the NORULE working list,
        /// including being reassigned by the order builders.
        /// </summary>
        public Collection<BarcodeRuleDetail> barcoderuleDetailitem;
        /// <summary>
        /// One detail list per NORULE header, in header order. If it is non-empty it needs at least
        /// as many lists as there are headers; otherwise indexing it throws inside a builder, which
        /// then logs the exception and returns null.
        /// </summary>
        public Collection<Collection<BarcodeNoRuleDetail>> barcodenoruleDetails;
        /// <summary>
        /// One detail list per rule-form header, in header order, with the same length rule as the
        /// NORULE list of lists.
        /// </summary>
        public Collection<Collection<BarcodeRuleDetail>> barcoderuleDetails;
        /// <summary>
        /// Emptied together with the NORULE collections by Clear.
        /// </summary>
        public Collection<int> barcodenoruleCount;
        /// <summary>
        /// Emptied together with the rule-form collections by Clear.
        /// </summary>
        public Collection<int> barcoderuleCount;
        /// <summary>
        /// Texts of the MSGCARTONNOS elements from the last reply that ReadReturnXML parsed; null
        /// until then and again after Clear.
        /// </summary>
        public string[] rescanpalletno;

        /// <summary>
        /// 存放项目执行路径
        /// </summary>
        private string sysPath = Path.GetDirectoryName(Assembly.
            GetExecutingAssembly().Location);

        /// <summary>
        /// 构造函数
        /// </summary>
        public clsXML()
        {
            // The allocations are wrapped so that a failure is logged rather than thrown. The
            // sysPath initializer runs before this body, outside the try, so an exception there
            // would not be caught here.
            try
            {
                // Every collection starts empty; rescanpalletno is the only public field left
                // null.
                barcodenoruleHeader = new Collection<BarcodeNoRuleHeader>();
                barcoderuleHeader = new Collection<BarcodeRuleHeader>();
                barcodenoruleDetailitem = new Collection<BarcodeNoRuleDetail>();
                barcoderuleDetailitem = new Collection<BarcodeRuleDetail>();
                barcodenoruleDetails = new Collection<Collection<BarcodeNoRuleDetail>>();
                barcoderuleDetails = new Collection<Collection<BarcodeRuleDetail>>();
                barcodenoruleCount = new Collection<int>();
                barcoderuleCount = new Collection<int>();
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// clsXML类的实例
        /// </summary>
        public static clsXML Instance
        {
            get
            {
                // Creates the instance on first access and returns the same object afterwards, so
                // collections filled through one reference are the ones the builders later read.
                if (instance == null)
                {
                    instance = new clsXML();
                }

                return instance;
            }
        }

        /// <summary>
        /// 重新装载Detail部分的集合
        /// </summary>
        public void InitDetailItemCollection()
        {
            // Setting the fields to null before assigning new lists gives the same result as
            // assigning directly.
            barcodenoruleDetailitem = null;
            barcoderuleDetailitem = null;
            // New lists are assigned rather than the old ones cleared. This leaves any list
            // already added to barcodenoruleDetails or barcoderuleDetails intact, so a caller can
            // add the working list to the details collection and then call this to start the next
            // header's details.
            barcodenoruleDetailitem = new Collection<BarcodeNoRuleDetail>();
            barcoderuleDetailitem = new Collection<BarcodeRuleDetail>();
        }

        /// <summary>
        /// Clear XML容器
        /// </summary>
        public void Clear()
        {
            // The collections are emptied in place, so references to them held elsewhere also see
            // the empty state; rescanpalletno is set back to null.
            this.rescanpalletno = null;
            barcodenoruleHeader.Clear();
            // Clearing the working list also empties that same list object if it is still held
            // inside a details collection, but the details collections are cleared next anyway.
            barcodenoruleDetailitem.Clear();
            barcodenoruleDetails.Clear();
            barcodenoruleCount.Clear();

            barcoderuleHeader.Clear();
            barcoderuleDetailitem.Clear();
            barcoderuleDetails.Clear();
            barcoderuleCount.Clear();
        }

        /// <summary>
        /// 删除有可能相同的Header记录
        /// </summary>
        /// <param name="noruleheader">BarcodeNoRuleHeader实例</param>
        public void DelSameRecord(BarcodeNoRuleHeader noruleheader)
        {
            try
            {
                // Contains and Remove compare with the element type's Equals, so whether an
                // earlier header matches depends on how the header type defines equality; Remove
                // takes out only the first match.
                if (barcodenoruleHeader.Contains(noruleheader))
                {
                    barcodenoruleHeader.Remove(noruleheader);
                }

                // The working list is removed only if that same list object was already added,
                // because Collection compares lists by reference. Re-adding the header and the
                // working list afterwards then leaves no duplicate entry in either collection.
                if (barcodenoruleDetails.Contains(barcodenoruleDetailitem))
                {
                    barcodenoruleDetails.Remove(barcodenoruleDetailitem);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// 删除有可能相同的Header记录
        /// </summary>
        /// <param name="ruleheader">BarcodeRuleHeader实例</param>
        public void DelSameRecord(BarcodeRuleHeader ruleheader)
        {
            try
            {
                // Same steps as the NORULE overload, applied to the rule-form header collection
                // and working detail list.
                if (barcoderuleHeader.Contains(ruleheader))
                {
                    barcoderuleHeader.Remove(ruleheader);
                }

                if (barcoderuleDetails.Contains(barcoderuleDetailitem))
                {
                    barcoderuleDetails.Remove(barcoderuleDetailitem);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }
        }

        /// <summary>
        /// 创建登陆XML信息
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="userpassword">密码</param>
        /// <returns>XML信息字符串</returns>
        public string CreateLogonXML(string userName, string userpassword)
        {
            try
            {
                // Produces a UTF-8 declaration followed by an XML root holding one USERINFO
                // element, which contains USERNAME and then USERPASSWORD.
                XmlDocument xmldoc = new XmlDocument();
                XmlElement xmlele = null;
                XmlText xmltext = null;
                // The encoding in the declaration is only a label; the method returns a .NET
                // string, so its bytes are encoded by whatever code sends it.
                XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmldoc.AppendChild(xmldecl);
                
                // The declaration is the document's first child, so the XML root becomes
                // ChildNodes.Item(1). Every later lookup in this class relies on that position.
                xmlele = xmldoc.CreateElement("", "XML", "");
                xmldoc.AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("", "USERINFO", "");
                // Item(1).ChildNodes.Item(0) is USERINFO, the root's only child, so both field
                // elements below are appended under it in the order they are created.
                xmldoc.ChildNodes.Item(1).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("USERNAME");
                // A null or empty user name still produces the element, only without text, so the
                // receiver always sees the same element set.
                if (!string.IsNullOrEmpty(userName))
                {
                    // Text nodes are escaped when serialized, so characters such as < or & in a
                    // value cannot change the document's structure.
                    xmltext = xmldoc.CreateTextNode(userName);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("USERPASSWORD");
                // The password is written as the text given, with no transformation by this
                // method.
                if (!string.IsNullOrEmpty(userpassword))
                {
                    xmltext = xmldoc.CreateTextNode(userpassword);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                // The document's InnerXml serializes the declaration and the root together as one
                // string.
                return xmldoc.InnerXml;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }

            // Any exception is logged and null is returned, so callers must check for null before
            // using the result.
            return null;
        }

        /// <summary>
        /// 创建客户和仓库信息的XML文件
        /// </summary>
        /// <param name="code">客户代码</param>
        /// <param name="company">公司代码</param>
        /// <param name="type">数据类型:客户INIP/仓库OUTP</param>
        /// <returns>XML字符串</returns>
        public string CreateCheckXML(string code, string company, string type)
        {
            try
            {
                // Same construction as the logon request, with CONTENT in place of USERINFO and
                // three children in the order CODE, COMPANYNAME, CONTENTTYPE.
                XmlDocument xmldoc = new XmlDocument();
                XmlElement xmlele = null;
                XmlText xmltext = null;
                XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmldoc.AppendChild(xmldecl);

                xmlele = xmldoc.CreateElement("", "XML", "");
                xmldoc.AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("", "CONTENT", "");
                xmldoc.ChildNodes.Item(1).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CODE");
                if (!string.IsNullOrEmpty(code))
                {
                    xmltext = xmldoc.CreateTextNode(code);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("COMPANYNAME");
                if (!string.IsNullOrEmpty(company))
                {
                    xmltext = xmldoc.CreateTextNode(company);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CONTENTTYPE");
                // The type argument is written as given; nothing here checks it against a set of
                // allowed values.
                if (!string.IsNullOrEmpty(type))
                {
                    xmltext = xmldoc.CreateTextNode(type);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                return xmldoc.InnerXml;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// 创建一般入库订单XML信息
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="company">公司代码</param>
        /// <param name="rule">单据规则名:NORULE/RULE</param>
        /// <param name="code">单据代码</param>
        /// <param name="confirm">确认否</param>
        /// <returns>XML信息字符串</returns>
        public string CreateInrOrderXML(string userName, string company, string rule,
            string code, string confirm)
        {
            try
            {
                // Produces a CONTENTLIST holding six fixed fields, followed by one CONTENT element
                // per header of the chosen form, each with one HEADER and one DETAIL per detail
                // entry.
                XmlDocument xmldoc = new XmlDocument();
                XmlElement xmlele = null;
                XmlText xmltext = null;
                XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmldoc.AppendChild(xmldecl);

                xmlele = xmldoc.CreateElement("", "XML", "");
                xmldoc.AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("", "CONTENTLIST", "");
                xmldoc.ChildNodes.Item(1).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("USERNAME");
                if (!string.IsNullOrEmpty(userName))
                {
                    xmltext = xmldoc.CreateTextNode(userName);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CONTENTTYPE");
                // CONTENTTYPE is fixed to INR, whatever arguments are passed.
                xmltext = xmldoc.CreateTextNode("INR");
                xmlele.AppendChild(xmltext);
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("COMPANYNAME");
                if (!string.IsNullOrEmpty(company))
                {
                    xmltext = xmldoc.CreateTextNode(company);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("RULE");
                if (!string.IsNullOrEmpty(rule))
                {
                    xmltext = xmldoc.CreateTextNode(rule);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CODE");
                if (!string.IsNullOrEmpty(code))
                {
                    xmltext = xmldoc.CreateTextNode(code);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                // CONFIRM is the sixth fixed child, at index 5; the header loops below depend on
                // exactly these six children coming first.
                xmlele = xmldoc.CreateElement("CONFIRM");
                if (!string.IsNullOrEmpty(confirm))
                {
                    xmltext = xmldoc.CreateTextNode(confirm);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                // Only the exact, case-sensitive text NORULE selects the NORULE collections. RULE,
                // any other text, or null takes the else branch, although the RULE element above
                // is still written with whatever value was passed.
                if (rule == "NORULE")
                {
                    // i counts headers and doubles as the index into the detail lists; j counts
                    // details within one header and restarts at zero for each header.
                    int i = 0, j;
                    foreach (BarcodeNoRuleHeader header in barcodenoruleHeader)
                    {
                        xmlele = xmldoc.CreateElement("", "CONTENT", "");
                        // Each CONTENT is appended after the six fixed fields and the earlier
                        // CONTENT elements, so the i-th one is child 6 + i of CONTENTLIST; for
                        // example, the second header (i = 1) lands at index 7.
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("", "HEADER", "");
                        // HEADER is the first child of its CONTENT, which is why each header field
                        // below is appended to ChildNodes.Item(0) of that CONTENT.
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("CODE");
                        if (!string.IsNullOrEmpty(header.Code))
                        {
                            xmltext = xmldoc.CreateTextNode(header.Code);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        // In the NORULE form each header field present in the data is filled:
                        // CODE, SUPPLIERCODE, DISCHARGEPORT, FACTORY, INVOICENO and PALLETQTY, in
                        // that order.
                        xmlele = xmldoc.CreateElement("SUPPLIERCODE");
                        if (!string.IsNullOrEmpty(header.SupplierCode))
                        {
                            xmltext = xmldoc.CreateTextNode(header.SupplierCode);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("DISCHARGEPORT");
                        if (!string.IsNullOrEmpty(header.DischargePort))
                        {
                            xmltext = xmldoc.CreateTextNode(header.DischargePort);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("FACTORY");
                        if (!string.IsNullOrEmpty(header.Factory))
                        {
                            xmltext = xmldoc.CreateTextNode(header.Factory);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("INVOICENO");
                        if (!string.IsNullOrEmpty(header.InvoiceNo))
                        {
                            xmltext = xmldoc.CreateTextNode(header.InvoiceNo);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("PALLETQTY");
                        if (!string.IsNullOrEmpty(header.PalletQty))
                        {
                            xmltext = xmldoc.CreateTextNode(header.PalletQty);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        // If no detail lists were added at all, headers are emitted without DETAIL
                        // elements. If any were added, barcodenoruleDetails[i] must exist for
                        // every header, or the index throws and the whole method returns null.
                        if (barcodenoruleDetails.Count != 0)
                        {
                            // This overwrites the shared working-list field, so after the call
                            // barcodenoruleDetailitem refers to the last header's list, which is
                            // the list DelSameRecord would then look for.
                            barcodenoruleDetailitem = this.barcodenoruleDetails[i];
                            j = 0;
                            foreach (BarcodeNoRuleDetail detailitem in barcodenoruleDetailitem)
                            {
                                xmlele = xmldoc.CreateElement("", "DETAIL", "");
                                // DETAIL elements follow the HEADER inside the same CONTENT, so
                                // detail j is child 1 + j. For example, the third detail (j = 2)
                                // of the second header is child 3 of CONTENTLIST child 7.
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PALLETNO");
                                // PALLETNO, PACKQTY, WEIGHT and VOLUME repeat the header's values
                                // in every DETAIL, while PO, SKU and QUANTITY come from the detail
                                // entry itself.
                                if (!string.IsNullOrEmpty(header.PalletNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.PalletNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PO");
                                if (!string.IsNullOrEmpty(detailitem.PO))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.PO);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SKU");
                                if (!string.IsNullOrEmpty(detailitem.SKU))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.SKU);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("QUANTITY");
                                if (!string.IsNullOrEmpty(detailitem.Quantity))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.Quantity);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("CARTONNO");
                                // CARTONNO is always emitted empty in the NORULE form, as FIELD10
                                // is at the end of each DETAIL.
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PACKQTY");
                                if (!string.IsNullOrEmpty(header.PackQty))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.PackQty);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("WEIGHT");
                                if (!string.IsNullOrEmpty(header.Weight))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.Weight);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("VOLUME");
                                if (!string.IsNullOrEmpty(header.Volume))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.Volume);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("FIELD10");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                j++;
                            }
                        }

                        i++;
                    }
                }
                else
                {
                    // The rule form writes the same element names in the same order as the NORULE
                    // form but fills fewer of them from data, so the receiver sees one layout for
                    // both forms.
                    int i = 0, j;
                    foreach (BarcodeRuleHeader header in barcoderuleHeader)
                    {
                        xmlele = xmldoc.CreateElement("", "CONTENT", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("", "HEADER", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("CODE");
                        // CODE, SUPPLIERCODE, DISCHARGEPORT, FACTORY and PALLETQTY are always
                        // empty in this branch; INVOICENO is the only header element given the
                        // header's value.
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("SUPPLIERCODE");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("DISCHARGEPORT");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("FACTORY");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("INVOICENO");
                        if (!string.IsNullOrEmpty(header.InvoiceNo))
                        {
                            xmltext = xmldoc.CreateTextNode(header.InvoiceNo);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("PALLETQTY");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        // The same detail-index rule applies: an empty barcoderuleDetails gives
                        // headers without DETAIL elements, and a shorter one makes the method
                        // return null.
                        if (barcoderuleDetails.Count != 0)
                        {
                            // Reassigns the shared rule-form working list to this header's list,
                            // leaving it at the last header's list after the loop.
                            barcoderuleDetailitem = this.barcoderuleDetails[i];
                            j = 0;
                            foreach (BarcodeRuleDetail detailitem in barcoderuleDetailitem)
                            {
                                xmlele = xmldoc.CreateElement("", "DETAIL", "");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PALLETNO");
                                // In each DETAIL, PALLETNO comes from the header and SKU,
                                // QUANTITY, CARTONNO and FIELD10 come from the detail; PO,
                                // PACKQTY, WEIGHT and VOLUME stay empty.
                                if (!string.IsNullOrEmpty(header.PalletNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.PalletNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PO");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SKU");
                                if (!string.IsNullOrEmpty(detailitem.SKU))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.SKU);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("QUANTITY");
                                if (!string.IsNullOrEmpty(detailitem.Quantity))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.Quantity);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("CARTONNO");
                                if (!string.IsNullOrEmpty(detailitem.CartonNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.CartonNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PACKQTY");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("WEIGHT");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("VOLUME");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("FIELD10");
                                if (!string.IsNullOrEmpty(detailitem.Field10))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.Field10);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                j++;
                            }
                        }

                        i++;
                    }
                }

                // With no headers in the chosen collection, the result holds only the six fixed
                // fields under CONTENTLIST.
                return xmldoc.InnerXml;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// 创建一般出库订单XML信息
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="company">公司代码</param>
        /// <param name="rule">单据规则名:NORULE/RULE</param>
        /// <param name="code">单据代码</param>
        /// <param name="confirm">确认否</param>
        /// <returns>XML信息字符串</returns>
        public string CreateOutPikOrderXML(string userName, string company, string rule,
            string code, string confirm)
        {
            try
            {
                // Shares the layout and indexing of CreateInrOrderXML (six fixed fields, then
                // CONTENT at 6 + i and DETAIL at 1 + j) but emits a different set of header and
                // detail fields.
                XmlDocument xmldoc = new XmlDocument();
                XmlElement xmlele = null;
                XmlText xmltext = null;
                XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmldoc.AppendChild(xmldecl);

                xmlele = xmldoc.CreateElement("", "XML", "");
                xmldoc.AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("", "CONTENTLIST", "");
                xmldoc.ChildNodes.Item(1).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("USERNAME");
                if (!string.IsNullOrEmpty(userName))
                {
                    xmltext = xmldoc.CreateTextNode(userName);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CONTENTTYPE");
                // CONTENTTYPE is fixed to OUTPIK, whatever arguments are passed.
                xmltext = xmldoc.CreateTextNode("OUTPIK");
                xmlele.AppendChild(xmltext);
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("COMPANYNAME");
                if (!string.IsNullOrEmpty(company))
                {
                    xmltext = xmldoc.CreateTextNode(company);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("RULE");
                if (!string.IsNullOrEmpty(rule))
                {
                    xmltext = xmldoc.CreateTextNode(rule);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CODE");
                if (!string.IsNullOrEmpty(code))
                {
                    xmltext = xmldoc.CreateTextNode(code);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CONFIRM");
                if (!string.IsNullOrEmpty(confirm))
                {
                    xmltext = xmldoc.CreateTextNode(confirm);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                // As in CreateInrOrderXML, only the exact text NORULE selects the NORULE
                // collections; anything else, including null, uses the rule-form collections.
                if (rule == "NORULE")
                {
                    int i = 0, j;
                    foreach (BarcodeNoRuleHeader header in barcodenoruleHeader)
                    {
                        xmlele = xmldoc.CreateElement("", "CONTENT", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("", "HEADER", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        // The header carries only CODE, DISCHARGEPORT, FACTORY and PALLETQTY;
                        // supplier code and invoice number are written into each DETAIL instead.
                        xmlele = xmldoc.CreateElement("CODE");
                        if (!string.IsNullOrEmpty(header.Code))
                        {
                            xmltext = xmldoc.CreateTextNode(header.Code);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("DISCHARGEPORT");
                        if (!string.IsNullOrEmpty(header.DischargePort))
                        {
                            xmltext = xmldoc.CreateTextNode(header.DischargePort);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("FACTORY");
                        if (!string.IsNullOrEmpty(header.Factory))
                        {
                            xmltext = xmldoc.CreateTextNode(header.Factory);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("PALLETQTY");
                        if (!string.IsNullOrEmpty(header.PalletQty))
                        {
                            xmltext = xmldoc.CreateTextNode(header.PalletQty);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        // An empty barcodenoruleDetails gives headers with no DETAIL; a non-empty
                        // one must hold a list for every header, or the method logs the exception
                        // and returns null.
                        if (barcodenoruleDetails.Count != 0)
                        {
                            // Reassigns the shared working list, so after the call it holds the
                            // last header's details.
                            barcodenoruleDetailitem = this.barcodenoruleDetails[i];
                            j = 0;
                            foreach (BarcodeNoRuleDetail detailitem in barcodenoruleDetailitem)
                            {
                                xmlele = xmldoc.CreateElement("", "DETAIL", "");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                                // Each DETAIL lists PALLETNO, PO, SKU, QUANTITY, CARTONNO,
                                // PACKQTY, SUPPLIERCODE, SUPPLIERNAME, INVOICENO and FIELD10. Here
                                // CARTONNO, SUPPLIERNAME and FIELD10 are empty, and the header
                                // supplies PALLETNO, PACKQTY, SUPPLIERCODE and INVOICENO.
                                xmlele = xmldoc.CreateElement("PALLETNO");
                                if (!string.IsNullOrEmpty(header.PalletNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.PalletNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PO");
                                if (!string.IsNullOrEmpty(detailitem.PO))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.PO);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SKU");
                                if (!string.IsNullOrEmpty(detailitem.SKU))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.SKU);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("QUANTITY");
                                if (!string.IsNullOrEmpty(detailitem.Quantity))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.Quantity);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("CARTONNO");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PACKQTY");
                                if (!string.IsNullOrEmpty(header.PackQty))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.PackQty);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SUPPLIERCODE");
                                if (!string.IsNullOrEmpty(header.SupplierCode))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.SupplierCode);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SUPPLIERNAME");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("INVOICENO");
                                if (!string.IsNullOrEmpty(header.InvoiceNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.InvoiceNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("FIELD10");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                j++;
                            }
                        }

                        i++;
                    }
                }
                else
                {
                    int i = 0, j;
                    foreach (BarcodeRuleHeader header in barcoderuleHeader)
                    {
                        xmlele = xmldoc.CreateElement("", "CONTENT", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("", "HEADER", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        // All four header elements are emitted empty in the rule form.
                        xmlele = xmldoc.CreateElement("CODE");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("DISCHARGEPORT");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("FACTORY");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("PALLETQTY");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(0).AppendChild(xmlele);

                        if (barcoderuleDetails.Count != 0)
                        {
                            // Reassigns the shared rule-form working list to the current header's
                            // details, with the same length rule for barcoderuleDetails.
                            barcoderuleDetailitem = this.barcoderuleDetails[i];
                            j = 0;
                            foreach (BarcodeRuleDetail detailitem in barcoderuleDetailitem)
                            {
                                xmlele = xmldoc.CreateElement("", "DETAIL", "");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                                // In the rule form PO, PACKQTY, SUPPLIERCODE and SUPPLIERNAME stay
                                // empty; PALLETNO and INVOICENO come from the header, and SKU,
                                // QUANTITY, CARTONNO and FIELD10 come from the detail.
                                xmlele = xmldoc.CreateElement("PALLETNO");
                                if (!string.IsNullOrEmpty(header.PalletNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.PalletNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PO");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SKU");
                                if (!string.IsNullOrEmpty(detailitem.SKU))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.SKU);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("QUANTITY");
                                if (!string.IsNullOrEmpty(detailitem.Quantity))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.Quantity);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("CARTONNO");
                                if (!string.IsNullOrEmpty(detailitem.CartonNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.CartonNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("PACKQTY");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SUPPLIERCODE");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("SUPPLIERNAME");
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("INVOICENO");
                                if (!string.IsNullOrEmpty(header.InvoiceNo))
                                {
                                    xmltext = xmldoc.CreateTextNode(header.InvoiceNo);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                xmlele = xmldoc.CreateElement("FIELD10");
                                if (!string.IsNullOrEmpty(detailitem.Field10))
                                {
                                    xmltext = xmldoc.CreateTextNode(detailitem.Field10);
                                    xmlele.AppendChild(xmltext);
                                }
                                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1 + j).AppendChild(xmlele);

                                j++;
                            }
                        }

                        i++;
                    }
                }

                // The string holds the declaration and the full tree, or only the fixed fields if
                // the chosen header collection is empty.
                return xmldoc.InnerXml;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// 创建质检订单
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="company">公司代码</param>
        /// <param name="rule">单据规则名:NORULE/RULE</param>
        /// <param name="confirm">确认否</param>
        /// <returns>XML字符串</returns>
        public string CreateQcOrderXML(string userName, string company, string rule,
            string confirm)
        {
            try
            {
                // Uses the same six fixed fields, but there is no code argument, so CODE is always
                // empty. Only the headers' pallet numbers are sent, and the detail collections are
                // not read.
                XmlDocument xmldoc = new XmlDocument();
                XmlElement xmlele = null;
                XmlText xmltext = null;
                XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmldoc.AppendChild(xmldecl);

                xmlele = xmldoc.CreateElement("", "XML", "");
                xmldoc.AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("", "CONTENTLIST", "");
                xmldoc.ChildNodes.Item(1).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("USERNAME");
                if (!string.IsNullOrEmpty(userName))
                {
                    xmltext = xmldoc.CreateTextNode(userName);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CONTENTTYPE");
                // CONTENTTYPE is fixed to QC.
                xmltext = xmldoc.CreateTextNode("QC");
                xmlele.AppendChild(xmltext);
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("COMPANYNAME");
                if (!string.IsNullOrEmpty(company))
                {
                    xmltext = xmldoc.CreateTextNode(company);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("RULE");
                if (!string.IsNullOrEmpty(rule))
                {
                    xmltext = xmldoc.CreateTextNode(rule);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CODE");
                // CODE is written empty so that CONFIRM still sits at index 5 and CONTENT elements
                // start at index 6.
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                xmlele = xmldoc.CreateElement("CONFIRM");
                if (!string.IsNullOrEmpty(confirm))
                {
                    xmltext = xmldoc.CreateTextNode(confirm);
                    xmlele.AppendChild(xmltext);
                }
                xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                // Only the exact text NORULE selects barcodenoruleHeader; any other value reads
                // barcoderuleHeader.
                if (rule == "NORULE")
                {
                    int i = 0;
                    foreach (BarcodeNoRuleHeader header in barcodenoruleHeader)
                    {
                        xmlele = xmldoc.CreateElement("", "CONTENT", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                        // Each CONTENT gets an empty HEADER at child 0 and a single DETAIL at
                        // child 1 holding PALLETNO, so n headers give CONTENT elements at indexes
                        // 6 through 5 + n.
                        xmlele = xmldoc.CreateElement("HEADER");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("", "DETAIL", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("PALLETNO");
                        if (!string.IsNullOrEmpty(header.PalletNo))
                        {
                            xmltext = xmldoc.CreateTextNode(header.PalletNo);
                            xmlele.AppendChild(xmltext);
                        }
                        // Item(1) is the DETAIL created just above; the HEADER at Item(0) stays
                        // empty.
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1).AppendChild(xmlele);

                        i++;
                    }
                }
                else
                {
                    int i = 0;
                    // The rule branch differs only in reading barcoderuleHeader.
                    foreach (BarcodeRuleHeader header in barcoderuleHeader)
                    {
                        xmlele = xmldoc.CreateElement("", "CONTENT", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("HEADER");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("", "DETAIL", "");
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).AppendChild(xmlele);

                        xmlele = xmldoc.CreateElement("PALLETNO");
                        if (!string.IsNullOrEmpty(header.PalletNo))
                        {
                            xmltext = xmldoc.CreateTextNode(header.PalletNo);
                            xmlele.AppendChild(xmltext);
                        }
                        xmldoc.ChildNodes.Item(1).ChildNodes.Item(0).ChildNodes.Item(6 + i).ChildNodes.Item(1).AppendChild(xmlele);

                        i++;
                    }
                }

                return xmldoc.InnerXml;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }

            return null;
        }

        /// <summary>
        /// 将Xml信息保存到本地的XML文件中
        /// </summary>
        /// <param name="code">客户代码</param>
        /// <param name="type">类型:INIP/OUTP/QC</param>
        /// <param name="company">公司代码</param>
        /// <param name="xml">XML字符串</param>
        public bool SaveXML(string code, string type, string company, string xml, bool isSended)
        {
            try
            {
                // Writes xml into sysPath\type\company after deleting at most one older file that
                // the new one replaces, and returns true only if every step succeeds.
                XmlDocument xmldoc = new XmlDocument();
                // With XmlResolver set to null, LoadXml does not fetch external resources such as
                // a referenced DTD.
                xmldoc.XmlResolver = null;

                //Check if exists type folder
                if (!Directory.Exists(sysPath + @"\" + type)) //Create dir if not exists
                {
                    // Folder paths are joined with backslash separators: the type folder is
                    // created under sysPath first, then the company folder inside it.
                    Directory.CreateDirectory(sysPath + @"\" + type);
                }

                //Check if exists company folder
                if (!Directory.Exists(sysPath + @"\" + type + @"\" + company)) //Create dir if not exists
                {
                    Directory.CreateDirectory(sysPath + @"\" + type + @"\" + company);
                }

                // The string is parsed and written back out by XmlDocument. Null or malformed xml
                // throws before any earlier file is deleted, which is logged and reported as false.
                xmldoc.LoadXml(xml);

                // Only files directly inside the company folder are listed; subfolders are not
                // searched.
                string[] localFiles = Directory.GetFiles(sysPath + @"\" + type + @"\" + company);

                foreach (string str in localFiles)
                {
                    string strfilename = Path.GetFileName(str);
                    // The suffix is _W when isSended is true and _S otherwise, so a file with one
                    // suffix is never deleted when a file with the other suffix is saved.
                    string sendtype = isSended? "_W": "_S";
                    if (type != "QC")
                    {
                        // For types other than QC, the pattern matches the code, an underscore,
                        // any run of digits (including none), the suffix and .xml, with
                        // Regex.Escape making characters such as a dot in the code literal. For
                        // code A1 and suffix _S it matches A1_123_S.xml but not A1_123_W.xml or
                        // XA1_123_S.xml, so a file from any earlier day for the code counts.
                        if (Regex.IsMatch(strfilename, "^" + Regex.Escape(code) + @"_\d*" + sendtype + @"\.xml$"))
                        {
                            File.Delete(sysPath + @"\" + type + @"\" + company + @"\" + strfilename);
                            // break stops at the first match, so if several matching files exist
                            // only one is deleted per call, in the order the folder listing
                            // returns them.
                            break;
                        }
                    }
                    else
                    {
                        // QC files are named by date alone, so a file is deleted when its name
                        // contains today's eight-digit date string and the suffix anywhere; this
                        // is a substring test, not a full-name match.
                        if (strfilename.Contains(this.GetDate()) && strfilename.Contains(sendtype))
                        {
                            File.Delete(sysPath + @"\" + type + @"\" + company + @"\" + strfilename);
                            break;
                        }
                    }
                }

                // The new name uses today's date: code_date_W.xml or code_date_S.xml for other
                // types, and just date_W.xml or date_S.xml for QC. QC therefore keeps one file per
                // day per suffix in each company folder.
                if (isSended)
                {
                    if (type != "QC")
                    {
                        // XmlDocument.Save overwrites an existing file of the same name, so saving
                        // twice in one day leaves a single file even without the delete step.
                        xmldoc.Save(sysPath + @"\" + type + @"\" + company + @"\" + code + "_" + this.GetDate() + "_W.xml");
                    }
                    else
                    {
                        xmldoc.Save(sysPath + @"\" + type + @"\" + company + @"\" + GetDate() + "_W.xml");
                    }
                }
                else
                {
                    if (type != "QC")
                    {
                        xmldoc.Save(sysPath + @"\" + type + @"\" + company + @"\" + code + "_" + GetDate() + "_S.xml");
                    }
                    else
                    {
                        xmldoc.Save(sysPath + @"\" + type + @"\" + company + @"\" + GetDate() + "_S.xml");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // If Save throws after a file was deleted, that file stays deleted, the exception
                // is logged, and false is returned.
                Logger.Instance.LogException(ex);
            }

            return false;
        }

        /// <summary>
        /// 获取当前系统日期
        /// </summary>
        /// <returns>当前日期</returns>
        private string GetDate()
        {
            try
            {
                // Pads the year to four digits and the month and day to two each, so month 3
                // becomes 03 and day 7 becomes 07, giving an eight-character local-time string;
                // DateTime.Now is read separately for each part.
                return DateTime.Now.Year.ToString("D4") + DateTime.Now.Month.ToString("D2") + DateTime.Now.Day.ToString("D2");
            }
            catch (Exception ex)
            {
                Logger.Instance.LogException(ex);
            }

            // The empty string is returned only if formatting throws, and SaveXML would then build
            // file names without a date part.
            return string.Empty;
        }

        /// <summary>
        /// 读取本地返回信息
        /// </summary>
        /// <param name="strxml">本地返回XML字符串</param>
        /// <returns>返回码和返回信息</returns>
        public string[] ReadReturnXML(string strxml)
        {
            try
            {
                // Returns a two-element array with the reply code at index 0 and the reply text at
                // index 1; either entry stays null when its element is missing.
                string[] message = new string[2];
                XmlDocument xmldoc = new XmlDocument();
                // Disabling the resolver keeps LoadXml from fetching external resources named in
                // the reply.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(strxml);

                // The absolute path matches only direct children of a root element named XML, so a
                // reply with another root yields two nulls and an empty rescanpalletno.
                XmlNode xmlnode = xmldoc.SelectSingleNode("/XML/MSGCODE");
                if (xmlnode != null)
                {
                    message[0] = xmlnode.InnerText;
                }

                xmlnode = xmldoc.SelectSingleNode("/XML/MSGCONTENT");
                if (xmlnode != null)
                {
                    message[1] = xmlnode.InnerText;
                }

                // SelectNodes returns an empty list rather than null when nothing matches, so
                // rescanpalletno is replaced on every successful parse and becomes a zero-length
                // array when the reply has no MSGCARTONNOS elements.
                XmlNodeList xmlNodeList = xmldoc.SelectNodes("/XML/MSGCARTONNOS");
                if (xmlNodeList != null)
                {
                    rescanpalletno = new string[xmlNodeList.Count];
                    int i = 0;
                    foreach (XmlElement xmlelement in xmlNodeList)
                    {
                        // The texts are stored in document order, one array slot per matching
                        // element.
                        rescanpalletno[i++] = xmlelement.InnerText;
                    }
                }

                return message;
            }
            catch (Exception ex)
            {
                // On malformed input the exception is logged, null is returned, and rescanpalletno
                // keeps its previous value because it is assigned only after parsing succeeds.
                Logger.Instance.LogException(ex);
            }

            return null;
        }
    }
}
