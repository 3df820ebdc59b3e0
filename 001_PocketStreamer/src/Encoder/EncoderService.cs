/*
 * Client proxy for a remote encoder's SOAP endpoint. It exposes two parameterless RPC-style
 * operations, Start and Stop, each as a blocking call and as a Begin/End pair for the asynchronous
 * pattern. Every method passes the operation name and an empty argument array to the
 * SoapHttpClientProtocol base, and neither operation returns data.
 */
namespace PocketStreamer.Encoder {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EncoderBinding", Namespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer/StreamerServer%2C%20Version%3D1.0." +
        "1563.28347%2C%20Culture%3Dneutral%2C%20PublicKeyToken%3Dnull")]
    public class EncoderService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sets a fixed default endpoint. Assign Url afterwards, before any call, to reach a
        /// different host.
        /// </summary>
        public EncoderService() {
            this.Url = "http://192.168.254.2:9000/Encoder.soap";
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Encoder/StreamerServer#St" +
            "art", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Encoder/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Encoder/StreamerServer" +
            "")]
        public void Start() {
            // Blocks until the server replies. A connection failure surfaces as a WebException and
            // a server-side fault as a SoapException.
            this.Invoke("Start", new object[0]);
        }
        
        /// <summary>
        /// Returns at once. The callback runs when the reply arrives, and the call is only
        /// completed by passing the returned IAsyncResult to EndStart.
        /// </summary>
        public System.IAsyncResult BeginStart(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Start", new object[0], callback, asyncState);
        }

        public void EndStart(System.IAsyncResult asyncResult) {
            // Waits for the call begun by BeginStart if it has not finished yet, and rethrows any
            // failure that call met.
            this.EndInvoke(asyncResult);
        }

        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Encoder/StreamerServer#St" +
            "op", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Encoder/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Encoder/StreamerServer" +
            "")]
        public void Stop() {
            this.Invoke("Stop", new object[0]);
        }

        public System.IAsyncResult BeginStop(System.AsyncCallback callback, object asyncState) {
            // Follows the same Begin/End pattern as Start; the IAsyncResult returned here must be
            // handed to EndStop.
            return this.BeginInvoke("Stop", new object[0], callback, asyncState);
        }

        public void EndStop(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}
