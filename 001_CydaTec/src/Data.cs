/*
 * Wraps a set of HTTP GET endpoints behind static methods that each build a query address, fetch
 * the body synchronously as UTF-8, and return a string array, a single string, or a trimmed JSON
 * fragment for the caller to parse. The static mode field picks between two base addresses for
 * most calls, and also chooses the analytics id and two download links. Some methods always use
 * the first address. Course list and course type calls base64-decode and gunzip their body through
 * decompress before the text is trimmed. Nearly every method catches all exceptions and returns an
 * error value instead of throwing, so callers must inspect what comes back.
 */
using System;
using System.Net;
using System.IO;
using System.Web;
using System.Text;
using Android.App;
using Newtonsoft.Json;
using Android.Preferences;
using Android.Content;
using Android.Net;
using CydaTec.Helpers;

namespace CydaTec
{
	/// <summary>
	/// Every member the methods use is static, so calls go through the type itself and the empty
	/// constructor sets nothing up.
	/// </summary>
	public class Data
	{
		public string domainName = "http://api.example/CydaTecWebApi/";
		public static string logStringCache = "";
		/// <summary>
		/// One tracker is shared by the whole process; only the failure path of accountCheck
		/// reports through it.
		/// </summary>
		static GoogleAnalyticsTracker ga = new GoogleAnalyticsTracker ();
		/// <summary>
		/// prefs and userName are written only in the catch block of accountCheck, so they hold the
		/// values from the last failed account check.
		/// </summary>
		private static ISharedPreferences prefs;
		private static string userName = String.Empty;
		/// <summary>
		/// A value of 1 selects the first base address in every method that branches on mode; any
		/// other value selects the alternate address.
		/// </summary>
		public static int mode = 1;
		/// <summary>
		/// This runs once when the type is initialized. mode's initializer comes earlier in the
		/// text, so mode already holds 1 at that point and GAID takes the mode-1 id. GAID keeps
		/// that value if mode is reassigned later, unlike getGAID, which rereads mode on every
		/// call.
		/// </summary>
		public static string GAID = getGAID();
		/// <summary>
		/// Thread-static, so each thread keeps its own copy and calls on different threads do not
		/// overwrite each other's address between building it and creating the request. Every
		/// method assigns it before reading it, so its initial value is never relied on.
		/// </summary>
		[ThreadStatic] private static string url = String.Empty;

		public Data ()
		{
		}

		/// <summary>
		/// Sends the account id, password and device IMEI as query parameters and expects a JSON
		/// string array back. Unlike the other array methods, a failure returns null rather than an
		/// error message. The exception is also reported to analytics along with the stored user
		/// name, so act must be an activity that can supply default shared preferences.
		/// </summary>
		public static string[] accountCheck(string country, string account, string password, string imei, Activity act)
		{
			string[] ret = null;


			try {

				if(mode == 1)
				{
					// Account and password are URL-encoded because they can hold reserved
					// characters such as & or +; country and imei go in verbatim and must already
					// be URL-safe.
					url = String.Format("http://api.example/CydaTecWebApi/api/AccountCheck/?country={0}&id={1}&text={2}&imei={3}", country,  HttpUtility.UrlEncode(account), HttpUtility.UrlEncode(password), imei);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/AccountCheck/?country={0}&id={1}&text={2}&imei={3}", country,  HttpUtility.UrlEncode(account), HttpUtility.UrlEncode(password), imei);
				}
			
				WebRequest request = WebRequest.Create(url);
				// GetResponse blocks the calling thread until the server answers, and throws for
				// connection failures or error status codes, which drops straight into the catch
				// block.
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));

				string content = streamReader.ReadToEnd();

				// Trim removes surrounding whitespace before parsing. A body that is not a JSON
				// array of strings makes DeserializeObject throw, which is handled below.
				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());

			} catch (Exception e) {

				// The stored UserName is read again on each failure; a missing key yields null,
				// which is handed to the tracker as is.
				prefs = PreferenceManager.GetDefaultSharedPreferences(act);
				userName = prefs.GetString ("UserName", null);
				ga.exceptionTracking(act, "WebApi/AccountCheck", userName, e.Message, true);


			}

			return ret;


		}

		/// <summary>
		/// Requests password retrieval for a login id and email; the country argument is sent under
		/// the query key company. On success it returns the server's string array; on failure, a
		/// one-element array holding the exception message.
		/// </summary>
		public static string[] pwRetrive(string country, string loginID, string email)
		{
			string[] ret = null;


			try {

				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/PWRetrive/?company={0}&loginID={1}&email={2}", country,  HttpUtility.UrlEncode(loginID), HttpUtility.UrlEncode(email));
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/PWRetrive/?company={0}&loginID={1}&email={2}", country,  HttpUtility.UrlEncode(loginID), HttpUtility.UrlEncode(email));
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));

				string content = streamReader.ReadToEnd();

				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());

			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}

		/// <summary>
		/// Always calls the first base address, whatever mode holds. The body has every backslash
		/// deleted, then is cut starting at the first brace and wrapped in square brackets so the
		/// caller gets array-shaped text. If no brace is found the unescaped text is returned as
		/// is; if the request fails, the empty string is returned.
		/// </summary>
		public static string getProductLine(string country)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/ProductLine/?country={0}", country);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				ret = streamReader.ReadToEnd();
				
				
				// Deleting backslashes turns escaped JSON inside a JSON string back into plain
				// JSON: "{\"a\":1}" becomes "{"a":1}".
				ret = ret.Replace("\\", "");
				
				int fisrt = ret.IndexOf('{');
				int last = ret.LastIndexOf('}');
				
				// IndexOf and LastIndexOf return -1 when the character is absent, and then the
				// text is returned without bracket wrapping.
				if(fisrt >= 0 && last >= 0)
				{
					ret = "[" + ret.Substring(fisrt, last) + "]";
				}
				
				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}
		
		/// <summary>
		/// Uses the same request and trimming steps as getProductLine, for the products under one
		/// second-level id; ProductLevel2Id is inserted unencoded.
		/// </summary>
		public static string getProductList(string country, string ProductLevel2Id)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/ProductList/?country={0}&ProductLevel2Id={1}", country, ProductLevel2Id);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				ret = streamReader.ReadToEnd();
				
				
				ret = ret.Replace("\\", "");
				
				int fisrt = ret.IndexOf('{');
				int last = ret.LastIndexOf('}');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = "[" + ret.Substring(fisrt, last) + "]";
				}

				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}
		
		/// <summary>
		/// Has the same shape as getProductLine, for a keyword search. keyword is inserted without
		/// URL encoding, so callers must pass it already encoded.
		/// </summary>
		public static string getProductSearchResult(string country, string keyword, int index)
		{			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/ProductSearch/?country={0}&keyword={1}&index={2}", country, keyword, index);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				ret = streamReader.ReadToEnd();
				
				
				ret = ret.Replace("\\", "");
				
				int fisrt = ret.IndexOf('{');
				int last = ret.LastIndexOf('}');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = "[" + ret.Substring(fisrt, last) + "]";
				}

				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
		}
		
		/// <summary>
		/// Fetches an HTML fragment for one product. JSON escapes are undone and anything outside
		/// the outermost angle brackets is dropped; if no '&lt;' or '&gt;' is present, the
		/// unescaped body is returned.
		/// </summary>
		public static string getProductContentIntro(string country, string ProductHashedId, string type)
		{			
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/ProductContentIntro/?country={0}&ProductHashedId={1}&type={2}", country, ProductHashedId, type);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				// These patterns match the two-character text sequences backslash-r, backslash-n
				// and backslash-t, not real control characters, and delete them. Only afterwards
				// is backslash-quote turned into a plain quote.
				ret = ret.Replace("\\r", "");
				ret = ret.Replace("\\n", "");
				ret = ret.Replace("\\t", "");
				ret = ret.Replace("\\\"", "\"");
				
				int fisrt = ret.IndexOf('<');
				int last = ret.LastIndexOf('>');
				
				if(fisrt >= 0 && last >= 0)
				{
					// Keeps the span from the first '<' through the last '>' inclusive, which also
					// drops the JSON string's enclosing quotes. Example: in "<p>a</p>", fisrt is 1
					// and last is 8, so length 8 - 1 + 1 = 8 yields <p>a</p>.
					ret = ret.Substring(fisrt, last-fisrt+1);
				}
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
		}
		
		/// <summary>
		/// Fetches picture data for one product on the first base address. Every backslash is
		/// removed and the text is cut starting at the first '['.
		/// </summary>
		public static string getProductContentPic(string country, string ProductHashedId, string type)
		{			
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {

				string url_ = String.Format("http://api.example/CydaTecWebApi/api/ProductContentPic/?country={0}&ProductHashedId={1}&type={2}", country, ProductHashedId, type);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				
				ret = ret.Replace("\\", "");
				
				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = ret.Substring(fisrt, last);
				}
				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
		}
		
		/// <summary>
		/// Fetches specification data for a product. It unescapes less aggressively than the other
		/// product calls and keeps single backslashes that still escape newlines and quotes inside
		/// nested strings.
		/// </summary>
		public static string getProductContentSpec(string country, string ProductHashedId)
		{		
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/ProductContentSpec/?country={0}&ProductHashedId={1}", country, ProductHashedId);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				// The order matters here. A backslash-backslash-backslash-quote sequence first
				// loses its last escape, leaving two backslashes and a quote, and the third
				// replacement then reduces that to backslash-quote, so one level of escaping
				// survives.
				ret = ret.Replace("\\\"", "\"");
				ret = ret.Replace("\\\\n", "\\n");
				ret = ret.Replace("\\\\\"", "\\\"");
				
				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = ret.Substring(fisrt, last);
				}
			

				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
		}
		
		/// <summary>
		/// Sends a serial number and a check number with the session key, and neither is
		/// URL-encoded. Returns the server's string array, or a one-element array holding the
		/// exception message.
		/// </summary>
		public static string[] snCheck(string country, string sn, string cn, string sessionKey)
		{
			string[] ret = null;
			
			try {

				if(mode == 1)
				{				
					url = String.Format("http://api.example/CydaTecWebApi/api/SnCheck/?country={0}&serialNo={1}&checkNo={2}&sessionKey={3}", country,  sn, cn, sessionKey);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/SnCheck/?country={0}&serialNo={1}&checkNo={2}&sessionKey={3}", country,  sn, cn, sessionKey);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}

		/// <summary>
		/// Returns contact strings for a country, or a one-element array with the error message on
		/// failure.
		/// </summary>
		public static string[] getCountryContact(string country)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/CountryContact/?country={0}", country);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/CountryContact/?country={0}", country);
				}
				
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());
				
				
			} catch (Exception e) {
				
			        ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}

		/// <summary>
		/// Submits a support request through GET query parameters. subject and content are
		/// URL-encoded because they are free text; sessionKey and typeGuid go in verbatim. The
		/// local variable is named content_ so it does not clash with the content parameter.
		/// </summary>
		public static string[] insertSupport (string sessionKey, string typeGuid, string subject, string content)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/Support/?sessionKey={0}&typeGuid={1}&subject={2}&content={3}", sessionKey, typeGuid, HttpUtility.UrlEncode(subject), HttpUtility.UrlEncode(content));
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/Support/?sessionKey={0}&typeGuid={1}&subject={2}&content={3}", sessionKey, typeGuid, HttpUtility.UrlEncode(subject), HttpUtility.UrlEncode(content));
				}
				
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content_ = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content_.Trim());
				
				
			} catch (Exception e) {
				
			    ret = new string[] { e.Message };
				
			}
			
			return ret;

		}

		/// <summary>
		/// Uses the same endpoint as insertSupport but sends only the session key. Its failure
		/// shape differs from the sibling methods: index 0 is null and index 1 holds the message,
		/// so callers can test element 0 for null to detect the error.
		/// </summary>
		public static string[] getSupportType (string sessionKey)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/Support/?sessionKey={0}", sessionKey);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/Support/?sessionKey={0}", sessionKey);
				}
				
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());
				
				
			} catch (Exception e) {
				
			    ret = new string[] { null, e.Message };
				
			}
			
			return ret;
			
		}

		#region -- Course --

		/// <summary>
		/// Fetches the course list, which arrives as a JSON string containing base64 of a
		/// length-prefixed gzip payload. The enclosing quotes are stripped, the payload is
		/// decompressed, escapes and entities are cleaned up, and the text is cut starting at the
		/// first '['. If decompress throws, ret still holds the raw body read before the call, and
		/// that is what is returned.
		/// </summary>
		public static string getCourse(string sessionKey, int versionCode)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/CourseList/?sessionKey={0}&versionCode={1}", sessionKey, versionCode);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/CourseList/?sessionKey={0}&versionCode={1}", sessionKey, versionCode);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				// Substring(1, Length - 2) removes exactly the first and last characters, the JSON
				// quotes: "QUJD", of length 6, becomes QUJD. A body shorter than two characters
				// makes Substring throw, which the catch block handles.
				ret = decompress(ret.Substring(1, ret.Length - 2));
				
				// Removes backslashes, renames @url keys to url, and turns the HTML entity &amp;
				// back into &, in that order.
				ret = ret.Replace("\\", "").Replace("@url", "url").Replace("&amp;", "&");
				
				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = ret.Substring(fisrt, last + 1);
				}

				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}

		/// <summary>
		/// Looks up the course list by pkey instead of a session key, always on the first base
		/// address. The body is not compressed, so only backslashes are removed before trimming. It
		/// uses the same "data": fallback as the category form of getCourse.
		/// </summary>
		public static string getCourseAcc(string pkey)
		{

			string ret_string = String.Empty;
			string ret = String.Empty;

			try {
				


				string url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseListAcc/?pkey={0}", pkey);

				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();

				ret = ret.Replace("\\", "");

				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = ret.Substring(fisrt, last);
				}
				else if(ret.IndexOf("\"data\":") >= 0)
				{
					fisrt = ret.IndexOf("{\"id");
					last = ret.LastIndexOf("}}}");

					if(fisrt >= 0 && last >= 0)
					{
						ret = "[" + ret.Substring(fisrt, last-fisrt+1) + "]";
					}
				}
				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
			
		}

		public static string getCourse(string sessionKey, string categoryId, int versionCode)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = null;
				
				if(mode == 1)
				{
					url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseList/?sessionKey={0}&category={1}&versionCode={2}", sessionKey, categoryId, versionCode);
				}
				else
				{
					url_ = String.Format("http://test.example/cydatec/api/CourseList/?sessionKey={0}&category={1}&versionCode={2}", sessionKey, categoryId, versionCode);
				}

				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();

				ret = ret.Substring(1, ret.Length - 2);				
				
				ret = decompress(ret);
				ret = ret.Replace("\\", "");

				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret =  ret.Substring(fisrt, last+1);
				}
				else if(ret.IndexOf("\"data\":") >= 0)
				{
					// The fallback keeps the text from the first {"id through the first brace of
					// the last }}} run, inclusive, and wraps it in square brackets so callers
					// still receive an array-shaped string.
					fisrt = ret.IndexOf("{\"id");
					last = ret.LastIndexOf("}}}");
					
					if(fisrt >= 0 && last >= 0)
					{
						ret = "[" + ret.Substring(fisrt, last-fisrt+1) + "]";
					}
				}
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}

		/// <summary>
		/// Category-filtered form of the pkey course lookup, with the same trimming and "data":
		/// fallback.
		/// </summary>
		public static string getCourseAcc(string pKey, string categoryId)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				

				string url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseListAcc/?pkey={0}&category={1}", pKey, categoryId);

				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				ret = ret.Replace("\\", "");

				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret = ret.Substring(fisrt, last);
				}
				else if(ret.IndexOf("\"data\":") >= 0)
				{
					fisrt = ret.IndexOf("{\"id");
					last = ret.LastIndexOf("}}}");
					
					if(fisrt >= 0 && last >= 0)
					{
						ret = "[" + ret.Substring(fisrt, last-fisrt+1) + "]";
					}
				}
				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}

		public static string getCourseContent(string sessionKey, string id)
		{

			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {
				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseContent/?sessionKey={0}&id={1}", sessionKey, id);
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();

				ret = ret.Replace("\\", "");
				ret = ret.Replace("@url", "url");
				
				int fisrt = ret.IndexOf('{');
				int last = ret.LastIndexOf('}');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret =  ret.Substring(fisrt, last);
				}

				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}

		/// <summary>
		/// The pkey-based twin of getCourseContent, with the same cleanup steps.
		/// </summary>
		public static string getCourseContentAcc(string pkey, string id)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {


				string url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseContentAcc/?pkey={0}&id={1}", pkey, id);

				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				ret = ret.Replace("\\", "");
				ret = ret.Replace("@url", "url");
				
				int fisrt = ret.IndexOf('{');
				int last = ret.LastIndexOf('}');
				
				if(fisrt >= 0 && last >= 0)
				{
					ret =  ret.Substring(fisrt, last);
				}
				
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}
		
		/// <summary>
		/// Fetches course categories, packed the same way as the course list. After decompression
		/// it removes every backslash and every @, then keeps exactly the span from the first '['
		/// through the last ']'.
		/// </summary>
		public static string getCourseType(string sessionKey, int versionCode)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {

				string url_ = null;
				
				if(mode == 1)
				{
					url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseTypeList/?sessionKey={0}&versionCode={1}", sessionKey, versionCode);
				}
				else
				{
					url_ = String.Format("http://test.example/cydatec/api/CourseTypeList/?sessionKey={0}&versionCode={1}", sessionKey, versionCode);
				}
				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				ret = decompress(ret.Substring(1, ret.Length - 2));
				
				ret = ret.Replace("\\", "");
				// This removes @ anywhere in the text, keys and values alike, which is broader
				// than the @url rename done in getCourse.
				ret = ret.Replace("@", "");

				int fisrt = ret.IndexOf('[');
				int last = ret.LastIndexOf(']');
				
				if(fisrt >= 0 && last >= 0)
				{
					// Example: in xx[{"a":1}]yy, fisrt is 2 and last is 10, so length 10 - 2 + 1 =
					// 9 keeps [{"a":1}].
					ret = ret.Substring(fisrt, last - fisrt+1);
				}
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}

		/// <summary>
		/// Uncompressed category lookup, always on the first base address; the single argument is
		/// sent as sessionKey. It extracts the object data and wraps it into an array-shaped
		/// string.
		/// </summary>
		public static string getCourseTypeAcc(string sessionKey)
		{
			
			string ret_string = String.Empty;
			string ret = String.Empty;
			
			try {


				string url_ = String.Format("http://api.example/CydaTecWebApi/api/CourseTypeListAcc/?sessionKey={0}", sessionKey);

				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				ret = streamReader.ReadToEnd();
				
				ret = ret.Replace("\\", "");
				ret = ret.Replace("@", "");

				// Steps back two characters from the first "id" to land on the {" that opens the
				// object holding it. If "id" is absent, IndexOf gives -1 and fisrt becomes -3; if
				// "id" sits at index 0 or 1, fisrt is also negative. In both cases the check below
				// leaves the text unwrapped.
				int fisrt = ret.IndexOf("id") - 2;
				int last = ret.LastIndexOf("}}}");
				
				if(fisrt >= 0 && last >= 0)
				{
					// Keeps the text from fisrt through the first brace of the last }}} run and
					// wraps it in square brackets.
					ret = "[" + ret.Substring(fisrt, last-fisrt+1) + "]";
				}
								
				
			} catch (Exception e) {
				
				ret_string = e.Message;
			}
			return ret;
			
		}
		#endregion

		#region -- News --
		/// <summary>
		/// Fetches the news list as a JSON string array; unlike most sibling methods, the body is
		/// parsed without Trim. On failure it returns a one-element array with the message.
		/// </summary>
		public static string[] newsList(string sessionKey)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/NewsShow/?sessionKey={0}", sessionKey);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/NewsShow/?sessionKey={0}", sessionKey);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content);
				
				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}


		/// <summary>
		/// Adds versionCode to the query and otherwise behaves like the single-argument newsList.
		/// </summary>
		public static string[] newsList(string sessionKey, int versionCode)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/NewsShow/?sessionKey={0}&versionCode={1}", sessionKey, versionCode);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/NewsShow/?sessionKey={0}&versionCode={1}", sessionKey, versionCode);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content);
				
				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}

		/// <summary>
		/// Fetches one news item selected by guid, trimming the body before parsing it.
		/// </summary>
		public static string[] newsContent(string sessionKey, string guid)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/NewsShow/?sessionKey={0}&guid={1}", sessionKey, guid);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/NewsShow/?sessionKey={0}&guid={1}", sessionKey, guid);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}

		/// <summary>
		/// The versionCode variant of newsContent, with the same parsing and error shape.
		/// </summary>
		public static string[] newsContent(string sessionKey, string guid, int versionCode)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/NewsShow/?sessionKey={0}&guid={1}&versionCode={2}", sessionKey, guid, versionCode);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/NewsShow/?sessionKey={0}&guid={1}&versionCode={2}", sessionKey, guid, versionCode);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();

				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());

				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
			
		}

		/// <summary>
		/// News lookup by guid that parses a JSON array of string arrays, always on the first base
		/// address. Any failure, including a malformed body, yields null because the catch block
		/// discards the exception.
		/// </summary>
		public static string[][] newsListAcc(string guid)
		{
			
			string[][] ret = null;
			
			try {

				
				string url_ = String.Format("http://api.example/CydaTecWebApi/api/NewsShowAcc/?guid={0}", guid);

				
				WebRequest request = WebRequest.Create(url_);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[][]>(content.Trim());
				
				
			} catch (Exception) {
				
			}
			
			return ret;
			
			
		}
		#endregion

		/// <summary>
		/// Calls the AGP endpoint with the session key and returns the server's string array, or a
		/// one-element array with the exception message.
		/// </summary>
		public static string[] AGP(string sessionKey)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/AGP/?sessionKey={0}", sessionKey);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/AGP/?sessionKey={0}", sessionKey);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();

				request = WebRequest.Create(url);
				stream = request.GetResponse().GetResponseStream();
				streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				content = streamReader.ReadToEnd();

				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
		}

		/// <summary>
		/// Queries a serial number for the session; the serial is inserted unencoded, and the error
		/// shape matches snCheck.
		/// </summary>
		public static string[] snQuery(string sn, string sessionKey)
		{
			
			string[] ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/SnQuery/?serialNo={0}&sessionKey={1}", sn, sessionKey);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/SnQuery/?serialNo={0}&sessionKey={1}", sn, sessionKey);
				}				
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string[]>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = new string[] { e.Message };
				
			}
			
			return ret;
			
		}


		#region -- account Controller --

		/// <summary>
		/// Sends text to the Process endpoint with the device IMEI and expects a single JSON string
		/// back; "abc" deserializes to abc. On failure, the exception message is returned in place
		/// of a result.
		/// </summary>
		public static string pwEncode(string imei, string text)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/Process/?imei={0}&text={1}", imei, HttpUtility.UrlEncode(text));
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/Process/?imei={0}&text={1}", imei, HttpUtility.UrlEncode(text));
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}


		/// <summary>
		/// Sends the same request as pwEncode, except that an empty x parameter is appended to the
		/// query.
		/// </summary>
		public static string pwDecode(string imei, string text)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/Process/?imei={0}&text={1}&x=", imei, HttpUtility.UrlEncode(text));
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/Process/?imei={0}&text={1}&x=", imei, HttpUtility.UrlEncode(text));
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}
		#endregion

		/// <summary>
		/// The version text is returned with every double quote removed rather than parsed as JSON,
		/// so "2.1" becomes 2.1. On failure, the exception message comes back in its place.
		/// </summary>
		public static string getGooglePlayAppVersion()
		{
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/GooglePlayAppVersion");
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/GooglePlayAppVersion");
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = content.Replace("\"", "");

				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}

		/// <summary>
		/// Looks up a country code and returns it as a parsed JSON string, or the exception message
		/// on failure.
		/// </summary>
		public static string getCountryCode(string country)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/CountryCode/?country={0}", country);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/CountryCode/?country={0}", country);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}

		/// <summary>
		/// Returns the registration account types for a country as one decoded string, leaving any
		/// further parsing to the caller.
		/// </summary>
		public static string getRegistrationAccountType(string countryCode)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/RegistrationAccountType/?country={0}", countryCode);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/RegistrationAccountType/?country={0}", countryCode);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}


		/// <summary>
		/// Returns the state list for a country as one decoded string, or the exception message on
		/// failure.
		/// </summary>
		public static string getState(string countryCode)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/StateList/?country={0}", countryCode);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/StateList/?country={0}", countryCode);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}

		/// <summary>
		/// Submits a dealer registration entirely as query parameters. Free-text fields are
		/// URL-encoded, while country, companyState and briveriaNews are inserted verbatim and must
		/// already be URL-safe. Returns the server's JSON string reply, or the exception message.
		/// </summary>
		public static string setDelear(string country, string VAT, string companyName, string companyState, string companyAddress, string contactFirstName, string contactLastName, string contactEmail, string contactPhone, string briveriaNews)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/Dealer/?country={0}&VAT={1}&companyName={2}&companyState={3}&companyAddress={4}&contactFirstName={5}&contactLastName={6}&contactEmail={7}&contactPhone={8}&briveriaNews={9}", country, HttpUtility.UrlEncode(VAT), HttpUtility.UrlEncode(companyName), companyState, HttpUtility.UrlEncode(companyAddress), HttpUtility.UrlEncode(contactFirstName), HttpUtility.UrlEncode(contactLastName), HttpUtility.UrlEncode(contactEmail), HttpUtility.UrlEncode(contactPhone), briveriaNews);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/Dealer/?country={0}&VAT={1}&companyName={2}&companyState={3}&companyAddress={4}&contactFirstName={5}&contactLastName={6}&contactEmail={7}&contactPhone={8}&briveriaNews={9}", country, HttpUtility.UrlEncode(VAT), HttpUtility.UrlEncode(companyName), companyState, HttpUtility.UrlEncode(companyAddress), HttpUtility.UrlEncode(contactFirstName), HttpUtility.UrlEncode(contactLastName), HttpUtility.UrlEncode(contactEmail), HttpUtility.UrlEncode(contactPhone), briveriaNews);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}

		/// <summary>
		/// The sales-contact counterpart of setDelear, without the VAT field; the same split
		/// between encoded and verbatim fields applies.
		/// </summary>
		public static string setSales(string country, string companyName, string companyState, string companyAddress, string salesFirstName, string salesLastName, string salesEmail, string salesPhone, string briveriaNews)
		{
			
			string ret = null;
			
			try {
				
				if(mode == 1)
				{
					url = String.Format("http://api.example/CydaTecWebApi/api/Sales/?country={0}&companyName={1}&companyState={2}&companyAddress={3}&salesFirstName={4}&salesLastName={5}&salesEmail={6}&salesPhone={7}&briveriaNews={8}", country, HttpUtility.UrlEncode(companyName), companyState, HttpUtility.UrlEncode(companyAddress), HttpUtility.UrlEncode(salesFirstName), HttpUtility.UrlEncode(salesLastName), HttpUtility.UrlEncode(salesEmail), HttpUtility.UrlEncode(salesPhone), briveriaNews);
				}
				else
				{
					url = String.Format("http://test.example/cydatec/api/Sales/?country={0}&companyName={1}&companyState={2}&companyAddress={3}&salesFirstName={4}&salesLastName={5}&salesEmail={6}&salesPhone={7}&briveriaNews={8}", country, HttpUtility.UrlEncode(companyName), companyState, HttpUtility.UrlEncode(companyAddress), HttpUtility.UrlEncode(salesFirstName), HttpUtility.UrlEncode(salesLastName), HttpUtility.UrlEncode(salesEmail), HttpUtility.UrlEncode(salesPhone), briveriaNews);
				}
				
				WebRequest request = WebRequest.Create(url);
				Stream stream = request.GetResponse().GetResponseStream();
				StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.GetEncoding("utf-8"));
				
				string content = streamReader.ReadToEnd();
				
				ret = JsonConvert.DeserializeObject<string>(content.Trim());
				
				
			} catch (Exception e) {
				
				ret = e.Message;
				
			}
			
			return ret;
			
		}

		/// <summary>
		/// Reverses the server's packing: the base64 text decodes to a 4-byte length prefix
		/// followed by a gzip stream, which inflates to exactly that many UTF-8 bytes. It throws on
		/// invalid base64, on fewer than four bytes, or if the stream ends early, and relies on the
		/// caller's catch block.
		/// </summary>
		public static string decompress(string compressedText)
		{
			byte[] bytes = System.Convert.FromBase64String(compressedText);
			
			using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
				// BitConverter reads the prefix in the machine's byte order. Example: prefix bytes
				// 0A 00 00 00 on a little-endian device give 10, so a 10-byte buffer is allocated.
				int dataLength = System.BitConverter.ToInt32(bytes, 0);
				// Only the bytes after the prefix are copied, so the gzip reader starts at the
				// gzip header.
				memoryStream.Write(bytes, 4, bytes.Length - 4);
				byte[] buffer = new byte[dataLength];
				// Rewinding after the write is required; otherwise the gzip stream would start
				// reading at the end and find no data.
				memoryStream.Position = 0;
				
				using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress)) {
					// ReadExactly keeps reading until the buffer is full, since a single read from
					// a gzip stream may return fewer bytes. It throws EndOfStreamException if the
					// data runs out first.
					gZipStream.ReadExactly(buffer, 0, buffer.Length);
				}
				
				var ret = System.Text.Encoding.UTF8.GetString(buffer);

				return ret;
			}
			

		}

		/// <summary>
		/// Rereads mode on each call and returns one of two analytics property ids, the first one
		/// for mode 1.
		/// </summary>
		public static string getGAID ()
		{
			if (mode.Equals (1)) {
				return "UA-XXXXXXXX-2";
			} else {
				return "UA-XXXXXXXX-1";
			}
		}

		/// <summary>
		/// Returns the download address of a separate reader package, chosen by mode.
		/// </summary>
		public static string getSNReaderApkUrl ()
		{
			
			if (mode.Equals (1)) {
				return "http://api.example/apk/com.briveria.advantage.sn.reader.apk";
			} else {
				return "http://test.example/cydatec/com.briveria.advantage.sn.reader.apk";
			}
		}

		/// <summary>
		/// The address ends with an empty session_guid parameter, so callers append the session id
		/// directly to it.
		/// </summary>
		public static string getDealRegistrationUrl()
		{
			if (mode.Equals (1)) {
				return "http://portal.example/aa/dr/dealRegistration.do?action=registerDeal&menuNo=4&ap=dr&form=RegisterDealForm&session_guid=";
			} else {
				return "http://devhost.example:8575/aa_dev/dr/dealRegistration.do?action=registerDeal&menuNo=4&ap=dr&form=RegisterDealForm&session_guid=";
			}
		}

		public static string FirstCharToUpper (string input)
		{
			return input;
		}
		
		/// <summary>
		/// Reports whether whichever network is active, not only Wi-Fi, exists and is available. No
		/// active network gives null and therefore false; act supplies the application context used
		/// to reach the connectivity service.
		/// </summary>
		public static bool checkNetwork(Activity act)
		{
			ConnectivityManager cm = (ConnectivityManager)act.ApplicationContext.GetSystemService(Android.App.Activity.ConnectivityService);
			NetworkInfo wifiInfo = cm.ActiveNetworkInfo;
			
			if(wifiInfo == null || !wifiInfo.IsAvailable)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Hands the serial number to CheckNumberHelper.genHH_CheckNumber together with three empty
		/// builders and returns its integer result; the starting value of -1 is always overwritten.
		/// Builder capacities are only initial sizes, so a serial longer than 12 characters is
		/// still passed whole.
		/// </summary>
		public static int checkNumber(string serialNo)
		{
			int ret = -1;

			string alias="";
			string key="";
			string serial="";
			System.Text.StringBuilder string_builder_SerialNo = new System.Text.StringBuilder(12);
			System.Text.StringBuilder string_builder_Alias = new System.Text.StringBuilder(3); //Alias
			System.Text.StringBuilder string_builder_Key = new System.Text.StringBuilder(4);   //KEY
			System.Text.StringBuilder string_builder_Serial = new System.Text.StringBuilder(4); //Serial Number

			// Append returns the same builder it was called on, so these assignments keep the same
			// instances. The alias, key and serial builders stay empty because they receive empty
			// strings.
			string_builder_SerialNo = string_builder_SerialNo.Append(serialNo);
			string_builder_Alias = string_builder_Alias.Append(alias);
			string_builder_Key = string_builder_Key.Append(key);
			string_builder_Serial = string_builder_Serial.Append(serial);
			
			ret = CheckNumberHelper.genHH_CheckNumber(string_builder_SerialNo, string_builder_Alias, 
			                                             string_builder_Key, string_builder_Serial);
			
			return ret;
		}
	}
}
