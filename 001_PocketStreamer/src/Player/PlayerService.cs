/*
 * Client proxy for a remote player SOAP endpoint. It offers five operations that each take one
 * name string to start playback, five parameterless controls (Play, Stop, Pause, NextTrack,
 * PreviousTrack), and two queries returning the current playlist as a string array and the current
 * track as a string. Each is available as a blocking call and as a Begin/End asynchronous pair.
 * Every method forwards the operation name and positional arguments to the SoapHttpClientProtocol
 * base. Blocking calls throw WebException when the server cannot be reached and SoapException when
 * it returns a fault; LibraryForm catches these two separately.
 */
namespace PocketStreamer.Player {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PlayerBinding", Namespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer/StreamerServer%2C%20Version%3D1.0." +
        "1590.21437%2C%20Culture%3Dneutral%2C%20PublicKeyToken%3Dnull")]
    public class PlayerService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public PlayerService() {
            // Default endpoint only. LibraryForm replaces Url with one built from its configured
            // host and port 9000 before each call.
            this.Url = "http://192.168.254.2:9000/Player.soap";
        }
        
        /// <summary>
        /// RPC-style binding. The SOAP action ends in the operation name, and the request and
        /// response namespaces given here must match the ones the server expects.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pl" +
            "ayArtist", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void PlayArtist(string artist) {
            // LibraryForm passes the artist node's displayed text here, which is "Unknown" when
            // the library gave an empty name.
            this.Invoke("PlayArtist", new object[] {
                        artist});
        }
        
        public System.IAsyncResult BeginPlayArtist(string artist, System.AsyncCallback callback, object asyncState) {
            // Returns at once. The callback runs when the reply arrives, and EndPlayArtist must
            // then be called with the returned IAsyncResult to finish the call and surface any
            // failure.
            return this.BeginInvoke("PlayArtist", new object[] {
                        artist}, callback, asyncState);
        }
        
        public void EndPlayArtist(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pl" +
            "ayAlbum", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void PlayAlbum(string album) {
            // Only the album title string is sent; the artist it sits under in the tree is not
            // part of the request.
            this.Invoke("PlayAlbum", new object[] {
                        album});
        }
        
        public System.IAsyncResult BeginPlayAlbum(string album, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PlayAlbum", new object[] {
                        album}, callback, asyncState);
        }
        
        public void EndPlayAlbum(System.IAsyncResult asyncResult) {
            // Completes a BeginPlayAlbum call. There is no result to return, but any transport
            // error or server fault is rethrown here.
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pl" +
            "ayTrack", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void PlayTrack(string title) {
            // The single argument is a title string passed positionally. A void operation discards
            // whatever array Invoke returns.
            this.Invoke("PlayTrack", new object[] {
                        title});
        }
        
        public System.IAsyncResult BeginPlayTrack(string title, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PlayTrack", new object[] {
                        title}, callback, asyncState);
        }
        
        public void EndPlayTrack(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pl" +
            "ayPlaylist", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void PlayPlaylist(string playlistName) {
            // LibraryForm passes the playlist node's displayed name, taken from the name attribute
            // of a playlist element.
            this.Invoke("PlayPlaylist", new object[] {
                        playlistName});
        }
        
        public System.IAsyncResult BeginPlayPlaylist(string playlistName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PlayPlaylist", new object[] {
                        playlistName}, callback, asyncState);
        }
        
        public void EndPlayPlaylist(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pl" +
            "ayRadioStation", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void PlayRadioStation(string stationName) {
            // LibraryForm passes the radio station node's displayed name, taken from the name
            // attribute of a radiostation element.
            this.Invoke("PlayRadioStation", new object[] {
                        stationName});
        }
        
        public System.IAsyncResult BeginPlayRadioStation(string stationName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PlayRadioStation", new object[] {
                        stationName}, callback, asyncState);
        }
        
        public void EndPlayRadioStation(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Unlike the five named Play operations above, this one sends no argument, so it names
        /// nothing to play.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Play", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer")]
        public void Play() {
            // An empty argument array is used because the operation has no parameters.
            this.Invoke("Play", new object[0]);
        }
        
        public System.IAsyncResult BeginPlay(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Play", new object[0], callback, asyncState);
        }
        
        public void EndPlay(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#St" +
            "op", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void Stop() {
            // Like Pause, NextTrack and PreviousTrack, this sends no arguments and returns
            // nothing. Only its operation name and SOAP action differ.
            this.Invoke("Stop", new object[0]);
        }
        
        public System.IAsyncResult BeginStop(System.AsyncCallback callback, object asyncState) {
            // The asynchronous form must be completed with EndStop, which rethrows any failure the
            // call met.
            return this.BeginInvoke("Stop", new object[0], callback, asyncState);
        }
        
        public void EndStop(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pa" +
            "use", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void Pause() {
            // A blocking call, so the caller waits until the server answers or the request fails.
            this.Invoke("Pause", new object[0]);
        }
        
        public System.IAsyncResult BeginPause(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Pause", new object[0], callback, asyncState);
        }
        
        public void EndPause(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Ne" +
            "xtTrack", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void NextTrack() {
            // A parameterless transport control sent with an empty argument array.
            this.Invoke("NextTrack", new object[0]);
        }
        
        public System.IAsyncResult BeginNextTrack(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("NextTrack", new object[0], callback, asyncState);
        }
        
        public void EndNextTrack(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Pr" +
            "eviousTrack", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        public void PreviousTrack() {
            // A parameterless transport control sent with an empty argument array.
            this.Invoke("PreviousTrack", new object[0]);
        }
        
        public System.IAsyncResult BeginPreviousTrack(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PreviousTrack", new object[0], callback, asyncState);
        }
        
        public void EndPreviousTrack(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Ge" +
            "tCurrentPlayList", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string[] GetCurrentPlayList() {
            // The single return value is deserialized as a SOAP array and read from index 0 as
            // string[], matching this method's declared return type.
            object[] results = this.Invoke("GetCurrentPlayList", new object[0]);
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetCurrentPlayList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCurrentPlayList", new object[0], callback, asyncState);
        }
        
        public string[] EndGetCurrentPlayList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Completes a BeginGetCurrentPlayList call and returns the same string array the
            // blocking form would.
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer#Ge" +
            "tCurrentTrack", RequestNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer", ResponseNamespace="http://schemas.microsoft.com/clr/nsassem/StreamerServer.Player/StreamerServer" +
            "")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string GetCurrentTrack() {
            // Returns the first and only element of the result array as a string.
            object[] results = this.Invoke("GetCurrentTrack", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCurrentTrack(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCurrentTrack", new object[0], callback, asyncState);
        }
        
        public string EndGetCurrentTrack(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Completes a BeginGetCurrentTrack call and returns its single string result,
            // rethrowing any failure.
            return ((string)(results[0]));
        }
    }
}
