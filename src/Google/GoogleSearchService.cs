using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Google {
    /// <summary>
    /// SOAP client proxy for the search service (RPC/encoded, namespace urn:GoogleSearch). The
    /// address comes from the appSettings key "WebSearchAssistant.Google.GoogleSearchService" when
    /// the program's .config sets one, else it is the service's own.
    /// </summary>
    [WebServiceBindingAttribute(Name="GoogleSearchBinding", Namespace="urn:GoogleSearch")]
    public class GoogleSearchService : SoapHttpClientProtocol {

        private static string urlSetting;

        /// <summary>
        /// The setting is read before the first client is made: under Mono, making one hands the
        /// configuration to System.Web's, which in an application domain of a host's (a test
        /// runner's) no longer holds the program's appSettings.
        /// </summary>
        static GoogleSearchService() {
            urlSetting = ConfigurationManager.AppSettings["WebSearchAssistant.Google.GoogleSearchService"];
        }

        public GoogleSearchService() {
            if (urlSetting != null) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://api.google.com/search/beta2";
            }
        }

        [SoapRpcMethodAttribute("urn:GoogleSearchAction", RequestNamespace="urn:GoogleSearch", ResponseNamespace="urn:GoogleSearch")]
        [return: SoapElementAttribute("return")]
        public GoogleSearchResult doGoogleSearch(string key, string q, int start, int maxResults, bool filter, string restrict, bool safeSearch, string lr, string ie, string oe) {
            object[] results = this.Invoke("doGoogleSearch", new object[] {key, q, start, maxResults, filter, restrict, safeSearch, lr, ie, oe});
            return ((GoogleSearchResult)(results[0]));
        }

        public System.IAsyncResult BegindoGoogleSearch(string key, string q, int start, int maxResults, bool filter, string restrict, bool safeSearch, string lr, string ie, string oe, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("doGoogleSearch", new object[] {key, q, start, maxResults, filter, restrict, safeSearch, lr, ie, oe}, callback, asyncState);
        }

        public GoogleSearchResult EnddoGoogleSearch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GoogleSearchResult)(results[0]));
        }

        [SoapRpcMethodAttribute("urn:GoogleSearchAction", RequestNamespace="urn:GoogleSearch", ResponseNamespace="urn:GoogleSearch")]
        [return: SoapElementAttribute("return")]
        public string doSpellingSuggestion(string key, string phrase) {
            object[] results = this.Invoke("doSpellingSuggestion", new object[] {key, phrase});
            return ((string)(results[0]));
        }

        public System.IAsyncResult BegindoSpellingSuggestion(string key, string phrase, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("doSpellingSuggestion", new object[] {key, phrase}, callback, asyncState);
        }

        public string EnddoSpellingSuggestion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
