/*
 * Static helpers that read and write XML configuration files on disk. Every method loads the whole
 * file into a new XmlDocument, finds a node by XPath, reads or changes it, and saves the whole
 * document back, so calls share no state except the static filepath used by IsHasFile, ReadXml and
 * the two-argument NotityXml. The Create methods write fresh files whose declaration names GB2312,
 * and a file has to exist before the read and update methods can succeed. Failures are handled in
 * three ways: the upper methods swallow exceptions and return false or an empty string, the XPath
 * getters log through Trace and return null, and the later XmlConfig methods rethrow to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Diagnostics;

namespace BIMS_DBA.DAL
{
    /// <summary>
    /// 配置文件XML类
    /// </summary>
    public class ReadWriteXml
    {
        #region 创建对象
        /// <summary>
        /// 文件路径
        /// </summary>
        public static string filepath = System.Windows.Forms.Application.StartupPath + @"\EmployeeConfig.xml";
        #endregion


        #region  创建Xml配置文件文件。
        /// <summary>
        /// 判断文件是否有存在
        /// </summary>
        /// <returns></returns>
        public static bool IsHasFile()
        {
            // Only the static filepath is checked, not a path passed to the Create methods.
            if(System.IO.File.Exists(filepath))
            {
                return true;
            }
            return false;
        }
		/// <summary>
        /// 创建Xml配置文件
        /// </summary>
        /// <returns>true：成功，false：失败。</returns>
        public static bool CreateXml(string _filepath)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // The root is given a single space as content, and the declaration is inserted
                // before it so that it becomes the first node; Save overwrites any existing file
                // at the path.
                xDoc.LoadXml("<VersionLog> </VersionLog>");
                // XmlDocument.Save with a file name writes using the encoding named in the
                // declaration, so the file is encoded as GB2312.
                XmlDeclaration dec = xDoc.CreateXmlDeclaration("1.0", "GB2312", null);
                xDoc.InsertBefore(dec, xDoc.DocumentElement);
                xDoc.Save(_filepath);

                return true;
            }
            catch
            {
                // Any failure, such as a bad path or denied access, shows up only as false, and
                // the exception is discarded.
                return false;
            }
        }
        /// <summary>
        /// 创建Xml配置文件
        /// </summary>
        /// <returns>true：成功，false：失败。</returns>
        public static bool CreatePropertyConfig(string _filepath)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // Same as CreateXml except that the root element is named Config.
                xDoc.LoadXml("<Config> </Config>");
                XmlDeclaration dec = xDoc.CreateXmlDeclaration("1.0", "GB2312", null);
                xDoc.InsertBefore(dec, xDoc.DocumentElement);
                xDoc.Save(_filepath);

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 创建Xml配置文件
        /// </summary>
        /// <returns>true：成功，false：失败。</returns>
        public static bool CreateConfig(string _filepath)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // The four empty children are seeded so that ReadXml and NotityXml on XPaths like
                // Config/serverip find a node instead of failing on null.
                xDoc.LoadXml("<Config> <filepathserver></filepathserver><filepathclient></filepathclient><downloadroot></downloadroot><serverip></serverip></Config>");
                XmlDeclaration dec = xDoc.CreateXmlDeclaration("1.0", "GB2312", null);
                xDoc.InsertBefore(dec, xDoc.DocumentElement);
                xDoc.Save(_filepath);
                
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region "读取节点信息"
        /// <summary>
        /// 读取节点信息
        /// </summary>
        /// <param name="strNode">被读取的节点</param>
        /// <returns>节点信息</returns>
        public static String ReadXml(String strNode)
        {
            // The empty string is returned when the file is missing, the XPath is invalid, or
            // nothing matches, since a null node throws on the next access and is caught; callers
            // cannot tell these cases from a node that is really empty.
            string xmlMsg = string.Empty;
            try
            {
                //创建对象
                XmlDocument xmldoc = new XmlDocument() { XmlResolver = null };
                //加载文件
                xmldoc.Load(filepath);
                //找出指定节点
                XmlNode xmlNode = xmldoc.SelectSingleNode(strNode);

                // InnerText joins the text of all descendants, so <a>x<b>y</b></a> gives "xy".
                xmlMsg = xmlNode.InnerText.ToString();
               
                return xmlMsg;
            }
            catch (Exception)
            {
                return xmlMsg;
            }
        }
        #endregion

        #region "修改节点信息"
        /// <summary>
        /// 修改节点信息
        /// </summary>
        /// <param name="strNode">被修改的节点</param>
        /// <param name="strNewValue">要修改的内容</param>
        public static bool NotityXml(String strNode, String strNewValue)
        {
            // When the XPath matches nothing, assigning InnerText to null throws, false is
            // returned, and the file is left unchanged.
            try
            {
                //创建对象
                XmlDocument xmldoc = new XmlDocument() { XmlResolver = null };
                //加载配置文件  
                xmldoc.Load(filepath);
                //找出指定节点
                XmlNode xmlNode = xmldoc.SelectSingleNode(strNode); 
                //给节点赋值
                xmlNode.InnerText = strNewValue;
                // Setting InnerText replaces all children with one escaped text node, and the
                // whole document is then rewritten to filepath.
                xmldoc.Save(filepath);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 修改节点信息
        /// </summary>
        /// <param name="strNode">被修改的节点</param>
        /// <param name="strNewValue">要修改的内容</param>
        public static bool NotityXml(String strNode, String strNewValue,string _filepath)
        {
            // Same steps as the overload above, but it loads and saves the given path instead of
            // the static filepath.
            try
            {
                //创建对象
                XmlDocument xmldoc = new XmlDocument() { XmlResolver = null };
                //加载配置文件  
                xmldoc.Load(_filepath);
                //找出指定节点
                XmlNode xmlNode = xmldoc.SelectSingleNode(strNode);
                //给节点赋值
                xmlNode.InnerText = strNewValue;
                xmldoc.Save(_filepath);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region "XmlConfig"
        /// <summary>
        /// 根据Xpath，取得指定节点
        /// </summary>
        /// <param name="xmlFileName">xml文件名称</param>
        /// <param name="xpath">节点Xpath</param>
        /// <returns>成功：返回指定节点，失败：返回空</returns>
        public static XmlNode GetXmlNodeByXpath(string xmlFileName, string xpath)
        {
            // With XmlResolver set to null, external references such as DTDs are not fetched while
            // loading.
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                // The node belongs to a local document that nothing saves, so edits made to it are
                // not persisted unless the caller saves its OwnerDocument.
                return xmlDoc.SelectSingleNode(xpath);
            }
            catch (Exception exp)
            {
                // Null is also returned when the XPath simply matches nothing, so a null result
                // does not by itself mean an error was logged.
                Trace.TraceError(exp.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据Xpath，取得指定节点集合
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <returns>成功：返回指定节点集合，失败：返回空</returns>
        public static XmlNodeList GetXmlNodeListByXpath(string xmlFileName, string xpath)
        {
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                // SelectNodes returns an empty list when nothing matches; null comes back only
                // after an exception.
                return xmlDoc.SelectNodes(xpath);
            }
            catch (Exception exp)
            {
                Trace.TraceError(exp.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据Xpath，取得指定节点的子节点集合
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <returns>成功：返回指定节点Xpath，失败：返回空</returns>
        public static XmlNodeList GetXmlChildNodeListByXpath(string xmlFileName, string xpath)
        {
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                // A missing file is logged as information and returns null before Load is
                // attempted.
                if (!System.IO.File.Exists(xmlFileName))
                {
                    Trace.TraceInformation(xmlFileName + "文件不存在");
                    return null;
                }
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);
                // ChildNodes includes text and comment nodes, not just elements; a non-matching
                // XPath leaves node null, and the resulting exception is logged as an error and
                // returns null.
                return node.ChildNodes;
            }
            catch (Exception exp)
            {
                Trace.TraceError(exp.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据Xpath，取得指定节点的属性
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <param name="xmlAttributeName">XML属性名</param>
        /// <returns>成功：返回指定节点属性，失败：返回空</returns>
        public static XmlAttribute GetXmlAttribute(string xmlFileName, string xpath, string xmlAttributeName)
        {
            string strValue = string.Empty;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            XmlAttribute attn = null;
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);

                // Null is returned when the node is missing, has no attributes, or has no
                // attribute by that name, because the indexer yields null there; this lookup is
                // case-sensitive, unlike the attribute methods below.
                if (node != null)
                {
                    if (node.Attributes.Count > 0)
                    {
                        attn = node.Attributes[xmlAttributeName];
                    }
                }
            }
            catch (Exception exp)
            {
                // Load and XPath errors go to the caller instead of producing null.
                throw exp;
            }
            return attn;
        }


        /// <summary>
        /// 创建XML文件
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名</param>
        /// <param name="rootNodeName">根节点名称</param>
        /// <param name="version">Version:1.1默认</param>
        /// <param name="encoding">例如：UTF-16</param>
        /// <param name="standalone">例如：yes</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool CreateXmlDocument(string xmlFileName, string rootNodeName, string version, string encoding, string standalone)
        {
            bool result = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                //加入XML的声明段落
                XmlDeclaration xmldecl;
                // CreateXmlDeclaration accepts only "1.0" as the version and throws otherwise;
                // encoding and standalone may be null or empty to leave them out, and standalone
                // otherwise has to be "yes" or "no".
                xmldecl = doc.CreateXmlDeclaration(version, encoding, standalone);
                XmlElement root = doc.CreateElement(rootNodeName);

                // The declaration is appended before the root because a declaration must be the
                // first node of the document.
                doc.AppendChild(xmldecl);
                doc.AppendChild(root);
                doc.Save(xmlFileName);

                // Result becomes true only after Save succeeds; every failure is rethrown, so
                // false is never returned.
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }

        /// <summary>
        /// 根据Xpath以及具体的元素及文本创建XML节点
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <param name="xmlNodeName">元素名称</param>
        /// <param name="innerText">元素内容</param>
        /// <param name="xmlAttributeName">属性名(非必填)</param>
        /// <param name="value">属性值(非必填)</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool CreateXmlNodeByXPath(string xmlFileName, string xpath, string selectAttribute, string selectAttributevalue, string xmlNodeName, string innerText, string xmlAttributeName, string value)
        {
            bool result = false;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = null;
                XmlNodeList nodeList = xmlDoc.SelectNodes(xpath);

                // With selectAttribute set, the target is the first matched node whose attribute
                // equals the value; for example, xpath //Item, selectAttribute id and value 2
                // picks <Item id="2">. A matched node without that attribute makes the indexer
                // return null, and the exception that follows is rethrown.
                if (selectAttribute != null)
                {
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        XmlNode subNode = nodeList[i];
                        if (selectAttributevalue == subNode.Attributes[selectAttribute].Value)
                        {
                            node = subNode;
                            break;
                        }
                    }
                }
                else
                {
                    // Without an attribute filter, the first node matched by the XPath becomes the
                    // parent.
                    node = xmlDoc.SelectSingleNode(xpath);
                }

                // If no parent is found, nothing is added, but the file is still saved and true is
                // returned.
                if (node != null)
                {
                    XmlElement element = xmlDoc.CreateElement(xmlNodeName);
                    // InnerXml parses its input as markup, so innerText may contain child
                    // elements; malformed markup throws and is rethrown.
                    element.InnerXml = innerText;

                    // The attribute is added only when both its name and its value are non-empty.
                    if (!string.IsNullOrEmpty(xmlAttributeName) && !string.IsNullOrEmpty(value))
                    {
                        XmlAttribute attribute = xmlDoc.CreateAttribute(xmlAttributeName);
                        attribute.Value = value;

                        element.Attributes.Append(attribute);
                    }

                    node.AppendChild(element);
                }

                xmlDoc.Save(xmlFileName);
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }

        /// <summary>
        /// 根据Xpath以及具体的元素名创建元素，如果存在则更新
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <param name="xmlNodeName">元素名称</param>
        /// <param name="innerText">元素内容</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool CreateOrUpdateXmlNodeByXPath(string xmlFileName, string xpath, string xmlNodeName, string innerText)
        {
            bool result = false;
            bool exists = false;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);

                // If the parent is missing, the document is saved unchanged and true is returned.
                if (node != null)
                {
                    foreach (XmlNode subNode in node.ChildNodes)
                    {
                        // Names are compared in lower case, so xmlNodeName "ServerIp" updates an
                        // existing <serverip>; only the first match is changed.
                        if (subNode.Name.ToLower() == xmlNodeName.ToLower())
                        {
                            // InnerXml replaces the child's whole content and parses innerText as
                            // markup.
                            subNode.InnerXml = innerText;
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        // A new element keeps the caller's casing of the name.
                        XmlElement element = xmlDoc.CreateElement(xmlNodeName);
                        element.InnerXml = innerText;

                        node.AppendChild(element);
                    }
                }

                xmlDoc.Save(xmlFileName);
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }


        /// <summary>
        /// 根据Xpath以及具体的元素名创建元素属性，如果存在则更新
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <param name="xmlAttributeName">元素名称</param>
        /// <param name="value">元素内容</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool CreatePropertyAttribute(string xmlFileName, string xpath, string NodeName, string xmlAttributeName, string value)
        {
            bool result = false;
            bool exists = false;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);

                // For a missing target, the parent XPath is built by cutting out the first
                // "//NodeName"; for example, //Config//Item with NodeName Item gives //Config. If
                // that substring is absent, IndexOf returns -1, Remove throws, and the exception
                // is rethrown, as it is when the parent is not found.
                if (node == null)
                {
                    string str = "//" + NodeName;
                    XmlNode parentNode = xmlDoc.SelectSingleNode(xpath.Remove(xpath.IndexOf(str), str.Length));
                    XmlElement element = xmlDoc.CreateElement(NodeName);
                    parentNode.AppendChild(element);
                    // Saving and reloading before selecting again makes node refer to the new
                    // element in the reloaded document; if the XPath has a predicate the empty
                    // element does not meet, node stays null and only the empty element is kept.
                    xmlDoc.Save(xmlFileName);
                    xmlDoc.Load(xmlFileName);
                    node = xmlDoc.SelectSingleNode(xpath);
                }
                if (node != null)
                {
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        // Attribute names are compared in lower case, and only the first match is
                        // updated.
                        if (attr.Name.ToLower() == xmlAttributeName.ToLower())
                        {
                            attr.Value = value;
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        // A new attribute keeps the caller's casing of its name.
                        XmlAttribute attribute = xmlDoc.CreateAttribute(xmlAttributeName);
                        attribute.Value = value;
                        node.Attributes.Append(attribute);
                    }
                }

                // The file is saved even when no node was found.
                xmlDoc.Save(xmlFileName);
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }



        /// <summary>
        /// 根据Xpath删除相应节点
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool DeleteXmlNodeByXPath(string xmlFileName, string xpath)
        {
            bool result = false;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);

                // A missing node is not an error: the file is still saved and true is returned.
                if (node != null)
                {
                    // Only the first node matched by the XPath is removed, even if several match.
                    node.ParentNode.RemoveChild(node);
                }

                xmlDoc.Save(xmlFileName);
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }

        /// <summary>
        /// 根据Xpath的相应节点下相应属性
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <param name="xmlAttributeName">属性名称</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool DeleteXmlAttributeByXPath(string xmlFileName, string xpath, string xmlAttributeName)
        {
            bool result = false;
            bool exists = false;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);
                XmlAttribute attribute = null;

                if (node != null)
                {
                    // The match is only recorded during the loop and removed afterwards, because
                    // removing it from Attributes inside the foreach would change the collection
                    // being enumerated.
                    foreach (XmlAttribute attr in node.Attributes)
                    {
                        if (attr.Name.ToLower() == xmlAttributeName.ToLower())
                        {
                            attribute = attr;
                            exists = true;
                            break;
                        }
                    }
                    if (exists)
                    {
                        // With no match, nothing is removed, but the file is still saved below.
                        node.Attributes.Remove(attribute);
                    }
                }

                xmlDoc.Save(xmlFileName);
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }
        /// <summary>
        /// 移除指定节点的所有属性
        /// </summary>
        /// <param name="xmlFileName">要操作的文件名及路径</param>
        /// <param name="xpath">节点Xpath</param>
        /// <returns>成功：true，失败：false</returns>
        public static bool DeleteAllXmlAttributeByXPath(string xmlFileName, string xpath)
        {
            bool result = false;
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            try
            {
                xmlDoc.Load(xmlFileName);
                XmlNode node = xmlDoc.SelectSingleNode(xpath);

                if (node != null)
                {
                    // RemoveAll clears attributes only, so child elements stay; for a non-element
                    // node Attributes is null, and the exception that follows is rethrown.
                    node.Attributes.RemoveAll();
                }

                // The file is saved and true returned even when no node matched.
                xmlDoc.Save(xmlFileName);
                result = true;
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return result;
        }

        #endregion "XmlConfig"
    }
}
