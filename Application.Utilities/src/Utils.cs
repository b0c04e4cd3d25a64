/*
 * Helpers for XML, HTTP, files, dates and CSV, with an extension that maps DataTable rows onto
 * objects. Serialize, Deserialize and Transform round-trip objects and stylesheets through
 * in-memory strings, using a private UTF-8 StringWriter so the XML declaration reports utf-8. The
 * HTTP helpers take their timeout from the appSettings key held in HttpTimeout and read every
 * response as UTF-8 text. Row mapping and CSV loading both use reflection: a type is created
 * through its parameterless constructor and filled by matching property names to column names.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace Application.Utilities
{
    public static class Utils
    {
        /// <summary>
        /// Name of the appSettings key read by every HTTP helper; its value is parsed as an integer
        /// and assigned to HttpWebRequest.Timeout, which is in milliseconds.
        /// </summary>
        private const string HttpTimeout = "HttpTimeout";

        #region Work with files

        /// <summary>
        /// Returns null when the key is absent from appSettings, so callers such as the HTTP
        /// helpers must test for null or empty.
        /// </summary>
        public static string GetAppSetting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// Writes indented XML with a declaration; returns null for a null reference. For a
        /// value-type T the null test is never true, so the value is always serialized.
        /// </summary>
        public static string Serialize<T>(T value)
        {
            if (value == null)
            {
                return null;
            }

            var ns = new XmlSerializerNamespaces();
            // Registering the empty prefix for the empty namespace stops XmlSerializer from adding
            // the xsi and xsd namespace declarations to the root element.
            ns.Add(string.Empty, string.Empty);

            var serializer = new XmlSerializer(typeof(T));

            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = false,
                Encoding = Encoding.UTF8
            };

            // XmlWriter writing to a TextWriter takes its declared encoding from the writer, not
            // from settings.Encoding; a plain StringWriter reports UTF-16, so this subclass makes
            // the declaration say utf-8.
            using (var textWriter = new StringWriterWithEncoding(Encoding.UTF8))
            {
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    serializer.Serialize(xmlWriter, value, ns);
                }
                // Read only after the inner using has disposed the XmlWriter, which flushes its
                // buffered output into textWriter; reading inside that block could return
                // truncated XML.
                return textWriter.ToString();
            }

        }

        /// <summary>
        /// Null or empty input yields default(T) (null for reference types) instead of an
        /// exception; malformed XML or XML whose root does not match T makes XmlSerializer throw
        /// InvalidOperationException.
        /// </summary>
        public static T Deserialize<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return default(T);

            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlReaderSettings();

            using (var textReader = new StringReader(xml))
            {
                using (var xmlReader = XmlReader.Create(textReader, settings))
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
        }

        /// <summary>
        /// Compiles the stylesheet text, applies it to the XML text and returns the result as
        /// indented UTF-8 XML; both strings must be well-formed or XmlReader throws while loading
        /// or transforming.
        /// </summary>
        public static string Transform(string xml, string xsl)
        {
            using (var xslTextReader = new StringReader(xsl))
            {
                using (var xmlTextReader = new StringReader(xml))
                {
                    using (var xslReader = XmlReader.Create(xslTextReader))
                    using (var xmlReader = XmlReader.Create(xmlTextReader))
                    {
                        var xslTransform = new XslCompiledTransform();
                        xslTransform.Load(xslReader);

                        var settings = new XmlWriterSettings
                        {
                            Indent = true,
                            OmitXmlDeclaration = false,
                            Encoding = Encoding.UTF8
                        };

                        using (var textWriter = new StringWriterWithEncoding(Encoding.UTF8))
                        {
                            using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                            {
                                xslTransform.Transform(xmlReader, xmlWriter);
                            }
                            return textWriter.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// StringWriter whose Encoding property returns the encoding given to it, so XmlWriter
        /// writes that encoding's name in the XML declaration while the text itself stays a .NET
        /// string.
        /// </summary>
        private sealed class StringWriterWithEncoding : StringWriter
        {
            private readonly Encoding encoding;

            public StringWriterWithEncoding(Encoding encoding)
            {
                this.encoding = encoding;
            }

            public override Encoding Encoding
            {
                get { return encoding; }
            }
        }

        /// <summary>
        /// Builds one T from a row: for every column, each public property whose name matches
        /// case-insensitively (via ToUpper) gets the cell value. DBNull cells are skipped, leaving
        /// the property at its constructor value. T needs a public parameterless constructor, and
        /// the cell's type must be assignable to the property or SetValue throws.
        /// </summary>
        private static T GetItem<T>(DataRow dr)
        {
            Type typeObj = typeof(T);
            T obj = Activator.CreateInstance<T>();

            foreach (DataColumn column in dr.Table.Columns)
            {
                foreach (PropertyInfo pro in typeObj.GetProperties())
                {
                    if (!(dr[column.ColumnName] is DBNull) && (pro.Name.ToUpper() == column.ColumnName.ToUpper()))
                        pro.SetValue(obj, dr[column.ColumnName], null);
                }
            }
            return obj;
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows; otherwise one
        /// item per row, in row order.
        /// </summary>
        public static List<T> ToList<T>(this DataTable dt)
        {
            List<T> lst = null;
            if (dt != null)
            {
                lst = new List<T>();
                foreach (DataRow r in dt.Rows)
                {
                    lst.Add(GetItem<T>(r));
                }
            }

            return lst;
        }



        #endregion

        #region Send HTTP Request
        /// <summary>
        /// Any failure is swallowed and turned into null, including a non-numeric timeout setting
        /// and error status codes, since GetResponse throws WebException for 4xx and 5xx responses.
        /// </summary>
        public static string httpGet(string server)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(server);

                var timeout = GetAppSetting(HttpTimeout);
                if (!string.IsNullOrEmpty(timeout))
                    httpWebRequest.Timeout = Int32.Parse(timeout);

                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                {
                    return streamReader.ReadToEnd();
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the XML as a text/xml POST body and returns the response body; exceptions
        /// propagate to the caller, and a null xml makes GetBytes throw.
        /// </summary>
        public static string httpPost(string server, bool proxy, string xml)
        {
            string result;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(server);
                httpWebRequest.ContentType = "text/xml";
                httpWebRequest.Method = "POST";

                var byteArray = Encoding.UTF8.GetBytes(xml);
                // ContentLength is the UTF-8 byte count, not the character count, and has to be
                // set before GetRequestStream is called.
                httpWebRequest.ContentLength = byteArray.Length;

                var timeout = GetAppSetting(HttpTimeout);
                if (!string.IsNullOrEmpty(timeout))
                    httpWebRequest.Timeout = Int32.Parse(timeout);

                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(byteArray, 0, byteArray.Length);
                // The request stream is closed before GetResponse so the body is complete when the
                // response is requested.
                requestStream.Close();

                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Same as the other overload but adds a Basic Authorization header: login and passw joined
        /// by a colon, UTF-8 encoded and Base64'd, so "a" and "b" give "Basic YTpi".
        /// </summary>
        public static string httpPost(string server, string login, string passw, bool proxy, string xml)
        {
            string result;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(server);
                httpWebRequest.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + passw)));
                httpWebRequest.ContentType = "text/xml";
                httpWebRequest.Method = "POST";

                var byteArray = Encoding.UTF8.GetBytes(xml);
                httpWebRequest.ContentLength = byteArray.Length;

                var timeout = GetAppSetting(HttpTimeout);
                if (!string.IsNullOrEmpty(timeout))
                    httpWebRequest.Timeout = Int32.Parse(timeout);

                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(byteArray, 0, byteArray.Length);
                requestStream.Close();

                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Builds a multipart/form-data body: one part per entry of nvc, then the file part, then
        /// the closing boundary. nvc must not be null. An empty paramName becomes "file" and an
        /// empty contentType becomes application/octet-stream.
        /// </summary>
        public static string httpUploadFile(string server, bool proxy, string file, string paramName, string contentType, NameValueCollection nvc)
        {
            string result;

            try
            {
                // Boundary made from the current tick count in hex, so it changes with each call.
                var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");

                // Every part after the first is preceded by CRLF, which ends the previous part's
                // content; the first part starts the body with no leading CRLF.
                var beginBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
                var firstBoundary = Encoding.UTF8.GetBytes("--" + boundary + "\r\n");

                if ((paramName == null) || (paramName.Length == 0))
                    paramName = "file";

                if ((contentType == null) || (contentType.Length == 0))
                    contentType = "application/octet-stream";

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(server);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;

                var timeout = GetAppSetting(HttpTimeout);
                if (!string.IsNullOrEmpty(timeout))
                    httpWebRequest.Timeout = Int32.Parse(timeout);

                var rs = httpWebRequest.GetRequestStream();

                var isFirst = true;
                const string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                // When nvc has no keys nothing is written here, so the body begins with the
                // CRLF-prefixed boundary written for the file part.
                foreach (string par in nvc.Keys)
                {
                    if (isFirst)
                    {
                        rs.Write(firstBoundary, 0, firstBoundary.Length);
                        isFirst = false;
                    }
                    else
                    {
                        rs.Write(beginBoundary, 0, beginBoundary.Length);
                    }

                    var formitem = string.Format(formdataTemplate, par, nvc[par]);
                    var formitembytes = Encoding.UTF8.GetBytes(formitem);
                    rs.Write(formitembytes, 0, formitembytes.Length);
                }

                rs.Write(beginBoundary, 0, beginBoundary.Length);

                const string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
                // Only the file name without its directory goes into the filename field; the file
                // itself is read from the full path below.
                var header = string.Format(headerTemplate, paramName, new FileInfo(file).Name, contentType);
                var headerbytes = Encoding.UTF8.GetBytes(header);
                rs.Write(headerbytes, 0, headerbytes.Length);

                using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    var buffer = new byte[2048];
                    var bytesRead = 0;
                    // Copies the file in 2048-byte chunks; the last Read may return fewer bytes,
                    // so only bytesRead bytes are written each time.
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        rs.Write(buffer, 0, bytesRead);
                    }
                }

                // The closing delimiter is the boundary followed by two dashes, which marks the
                // end of the multipart body.
                var trailer = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                rs.Write(trailer, 0, trailer.Length);
                rs.Close();

                using (var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }
        #endregion

        #region General functions
        /// <summary>
        /// Two nulls are equal and a null is never equal to an array; otherwise SequenceEqual
        /// requires the same length and the same byte at each position.
        /// </summary>
        public static bool ByteCompare(byte[] a, byte[] b)
        {
            if (a == null && b == null)
                return true;
            else if (a == null && b != null)
                return false;
            else if (a != null && b == null)
                return false;

            return a.SequenceEqual(b);
        }

        /// <summary>
        /// Moves the file, picking a free name when the target exists by bumping a numeric suffix
        /// before the extension and recursing. For example, if "report.txt" exists it tries
        /// "report.1.txt", then "report.2.txt". A name like "data.v.txt" whose last dot segment is
        /// not an integer becomes "data.v.1.txt".
        /// </summary>
        public static void MoveFile(string sourceFilePath, string destFilePath)
        {
            if (File.Exists(destFilePath))
            {
                var splitedUpFileName = Path.GetFileNameWithoutExtension(destFilePath).Split('.');
                if (splitedUpFileName.Length == 1)
                {
                    var newFileName = string.Format("{0}.1{1}", Path.GetFileNameWithoutExtension(destFilePath), Path.GetExtension(destFilePath));
                    var newDestFilePath = Path.Combine(Path.GetDirectoryName(destFilePath), newFileName);
                    MoveFile(sourceFilePath, newDestFilePath);
                }
                else
                {
                    int num;
                    // A numeric last segment is replaced by num + 1 and the other segments are
                    // rejoined with dots, so "a.b.7.txt" is retried as "a.b.8.txt".
                    if (int.TryParse(splitedUpFileName.Last(), out num))
                    {
                        string newFileName =
                            string.Format("{0}.{1}{2}", string.Join(".", splitedUpFileName, 0, splitedUpFileName.Length - 1), num + 1, Path.GetExtension(destFilePath));
                        var newDestFilePath = Path.Combine(Path.GetDirectoryName(destFilePath), newFileName);
                        MoveFile(sourceFilePath, newDestFilePath);
                    }
                    else
                    {
                        var newFileName = string.Format("{0}.1{1}", Path.GetFileNameWithoutExtension(destFilePath), Path.GetExtension(destFilePath));
                        var newDestFilePath = Path.Combine(Path.GetDirectoryName(destFilePath), newFileName);
                        MoveFile(sourceFilePath, newDestFilePath);
                    }
                }
            }
            else
            {
                File.Move(sourceFilePath, destFilePath);
            }
        }

        public static bool FirstOfMonth(DateTime date)
        {
            return date.Day == 1;
        }

        public static bool EndOfMonth(DateTime date)
        {
            // DaysInMonth accounts for leap years, so the 29th counts as month end only in a
            // leap-year February.
            return date.Day == DateTime.DaysInMonth(date.Year, date.Month);
        }

        public static string FormatDate(string date)
        {
            // Expects at least eight characters in yyyyMMdd layout and reorders them to dd.MM.yyyy
            // by position alone, with no validation: "12345678" becomes "78.56.1234". Shorter
            // input throws ArgumentOutOfRangeException.
            return string.Format("{0}.{1}.{2}", date.Substring(6, 2), date.Substring(4, 2), date.Substring(0, 4));
        }

        public static string StrToDate(string date)
        {
            var result = string.Empty;
            try
            {
                var dt = DateTime.ParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                // DateTime subtraction ignores Kind, so this is plain milliseconds since the
                // 1900-01-01 reference day plus a fixed 172800000; the reference day itself yields
                // "172800000".
                result = ((long)(dt - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds + 172800000).ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public static string StrToDate2(string date)
        {
            var result = string.Empty;
            try
            {
                var dt = DateTime.ParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                // Same as StrToDate but with a fixed offset of 259200000, so the reference day
                // yields "259200000".
                result = ((long)(dt - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds + 259200000).ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public static string StrToTime(string time)
        {
            var result = string.Empty;
            try
            {
                var day = "1900-01-01";
                // Expects at least six characters in HHmmss form and places them on the reference
                // day; "143005" gives 14:30:05, and hours over 23 make ParseExact throw.
                var strdt = string.Format("{0} {1}:{2}:{3}", day, time.Substring(0, 2), time.Substring(2, 2), time.Substring(4, 2));
                var dtPattern = "yyyy-MM-dd HH:mm:ss";
                var dt = DateTime.ParseExact(strdt, dtPattern, new System.Globalization.CultureInfo("en-US", true));
                // Milliseconds since midnight of the reference day: "143005" gives 14*3600000 +
                // 30*60000 + 5000 = "52205000".
                result = ((dt - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Reads a semicolon-separated file whose first line holds column names. Each later line
        /// becomes one T, with properties matched by exact, case-sensitive name. A missing or empty
        /// file returns an empty list. Fields are split on every semicolon with no quoting.
        /// </summary>
        public static List<T> CsvToObj<T>(string fileName)
        {
            var result = new List<T>();
            try
            {
                if (File.Exists(fileName))
                {
                    Type typeObj = typeof(T);

                    string[] tFileLines = File.ReadAllLines(fileName);
                    if (tFileLines.Count() > 0)
                    {
                        string[] tColNames = tFileLines[0].Split(';');
                        foreach (string tDataLine in tFileLines.Skip(1))
                        {
                            string[] tDataRow = tDataLine.Split(';');

                            T tRes = Activator.CreateInstance<T>();
                            PropertyInfo[] tArrProperty = typeObj.GetProperties();
                            for (int i = 0; i < tArrProperty.Length; i++)
                            {
                                PropertyInfo pro = tArrProperty[i];
                                // On duplicate header names FindIndex returns the first, so the
                                // later column is ignored.
                                int tColIdx = Array.FindIndex(tColNames, w => w.Equals(pro.Name));
                                if (tColIdx < 0)
                                    continue;

                                // Convert.ChangeType cannot target Nullable<T>, so nullable
                                // properties are converted to their underlying type; an empty
                                // field sets null instead.
                                Type t = Nullable.GetUnderlyingType(pro.PropertyType) ?? pro.PropertyType;
                                // A line with fewer fields than the header makes this index throw
                                // IndexOutOfRangeException; conversion uses the current culture.
                                var safeValue = (string.IsNullOrEmpty(tDataRow[tColIdx])) ? null : Convert.ChangeType(tDataRow[tColIdx], t);
                                pro.SetValue(tRes, safeValue, null);
                            }
                            result.Add(tRes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public static string GUIDString()
        {
            // The "B" format gives 32 hex digits with hyphens inside braces, 38 characters in all.
            return Guid.NewGuid().ToString("B");
        }
        #endregion
    }

    public static class Xml
    {
        public static string GetValue(XmlNode xNode, string attr)
        {
            // Returns null when the attribute is absent. xNode must have an Attributes collection;
            // it is null for non-element nodes, and indexing it then throws.
            return xNode.Attributes[attr] != null ? xNode.Attributes[attr].Value : null;
        }
    }
}
