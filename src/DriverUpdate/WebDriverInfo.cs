using System;
using System.IO;
using System.Net;
using System.Web;
using System.Xml;

namespace Agilent.TMFramework.Connectivity.DriverUpdate
{
    public class WebDriverInfo
    {
        public WebDriverInfo()
        {
        }

        /// <summary>
        /// Retrieves drivers from a web download model from a specified file or website.
        /// </summary>
        /// <param name="AgilentUpdateUrl">An Url that points to the website to retrieve driver information from.
        /// The url can be a file system path as well.  If the webpage is unavailable or the webpage 
        /// does not properly contain the expected XML content, no drivers will be found on function return.</param>
        /// <param name="timeout">If a webpage is loaded, the amount of time to wait for a response before timeout.</param>
        /// <returns>A driver download model that was retrieved from a file or website.</returns>
        public DriverDownloadModel GetDownloadableDriverModel(string AgilentUpdateUrl, int timeout)
        {
            // Any read failure yields an empty string, which gives an empty model rather than an
            // exception.
            string content = GetWebUpdateContent(AgilentUpdateUrl, timeout);

            DriverDownloadModel model = GetDownloadableDriverModel(content);
            return model;
        }
        /// <summary>
        /// Retrieves drivers from a web download model from a specified file or website.
        /// </summary>
        /// <param name="webInfo">A string that contains XML to form the driver download model.</param>
        /// <returns>A driver download model that was retrieved from a file or website.</returns>
        public DriverDownloadModel GetDownloadableDriverModel(string webInfo)
        {
            DriverDownloadModel model = new DriverDownloadModel();

            ProcessXML(webInfo, model);

            return model;
        }

        private string GetWebUpdateContent(string AgilentUpdateUrl, int timeout)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            StreamReader reader = null;

            string content = String.Empty;

            try
            {
                Uri uri = new Uri(AgilentUpdateUrl);
                // A file URI is read straight from disk; anything else goes through HTTP.
                if (uri.IsFile)     // on local hard drive
                {
                    string localWebpage = uri.LocalPath;
                    reader = new StreamReader(localWebpage);
                    content = reader.ReadToEnd();
                }
                else    // online
                {
                    request = (HttpWebRequest)HttpWebRequest.Create(AgilentUpdateUrl);
                    request.AllowAutoRedirect = true;
                    // Follows at most four redirects; a longer chain raises a WebException and
                    // ends in an empty result.
                    request.MaximumAutomaticRedirections = 4;
                    // Timeout is in milliseconds and applies only to the web path, never to a
                    // local file.
                    request.Timeout = timeout;

                    response = (HttpWebResponse)request.GetResponse();
                    // Any status other than 200 that does not throw still returns the empty
                    // string.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        reader = new StreamReader(response.GetResponseStream());
                        content = reader.ReadToEnd();
                    }
                }

                return content;
            }
            catch (WebException)
            {
                if (response != null)
                {
                    HttpStatusCode s = response.StatusCode;
                }

                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }
            finally
            {
                // Closes the reader before the response in every path, including after a failure.
                if (reader != null)
                {
                    reader.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        #region XML helpers
        private void ProcessXML(string xmlString, DriverDownloadModel model)
        {
            // Empty input or no model leaves the model unchanged and empty.
            if (String.IsNullOrEmpty(xmlString) || model == null)
            {
                return;
            }

            XmlDocument doc = null;

            try
            {
                doc = new XmlDocument();
                // A null resolver keeps external entities and DTDs in the document from being
                // fetched while it is parsed.
                doc.XmlResolver = null;
                doc.LoadXml(xmlString);
                XmlNode docElement = doc.DocumentElement;
                if (docElement == null)
                {
                    return;
                }

                ExtractDownloadModel(docElement, model);
            }
            catch (Exception)
            {
                // malformed content yields an empty model
            }
        }

        private void ExtractDownloadModel(XmlNode doc, DriverDownloadModel model)
        {
            if (doc == null || model == null)
            {
                return;
            }

            // Only Driver elements directly under the root are read; deeper ones are ignored.
            XmlNodeList drivers = doc.SelectNodes("./Driver");
            foreach (XmlNode driver in drivers)
            {
                DownloadDriverRecord rec = new DownloadDriverRecord();

                rec.Id = GetAttribute(driver, "id");
                rec.Version = GetAttribute(driver, "version");
                rec.Type = GetNodeValue(driver, "Type");
                rec.Url = GetNodeValue(driver, "Url");
                rec.Description = GetNodeValue(driver, "Description");
                rec.SupportedInstrumentModels = GetNodeValue(driver, "SupportedInstrumentModels");

                // GetNodeValue returns an empty string, never null, so Split is safe; a missing
                // list gives one record with an empty instrument name.
                string[] instruments = rec.SupportedInstrumentModels.Split(',');

                foreach (string instr in instruments)
                {
                    // Entries are trimmed and upper-cased, so "a, b" yields "A" and "B"; every
                    // record shares the same driver object.
                    model.AddInstrument(new DownloadInstrumentRecord(instr.Trim().ToUpperInvariant(), rec));
                }
            }
        }
        
        private string GetAttribute(XmlNode node, string attrName)
        {
            if (node == null)
            {
                return String.Empty;
            }

            // A missing attribute yields an empty string rather than null, so callers need no null
            // check.
            XmlNode attrNode = node.SelectSingleNode("@" + attrName);
            if (attrNode == null)
            {
                return String.Empty;
            }

            return attrNode.Value.Trim();
        }

        private string GetNodeValue(XmlNode parent, string element)
        {
            XmlNode node = GetNode(parent, element);
            return GetNodeText(node);
        }

        private XmlNode GetNode(XmlNode parent, string element)
        {
            return parent.SelectSingleNode(element);
        }

        private string GetNodeText(XmlNode node)
        {
            if (node == null)
            {
                return String.Empty;
            }

            // The text is trimmed and then HTML entities are decoded, so "&amp;" in the text
            // becomes "&".
            string text = HttpUtility.HtmlDecode(node.InnerText.ToString().Trim());

            return text;
        }

        #endregion
    }

}
