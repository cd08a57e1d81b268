// Stand-in for android.webkit (Mono.Android): a WebView without a renderer. LoadUrl fetches the
// page over HTTP and records it, calls the WebViewClient hooks, and with JavaScript on calls
// WebChromeClient.OnJsAlert for each alert('...') in the page's scripts; LoadDataWithBaseURL
// records the HTML. The screen shows the URL and the page's text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Views;
using StandIn;

namespace Android.Webkit
{
    public class WebView : View
    {
        string url, html, error;
        bool loading;
        WebViewClient client;
        WebChromeClient chrome;
        WebSettings settings;

        public WebSettings Settings => settings ??= new WebSettings.Impl();

        public void LoadUrl(string url)
        {
            this.url = url;
            html = error = null;
            loading = true;
            UiLoop.Post(() => client?.OnPageStarted(this, url, null));
            Io.Fetch(url, (body, err) =>
            {
                if (this.url != url) return;
                loading = false;
                if (body == null)
                {
                    error = err;
                    // Every failed fetch reports HostLookup, whatever the cause; Android passes an
                    // error code that fits the failure.
                    client?.OnReceivedError(this, ClientError.HostLookup, err, url);
                }
                else
                {
                    html = Encoding.UTF8.GetString(body);
                    if (Settings.JavaScriptEnabled) Alerts(html);
                }
                client?.OnPageFinished(this, url);
            });
        }

        /// <summary>
        /// mimeType, encoding and historyUrl are ignored, and the data is always kept as HTML;
        /// Android renders it according to mimeType.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            url = baseUrl ?? "about:blank";
            html = data;
            error = null;
            loading = false;
            UiLoop.Post(() => { client?.OnPageStarted(this, url, null); client?.OnPageFinished(this, url); });
        }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void SetWebChromeClient(WebChromeClient client) => chrome = client;

        /// <summary>alert('...') and alert("...") in the page's scripts, in order; unanswered ones get the default dialog.</summary>
        void Alerts(string page)
        {
            foreach (Match s in Regex.Matches(page, @"<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                foreach (Match m in Regex.Matches(s.Groups[1].Value, @"\balert\s*\(\s*(['""])((?:\\.|(?!\1).)*)\1\s*\)"))
                {
                    string msg = Regex.Replace(m.Groups[2].Value, @"\\(.)", x => x.Groups[1].Value == "n" ? "\n" : x.Groups[1].Value);
                    if (chrome == null || !chrome.OnJsAlert(this, url, msg, new JsResult()))
                        new Android.App.AlertDialog.Builder(context).SetMessage(msg).SetPositiveButton("OK", null).Show();
                }
        }

        internal string Describe()
        {
            var p = new List<string> { "url=" + (url ?? "(none)") };
            if (loading) p.Add("(loading)");
            if (error != null) p.Add("error=" + error);
            if (html != null)
            {
                string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
                text = string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                p.Add("\"" + (text.Length > 300 ? text.Substring(0, 300) + "..." : text) + "\"");
            }
            return string.Join(" ", p);
        }
    }

    public abstract class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }

        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }

        public bool UseWideViewPort { get; set; }

        /// <summary>
        /// The argument is ignored here; Android records whether the view supports zoom.
        /// </summary>
        public void SetSupportZoom(bool support) { }

        internal sealed class Impl : WebSettings { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;
    }

    public class JsResult : Java.Lang.Object
    {
        internal bool confirmed;

        internal JsResult() { }

        public void Confirm() => confirmed = true;
    }

    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// Only these extensions are known, so any other gives null from GetMimeTypeFromExtension;
        /// Android's table is far larger.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
            ["webp"] = "image/webp", ["pdf"] = "application/pdf", ["apk"] = "application/vnd.android.package-archive",
            ["htm"] = "text/html", ["html"] = "text/html", ["txt"] = "text/plain", ["mp4"] = "video/mp4",
        };

        MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension of the URL's last path segment ("" when none), as Android finds it.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            url = url.Split('#')[0].Split('?')[0];
            string name = url.Substring(url.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot >= 0 && Regex.IsMatch(name, @"^[a-zA-Z_0-9.\-()%]+$") ? name.Substring(dot + 1) : "";
        }

        public string GetMimeTypeFromExtension(string extension) => extension != null && types.TryGetValue(extension.ToLowerInvariant(), out var t) ? t : null;
    }
}
