/*
 * Talks to the sync gateway over HTTP. Each public call builds a URL from the configured base URL,
 * the mandat and partner ids and an operation path segment. It then sends a GET or PUT and unwraps
 * the XML reply, which is a single string, long or base64Binary element. Downloads decode the
 * base64 text into a zip, unzip it with the configured password into a fresh temp directory and
 * hand back the one extracted entry. Failures in the request, the XML parsing or the unzipping are
 * logged or shown through CxCommon and rethrown as CxCommon.AbortException. CheckConnection and
 * GetNewestID turn that exception into false, while the other calls let it reach their caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Xml;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;

using Xamarin.Forms;
using System.Text;

namespace ObvaZo.Mobile.CxPool.CxSync
{
    #region - class GatewayClient -


    public class GatewayClient
    {
        /// <summary>
        /// Stays DateTime.MinValue until a CheckConnection call succeeds; from then on it holds the
        /// time the gateway sent back in that reply.
        /// </summary>
        public DateTime GatewayUTCTime
        {
            get { return gatewayUTCTime; }
        }

        /// <summary>
        /// Read afresh on every call for the base URL, the mandat and partner ids put into each
        /// path, and the password used to zip uploads and unzip downloads.
        /// </summary>
        private MandatConfigData mandatConfigData;
        private DateTime gatewayUTCTime = DateTime.MinValue;

        /*************************************************************************/
        /*************************************************************************/
        public GatewayClient( MandatConfigData data )
        {
            this.mandatConfigData = data;
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool CheckConnection(bool silent)
        {
            // The silent flag only decides whether a request failure is passed to
            // CxCommon.ShowError; failures are never logged here, and an AbortException ends as a
            // false result.
            bool result = false;

            // Returns false without any network traffic when one of the four settings the gateway
            // needs is null or empty.
            if (string.IsNullOrEmpty(mandatConfigData.Mandat) ||
                string.IsNullOrEmpty(mandatConfigData.MyPartnerID) ||
                string.IsNullOrEmpty(mandatConfigData.ToPartnerID) ||
                string.IsNullOrEmpty(mandatConfigData.Password)
                )
                return false;

            try
            {
                // No slash is inserted after GetUrl's value, so the path is glued straight onto
                // it: with mandat M1 and partner 7 this gives <base>checkconnection2/M1/7.
                StringBuilder sb = new StringBuilder(mandatConfigData.GetUrl());
                sb.Append("checkconnection2/");
                sb.Append(mandatConfigData.Mandat);
                sb.Append("/");
                sb.Append(mandatConfigData.MyPartnerID);

                string url = sb.ToString();
                string webResponse;

                // Logging is off and showing is the inverse of silent; a failed request throws
                // AbortException, which the catch below turns into false.
                MakeWebRequest(url, false, (false == silent), out webResponse);
                if( !string.IsNullOrEmpty( webResponse ) )
                {
                    string respData;
                    if( this.ExtractStringData( webResponse, out respData ) )
                    {
                        // The reply text is pipe-separated into a status text, the
                        // '<Mandat>-<MyPartnerID>' id the gateway echoes back, and a time. Fields
                        // after the third are ignored. For example, 'CheckConnection
                        // OK|M1-7|<time>' succeeds for mandat M1 and partner 7.
                        string[] asSplit = respData.Split( '|' );
                        if( 3 <= asSplit.Length )
                        {
                            string sId = string.Format("{0}-{1}", mandatConfigData.Mandat, mandatConfigData.MyPartnerID );
                            // Both the status text and the echoed id must match exactly and with
                            // the same case; a reply with fewer than three fields leaves result
                            // false.
                            result = ( "CheckConnection OK" == asSplit[ 0 ] ) &&
                                     ( sId == asSplit[ 1 ] );
                            if( result )
                            {
                                // Convert.ToDateTime parses with the current culture. Text it
                                // cannot read throws FormatException, which the catch below
                                // rethrows instead of turning into false.
                                this.gatewayUTCTime = Convert.ToDateTime( asSplit[ 2 ] );
                            }
                        }
                    }
                }
            }
            catch(Exception e )
            {
                // Only AbortException, which comes from the request and XML helpers, becomes
                // false; every other exception goes up to the caller.
                if( e is CxCommon.AbortException )
                    result = false;
                else
                    throw e;
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool CheckData(string tableName, long fileIndex, out string xmlData )
        {
            // Returns the gateway's listing XML as text. xmlData is empty whenever the result is
            // false, and every exception goes up to the caller.
            bool result = false;

            xmlData = string.Empty;

            try
            {
                StringBuilder sb = new StringBuilder(mandatConfigData.GetUrl());

                sb.Append("checkdata/");
                sb.Append(mandatConfigData.Mandat);
                sb.Append("/");
                sb.Append(mandatConfigData.MyPartnerID);
                // An empty tableName asks for the listing of all tables by leaving off the table
                // and index segments. Example: <base>checkdata/M1/7 instead of
                // <base>checkdata/M1/7/Orders/3.
                if (tableName != string.Empty)
                {
                    sb.Append("/");
                    sb.Append(tableName);
                    sb.Append("/");
                    sb.Append(fileIndex);
                }

                string url = sb.ToString();
                string webResponse;

                // Request failures are logged but not shown, and the resulting AbortException
                // propagates out of CheckData.
                MakeWebRequest(url, true, false, out webResponse);
                if (!string.IsNullOrEmpty(webResponse))
                    result = ExtractStringData( webResponse, out xmlData );
            }
            catch( Exception exc )
            {
                result = false;
                throw exc;
            }
            finally
            {
                // Covers the rejected replies too, such as an empty string or one starting with
                // the CheckData failure marker.
                if( false == result )
                    xmlData = string.Empty;
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool PutData( string xmlFile, string tableName, long fileIndex, Globals.ESyncType eSyncType )
        {
            // Zips xmlFile with the password, loads the archive into memory and PUTs it to
            // <base>putdata/<Mandat>/<MyPartnerID>/<ToPartnerID>/<tableName>/<fileIndex>/<type>.
            bool result = false;

            // GetTempFileName creates an empty file whose path DoZip is given as the archive; the
            // finally deletes it on every path, including a failed upload.
            string tempFile = Path.GetTempFileName();

            try
            {
                String[] asEntries = { xmlFile };
                CxZip.DoZip(tempFile, asEntries, mandatConfigData.Password);

                StringBuilder sb = new StringBuilder(mandatConfigData.GetUrl());

                sb.Append("putdata/");
                sb.Append(mandatConfigData.Mandat);
                sb.Append("/");
                sb.Append(mandatConfigData.MyPartnerID);
                sb.Append("/");
                sb.Append(mandatConfigData.ToPartnerID);
                sb.Append("/");
                sb.Append(tableName);
                sb.Append("/");
                sb.Append(fileIndex);
                sb.Append("/");
                // The sync type goes out as its enum number, so DeltaFile is sent as 3 and ApkFile
                // as 4.
                sb.Append((int)eSyncType);

                string url = sb.ToString();

                FileStream inFile = File.OpenRead(tempFile);
                // The whole archive is loaded into one array, so its size must fit in an int.
                int zipLength = (int)inFile.Length;

                byte[] zipBytes = new byte[zipLength];
                inFile.Read(zipBytes, 0, zipLength);

                inFile.Close();

                // On the HttpWebRequest path a non-200 status throws, so true is the only value
                // returned there. The iOS HTTPS path returns the platform service's success flag
                // as it is.
                result = MakePutWebRequest(url, zipBytes, zipLength);
            }
            catch (Exception exc)
            {
                result = false;
                throw exc;
            }
            finally
            {
                File.Delete(tempFile);
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool GetData(long lID, out string fileName)
        {
            // Addresses an entry by its gateway id alone: id 42 gives <base>getdata/42. errorInfo
            // is used only in the wrong-password message.
            StringBuilder sb = new StringBuilder(mandatConfigData.GetUrl());

            sb.Append("getdata/");
            sb.Append(lID);

            string url = sb.ToString();
            string errorInfo = string.Format("(gateway key: {0})", lID);

            return GetDataLowLevel(url, out fileName, errorInfo);
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool GetData(string tableName, long fileIndex, out string fileName)
        {
            // Addresses the entry by mandat, both partner ids, table and file index instead of by
            // id. Example: <base>getdata/M1/7/9/Orders/3.
            StringBuilder sb = new StringBuilder(mandatConfigData.GetUrl());

            sb.Append("getdata/");
            sb.Append(mandatConfigData.Mandat);
            sb.Append("/");
            sb.Append(mandatConfigData.MyPartnerID);
            sb.Append("/");
            sb.Append(mandatConfigData.ToPartnerID);

            sb.Append("/");
            sb.Append(tableName);
            sb.Append("/");
            sb.Append(fileIndex);

            string url = sb.ToString();
            string errorInfo = string.Format("(table: '{0}' fileIndex: {1})", tableName, fileIndex);

            return GetDataLowLevel(url, out fileName, errorInfo);
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool GetNewestID(out long newestID)
        {
            // newestID stays 0 only when the reply is empty. ExtractLongData sets it to -1 before
            // parsing, so a reply that is not a <long> element leaves -1 and false. Request and
            // XML failures give false instead of an exception.
            var result = false;

            newestID = 0;

            try
            {
                var uri = new StringBuilder(mandatConfigData.GetUrl());

                uri.Append("getnewestid/");
                uri.Append(mandatConfigData.Mandat);
                uri.Append("/");
                uri.Append(mandatConfigData.MyPartnerID);

                var url = uri.ToString();
                string webResponse;

                MakeWebRequest(url, false, false, out webResponse);
                if (!string.IsNullOrEmpty(webResponse))
                    result = ExtractLongData(webResponse, out newestID);
            }
            catch (Exception ex)
            {
                if (ex is CxCommon.AbortException)
                    result = false;
                else
                    throw ex;
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        private bool GetDataLowLevel(string url, out string fileName, string errorInfo)
        {
            // Downloads a base64 zip reply and writes it to a temp file. It then unzips it with
            // the configured password into a new temp directory and reports the name of the single
            // entry. A failed request throws AbortException before any temp file is reserved.
            bool result = false;
            fileName = string.Empty;

            string webResponse;

            MakeWebRequest(url, true, false, out webResponse);

            string tempZipPath;
            // GetTempFileName only reserves a unique name here. The file is deleted and the name
            // reused as a directory once the download is decoded.
            tempZipPath = Path.GetTempFileName();
            string tempZipFile = Path.GetTempFileName();

            try
            {
                // Stays null unless ExtractByteData accepts the reply, which is why result guards
                // its use below.
                MemoryStream binResponse = null;

                if ( false == string.IsNullOrEmpty(webResponse))
                {
                    result = ExtractByteData( webResponse, out binResponse );
                }

                // A rejected reply skips unzipping. The finally then deletes both temp files and
                // false is returned with fileName empty.
                if( result )
                {
                    using (FileStream fstrm = new FileStream(tempZipFile, FileMode.Create, FileAccess.Write))
                    {
                        // WriteTo copies the whole content of the stream regardless of its
                        // position, which sits at the end after decoding.
                        binResponse.WriteTo(fstrm);
                    }

                    binResponse.Close();

                    List<string> listEntries = new List<string>();

                    // The reserved temp file is replaced by a directory of the same name, which
                    // gives the extracted entries a unique folder.
                    File.Delete(tempZipPath);
                    Directory.CreateDirectory(tempZipPath);
                    CxZip.DoUnzip(tempZipFile, tempZipPath, mandatConfigData.Password, out listEntries);
                    // fileName is set only when the archive holds exactly one entry.
                    if (1 == listEntries.Count)
                    {
                        fileName = listEntries.ElementAt(0);

                        result = true;
                    }
                }
            }
            catch (Exception exc)
            {
                result = false;
                fileName = string.Empty;

                // tempZipPath is a directory only once the download was decoded; before, the
                // reserved temp file is left to finally. The extracted directory is removed only
                // on error.
                if (Directory.Exists(tempZipPath))
                    Directory.Delete(tempZipPath, true);

                // The zip library tells a wrong password by the message of its ZipException.
                if (exc is ZipException && exc.Message.StartsWith("Invalid password"))
                {
                    CxCommon.ShowError("Falsches Passwort!\n\n" + errorInfo);

                    throw new CxCommon.AbortException("password");
                }
                else
                {
                    CxCommon.HandleErrorSilent(this, exc);

                    throw new CxCommon.AbortException("zip");
                }
            }
            finally
            {
                // The downloaded zip is deleted here, and the reserved temp file when nothing was
                // extracted. The extraction directory is left behind on success because the
                // returned file lives inside it.
                File.Delete(tempZipFile);
                if (!result)
                    File.Delete(tempZipPath);
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        private void MakeWebRequest(string url, bool doLogException, bool doShowException, out string webResponse)
        {
            // On iOS with an HTTPS configuration, the GET goes through the platform's
            // IPlatformService; on every other platform it goes through HttpWebRequest. Any
            // exception, including a non-200 status, is logged or shown as the flags say and
            // rethrown as AbortException("web").
            webResponse = string.Empty;

            try
            {
                if (Device.RuntimePlatform == Device.iOS && this.mandatConfigData.IsHttps())
                {
                    DependencyService.Get<IPlatformService>().MakeWebRequest(url, out webResponse);
                }
                else
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "GET";
                    request.UserAgent = "Mozilla/5.0 (ObvaZo Mobile Xamarin Android CxSyncGateway)";
                    request.Accept = @"application/xml,*/*;q=0.8";
                    // Both limits are in milliseconds, giving 60 seconds for the whole request and
                    // 60 seconds for each read or write.
                    request.ReadWriteTimeout = 60000;
                    request.Timeout = 60000;
                    request.KeepAlive = true;
                    request.Proxy = WebRequest.GetSystemWebProxy();

                    // The server certificate is accepted only when the platform reports no SSL
                    // policy error at all.
                    request.ServerCertificateValidationCallback += 
                        ( sender, cert, chain, ssPolicyError ) => { return ssPolicyError == SslPolicyErrors.None; };

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        HttpStatusCode status = response.StatusCode;
                        if( status==HttpStatusCode.OK)
                        {
                            // The body is decoded with the charset named in the response headers.
                            // Encoding.GetEncoding throws for a name it does not know, and that
                            // too ends as AbortException.
                            Encoding encoding = Encoding.GetEncoding(response.CharacterSet);
                            using (Stream rspstrm = response.GetResponseStream())
                            {
                                using (StreamReader rdr = new StreamReader(rspstrm, encoding))
                                {
                                    webResponse = rdr.ReadToEnd();
                                }
                            }
                        }
                        else
                        {
                            response.Close();
                            // Thrown inside the try so that the catch below logs or shows the
                            // status code and text, e.g. '404 NotFound'.
                            throw new Exception(string.Format("MakeWebRequest failed. StatusCode: {0} {1} returned", (int)status, status));
                        }

                        response.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                if (true == doLogException)
                    CxCommon.HandleErrorSilent( this, exc );

                if (true == doShowException)
                    CxCommon.ShowError(exc.Message);

                throw new CxCommon.AbortException("web");
            }
        }

        /*************************************************************************/
        /*************************************************************************/
        private bool MakePutWebRequest(string url, byte[] dataBytes, int dataLen)
        {
            // Sends the first dataLen bytes of dataBytes as application/octet-stream. Every
            // failure is logged, never shown, and reaches the caller as AbortException("web").
            try
            {
                if (Device.RuntimePlatform == Device.iOS && this.mandatConfigData.IsHttps())
                {
                    bool success = false;
                    DependencyService.Get<IPlatformService>().MakePutWebRequest(url, dataBytes, dataLen, out success);
                    return success;
                }
                else
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "PUT";
                    request.UserAgent = "Mozilla/5.0 (ObvaZo Mobile Xamarin Android CxSyncGateway)";
                    request.ContentType = "application/octet-stream";
                    request.ReadWriteTimeout = 60000;
                    request.Timeout = 60000;
                    request.KeepAlive = true;
                    request.Proxy = WebRequest.GetSystemWebProxy();

                    request.ServerCertificateValidationCallback +=
                        (sender, cert, chain, ssPolicyError) => { return ssPolicyError == SslPolicyErrors.None; };

                    // ContentLength is set before GetRequestStream so that the declared body
                    // length matches the bytes written.
                    request.ContentLength = dataLen;
                    using (Stream responseStream = request.GetRequestStream())
                    {
                        responseStream.Write(dataBytes, 0, dataLen);
                        responseStream.Close();
                    }

                    bool success = false;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        var status = response.StatusCode;
                        success = (status == HttpStatusCode.OK);

                        response.Close();

                        if (status != HttpStatusCode.OK)
                        {
                            throw new Exception(string.Format("MakePutWebRequest failed. StatusCode: {0} {1} returned", (int)status, status));
                        }
                    }

                    request = null;

                    return success;
                }
            }
            catch (Exception exc)
            {
                CxCommon.HandleErrorSilent(this, exc);
                throw new CxCommon.AbortException("web");
            }
        }

        /*************************************************************************/
        /*************************************************************************/
        private bool ExtractStringData( string webResponse, out string data )
        {
            // Accepts the reply only when its very first node is a <string> element whose text is
            // non-empty and does not begin with the 'CxSyncGateway CheckData failed!' marker,
            // compared ignoring case. There is no MoveToContent call, so a leading XML declaration
            // fails the element check. Malformed XML is logged and rethrown as
            // AbortException("xml").
            bool result = true;

            data = string.Empty;

            try
            {
                XmlReader reader = XmlReader.Create(new StringReader(webResponse));

                result = (result && reader.Read());
                result = (result && (XmlNodeType.Element == reader.NodeType));
                result = (result && reader.IsStartElement("string"));

                if ( result )
                {
                    data = reader.ReadElementContentAsString();

                    result = ( result && 
                               (!data.StartsWith("CxSyncGateway CheckData failed!", StringComparison.InvariantCultureIgnoreCase) ) );
                }

                if (result)
                    result = (result && (data.Length > 0));

                reader.Close();
            }
            catch(Exception exc)
            {
                data = string.Empty;
                result = false;

                CxCommon.HandleErrorSilent( this, exc );

                throw new CxCommon.AbortException("xml");
             }
            finally
            {
                if( false == result )
                    data = string.Empty;
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        private bool ExtractByteData( string webResponse, out MemoryStream data )
        {
            // Takes the same first-node approach as ExtractStringData, but for a <base64Binary>
            // root. The base64 text is streamed in 256-byte chunks into a MemoryStream.
            bool result = true;

            data = null;

            try
            {
                XmlReader reader = XmlReader.Create(new StringReader(webResponse));

                result = (result && reader.Read());
                result = (result && (XmlNodeType.Element == reader.NodeType));
                result = (result && reader.IsStartElement("base64Binary"));

                if ( result )
                {
                    data = new MemoryStream();

                    Byte[] binBytes = new Byte[256];
                    int len;

                    while ((len = reader.ReadElementContentAsBase64(binBytes, 0, binBytes.Length)) > 0)
                        data.Write(binBytes, 0, len);

                    // The failure text is checked as UTF-16. Its 29 characters times 2 bytes give
                    // 58 bytes, which are decoded with Encoding.Unicode and compared ignoring
                    // case. Payloads shorter than 58 bytes skip this check.
                    int markerByteCount = 2 * "CxSyncGateway GetData failed!".Length;

                    if (data.Length >= markerByteCount)
                    {
                        // GetBuffer gives the underlying array without copying, and only its first
                        // markerByteCount bytes are decoded.
                        var begin = System.Text.Encoding.Unicode.GetString(data.GetBuffer(), 0, markerByteCount);
                        
                        result = (result && 
                                  ( !begin.StartsWith("CxSyncGateway GetData failed!", 
                                                      StringComparison.InvariantCultureIgnoreCase)));
                    }
                    
                    // An empty decode is rejected, so a true result always comes with at least one
                    // byte.
                    result = ( result && ( 0 < data.Length ) );
                }

                reader.Close();
            }
            catch(Exception exc)
            {
                result = false;
                data = null;

                CxCommon.HandleErrorSilent( this, exc );

                throw new CxCommon.AbortException("xml");
            }
            finally
            {
                if( false == result )
                    data = null;
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        private bool ExtractLongData( string webResponse, out long data )
        {
            // data starts at -1 and stays there when the first node is not a <long> element.
            // Non-numeric content makes ReadElementContentAsLong throw, which ends as
            // AbortException("xml").
            bool result = true;

            data = -1;

            try
            {
                var reader = XmlReader.Create(new StringReader(webResponse));

                result = (result && reader.Read());
                result = (result && (XmlNodeType.Element == reader.NodeType));
                result = (result && reader.IsStartElement("long"));

                if (result)
                  data = reader.ReadElementContentAsLong();

                reader.Close();
            }
            catch (Exception exc)
            {
                result = false;

                CxCommon.HandleErrorSilent(this, exc);

                throw new CxCommon.AbortException("xml");
            }

            return result;
        }

        /*************************************************************************/
        /*************************************************************************/
        public bool GetDataEx(long lID, out string fileName)
        {
            // Uses the same URL as GetData(long), but fetches it through GetDataLowLevelEx with
            // logging on, which never uses the iOS platform service.
            StringBuilder sb = new StringBuilder(mandatConfigData.GetUrl());

            sb.Append("getdata/");
            sb.Append(lID);

            string url = sb.ToString();
            string errorInfo = string.Format("(gateway key: {0})", lID);

            return GetDataLowLevelEx( url, true, out fileName, errorInfo );
        }

        /*************************************************************************/
        /*************************************************************************/
        private bool GetDataLowLevelEx(string url, bool logOnException, out string fileName, string errorInfo)
        {
            // Works in two stages. First it downloads the reply and base64-decodes it into a temp
            // zip; then it unzips that zip into a fresh temp directory. Each stage has its own
            // catch, and both rethrow as AbortException.
            fileName = string.Empty;
            string tempZipFile = Path.GetTempFileName();

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // Here the read/write limit is 30 seconds and the whole-request limit is 40
                // seconds, both shorter than the 60 seconds in MakeWebRequest.
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows CE)";
                request.Accept = @"application/xml,*/*;q=0.8";
                request.ReadWriteTimeout = 30000;
                request.Timeout = 40000;
                request.KeepAlive = true;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // XElement.Load reads the whole reply, and the root's text is decoded from
                        // base64 in one piece. Unlike ExtractByteData, neither the root's name nor
                        // the failure marker is checked.
                        XElement element = XElement.Load(response.GetResponseStream());
                        File.WriteAllBytes(tempZipFile, Convert.FromBase64String(element.Value));
                    }

                    response.Close();
                }
            }
            catch (Exception exc)
            {
                fileName = string.Empty;

                // The temp zip is removed before rethrowing; whether it is logged depends on
                // logOnException, and nothing is shown.
                File.Delete(tempZipFile);
                if (logOnException)
                    CxCommon.HandleErrorSilent(this, exc);

                throw new CxCommon.AbortException("web");
            }

            string tempZipPath;
            tempZipPath = Path.GetTempFileName();

            try
            {
                File.Delete(tempZipPath);
                Directory.CreateDirectory(tempZipPath);

                List<string> astrEntries = new List<string>();

                CxZip.DoUnzip(tempZipFile, tempZipPath, mandatConfigData.Password, out astrEntries);
                // The zip is deleted right after extraction; on success the directory stays,
                // because the returned entry lives inside it.
                File.Delete(tempZipFile);

                if (1 == astrEntries.Count)
                {
                    fileName = astrEntries.ElementAt(0);
                    return true;
                }
            }
            catch (Exception exc)
            {
                fileName = string.Empty;

                File.Delete(tempZipFile);
                // The recursive delete removes the directory together with whatever was extracted
                // before the failure.
                Directory.Delete(tempZipPath, true);

                if (exc is ZipException && exc.Message.StartsWith("Invalid password"))
                {
                    CxCommon.ShowError("Falsches Passwort!\n\n" + errorInfo);

                    throw new CxCommon.AbortException("password");
                }
                else
                {
                    CxCommon.HandleErrorSilent(this, exc);

                    throw new CxCommon.AbortException("zip");
                }
            }

            // Reached when the archive does not hold exactly one entry; fileName is then empty.
            return false;
        }

        /*************************************************************************/
        /*************************************************************************/
        public static bool IsNetworkAvailable()
        {
            // True when the OS reports a network and at least one interface is up and is not
            // loopback, tunnel, the Microsoft Loopback Adapter, or named or described as virtual.
            // A NetworkInformationException is passed to CxCommon.ShowError and gives false.
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                    return false;

                foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (netInterface.OperationalStatus == OperationalStatus.Up &&
                        netInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                        netInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                        (netInterface.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0) &&
                        (netInterface.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0) &&
                        (!netInterface.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
            }
            catch (NetworkInformationException ex)
            {
                CxCommon.ShowError(ex.Message);
            }

            return false;
        }
    }

    #endregion
}
