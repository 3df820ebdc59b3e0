/*
 * Client proxy for a remote library SOAP endpoint offering two RPC-style queries, each as a
 * blocking call and as a Begin/End asynchronous pair. GetLibrary takes no arguments and returns
 * the whole library as one string, which LibraryForm parses as XML. GetAlbumArt sends a title and
 * returns a string. Each method hands the operation name and positional arguments to the
 * SoapHttpClientProtocol base, then takes the first element of the returned object array as the
 * string result.
 */
namespace PocketStreamer.Library {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LibraryBinding", Namespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer/StreamerServer%2C%20Version%3D1.0." +
        "1562.31733%2C%20Culture%3Dneutral%2C%20PublicKeyToken%3Dnull")]
    public class LibraryService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public LibraryService() {
            // Default endpoint only. LibraryForm overwrites Url with one built from its configured
            // host and port 9000 before it calls GetLibrary.
            this.Url = "http://192.168.254.2:9000/Library.soap";
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Library/StreamerServer#Ge" +
            "tLibrary", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Library/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Library/StreamerServer" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string GetLibrary() {
            // Invoke returns the decoded return values as an array. With RPC encoding this
            // operation has a single return value, which is read from index 0.
            object[] results = this.Invoke("GetLibrary", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetLibrary(System.AsyncCallback callback, object asyncState) {
            // Returns at once. The string result is only available from EndGetLibrary once the
            // reply has arrived.
            return this.BeginInvoke("GetLibrary", new object[0], callback, asyncState);
        }
        
        public string EndGetLibrary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Library/StreamerServer#Ge" +
            "tAlbumArt", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Library/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Library/StreamerServer" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string GetAlbumArt(string title) {
            // The title is the operation's only parameter and is passed positionally in the
            // argument array.
            object[] results = this.Invoke("GetAlbumArt", new object[] {
                        title});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetAlbumArt(string title, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAlbumArt", new object[] {
                        title}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun by BeginGetAlbumArt and must receive that call's IAsyncResult. It
        /// rethrows any failure and otherwise returns the single string result.
        /// </summary>
        public string EndGetAlbumArt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
