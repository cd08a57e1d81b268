// Stand-in of the company's web API: the endpoints under /CydaTecWebApi/api/ and /cydatec/api/, each reply
// computed from the query and the store, in the exact text the app's Data class parses (always HTTP 200).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace StandIn.Server
{
	class Api
	{
		readonly ServerOptions o;
		readonly Store st;
		readonly IQueryCollection query;
		const string NoData = "{\"data\":null}";

		public Api(ServerOptions options, IQueryCollection query) { o = options; st = options.Store; this.query = query; }

		string Q(string name) => query[name].ToString();
		bool Has(string name) => query.ContainsKey(name);

		/// <summary>E1: a JSON array of strings, status first.</summary>
		static string A(params string[] items) => JsonConvert.SerializeObject(items);
		/// <summary>E3 (and the "JSON string literal" shapes): the text as one JSON string.</summary>
		static string S(string text) => JsonConvert.SerializeObject(text);
		static string J(object value) => JsonConvert.SerializeObject(value);

		/// <summary>E2: base64 of the UTF-8 length (int32, little-endian) followed by the gzip of the text.</summary>
		static string E2(string text)
		{
			byte[] raw = Encoding.UTF8.GetBytes(text);
			var ms = new MemoryStream();
			ms.Write(BitConverter.GetBytes(raw.Length), 0, 4);
			using (var gz = new GZipStream(ms, CompressionLevel.Optimal, true))
				gz.Write(raw, 0, raw.Length);
			return Convert.ToBase64String(ms.ToArray());
		}

		/// <summary>The password cipher of Process: UTF-8 XOR a key made from the IMEI, in base64.</summary>
		static byte[] Crypt(string imei, byte[] data)
		{
			byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("cydatec/" + imei));
			return data.Select((b, i) => (byte)(b ^ key[i % key.Length])).ToArray();
		}
		static string Encode(string imei, string text) => Convert.ToBase64String(Crypt(imei, Encoding.UTF8.GetBytes(text)));
		static string Decode(string imei, string text)
		{
			try { return Encoding.UTF8.GetString(Crypt(imei, Convert.FromBase64String(text))); }
			catch (FormatException) { return null; }
		}

		/// <summary>The session of a key, or null with the E1 error: -8 unknown key, -14 superseded by a login elsewhere.</summary>
		Session Session(string key, out string error)
		{
			st.Sessions.TryGetValue(key, out var s);
			error = s == null ? A("-8", "Session not valid, please log in again") : s.Superseded ? A("-14", "This account has logged in on another device") : null;
			return error == null ? s : null;
		}

		List<ProductLine> Lines() => st.Catalogue.GetValueOrDefault(Q("country").Trim().ToUpperInvariant()) ?? new List<ProductLine>();
		static string Img300(string img) => img.Replace("_48.", "_300.");

		public string Call(string name)
		{
			try { return Reply(name); }
			catch (Exception e) { return A("-99", e.Message); }
		}

		string Reply(string name)
		{
			string err;
			Session s;
			switch (name)
			{
				case "process":
					return S(Has("x") ? Decode(Q("imei"), Q("text")) ?? "" : Encode(Q("imei"), Q("text")));
				case "accountcheck":
				{
					var a = st.FindAccount(Q("country"), Q("id"));
					if (a == null)
						return A("-1", "Account not found");
					if (Decode(Q("imei"), Q("text")) != a.Password)
						return A("-2", "Wrong password");
					s = st.Login(a, Q("imei"));
					return A("0", "Login successful", a.Id, a.Name, a.Country, st.CountryName(a.Country), s.Key, a.Agp,
						a.Country == "CN" ? a.PKey : a.Products, a.Type, a.Ecash);
				}
				case "pwretrive":
					return st.FindAccount(Q("company"), Q("loginID")) == null ? A("-1", "Account not found")
						: A("0", "A password reminder has been sent to " + Q("email"));
				case "googleplayappversion":
					return S(o.StoreVersion ?? st.AppVersion);
				case "countrycode":
					return S(st.Code(Q("country")) ?? "");

				case "newsshow":
					if ((s = Session(Q("sessionKey"), out err)) == null)
						return err;
					if (Has("guid"))
						return A("0", "OK", E2(st.News.Find(n => n.Guid == Q("guid").Trim())?.Body ?? "<p>This article is no longer available.</p>"));
					return A("0", "OK", E2(J(st.News.Where(n => n.Cc.Contains(s.Account.Country)).Select(n => new
						{ guid = n.Guid, title = n.Title, date = n.Created, create_date = n.Created, modified_date = n.Modified, content = "" }))));
				case "newsshowacc":
					if ((s = Session(Q("guid"), out err)) == null)
						return "[]";
					return J(st.News.Where(n => n.Cc.Contains(s.Account.Country))
						.Select(n => new[] { n.Title, "http://api.example/news/" + n.Guid + ".html", n.Created.Substring(0, 10) }));

				case "productline":
					return J(Lines().Select(l => new { ProductLevel1Id = l.L1, ProductLevel2Id = l.L2, ProductLineName = l.Name,
						ProductLineURL = "http://api.example/products/" + l.L2, ProductLineImg = l.Img }));
				case "productlist":
				{
					string l2 = Q("ProductLevel2Id").Trim();
					return J(Lines().Where(l => l2 == "" || l.L2 == l2).SelectMany(l => l.Products.Where(p => l2 != "" || p.Hot).Select(p => new
						{ ProductName = p.Name, ProductHashedId = p.Id, Image = p.Img, BlockId = l.L2, webpath = "http://api.example/products/" + p.Id,
						  ProductId = p.Id, ProductCompareCookieId = p.Id })));
				}
				case "productsearch":
				{
					var words = Q("keyword").Split(' ', StringSplitOptions.RemoveEmptyEntries);
					var found = Lines().SelectMany(l => l.Products)
						.Where(p => words.Length > 0 && words.All(w => p.Name.Contains(w, StringComparison.OrdinalIgnoreCase)))
						.Select(p => new { ProductHashedId = p.Id, ProductMarketName = p.Name, ProductImg = p.Img }).ToList();
					return J(found.Count > 0 ? found : new[] { new { ProductHashedId = "", ProductMarketName = "", ProductImg = "" } }.ToList());
				}
				case "productcontentspec":
				{
					var p = Lines().SelectMany(l => l.Products).FirstOrDefault(x => x.Id == Q("ProductHashedId").Trim());
					return S(p == null ? "[]" : J(p.Specs.Select((sp, i) => new
						{ ID = (i + 1).ToString(), name = new { cdata = sp[0] }, spec = new { cdata = sp[1] }, image = Img300(p.Img) })));
				}

				case "sncheck":
					return SnCheck();
				case "snquery":
				{
					if (Session(Q("sessionKey"), out err) == null)
						return err;
					string sn = Q("serialNo").Trim().ToUpperInvariant();
					var r = st.Serials.Find(x => x.Sn == sn);
					if (r == null)
						return A("-10", "Serial number " + sn + " was not found.");
					var c = st.Claims.Find(x => x.Serial == sn);
					return A("0", "OK", "Serial number: " + sn + "\nProduct: " + r.P + "\nDistributor: " + r.Dist + "\nSold in: " + st.CountryName(r.Cc) + "\n"
						+ (c == null ? "Not registered yet" : "Registered by " + c.Account + " on " + c.At.ToString("yyyy-MM-dd")));
				}

				case "support":
				{
					if ((s = Session(Q("sessionKey"), out err)) == null)
						return err;
					if (!Has("typeGuid"))
						return A("0", "OK", J(st.SupportTypes.Select(t => new { guid = t.Guid, type = t.Type })));
					var t = st.SupportTypes.Find(x => x.Guid == Q("typeGuid").Trim());
					if (t == null)
						return A("-1", "Unknown support type");
					st.SupportRequests.Add(new SupportRequest { Account = s.Account.Id, TypeGuid = t.Guid, Type = t.Type, Subject = Q("subject"), Content = Q("content"), At = DateTime.Now });
					return A("0", "Support request received", st.SupportRequests.Count.ToString());
				}
				case "agp":
				{
					if ((s = Session(Q("sessionKey"), out err)) == null)
						return err;
					var a = s.Account;
					if (a.Agp != "Y")
						return A("-1", "This account is not in the AGP programme");
					var now = DateTime.Now;
					return A("0", "OK", J(a.Targets.Select(t =>
					{
						int done = st.Claims.Count(c => c.Account == a.Id && st.Serials.Find(x => x.Sn == c.Serial)?.P == t.Key);
						return new
						{
							product = t.Key, period = now.Year + " Q" + ((now.Month + 2) / 3),
							targetText = "Target", targetValue = t.Value + " units", resultText = "Result", resultValue = done + " units",
							hitRateText = "Hit rate", hitRateValue = (t.Value == 0 ? 0 : done * 100 / t.Value) + "%",
							nextRebateText = "Units to next rebate", nextRebateValue = Math.Max(0, t.Value - done).ToString(),
							potentialRebateText = "Potential rebate", potentialRebateValue = "USD " + t.Value * a.Rebate,
							rebateEarnedText = "Rebate earned", rebateEarnedValue = "USD " + (done >= t.Value ? done * a.Rebate : 0)
						};
					})));
				}

				case "coursetypelist":
					return "\"" + E2(Session(Q("sessionKey"), out err) == null || st.CourseTypes.Count == 0 ? NoData
						: J(st.CourseTypes.Select(t => new { id = t.Id, name = t.Name }))) + "\"";
				case "coursetypelistacc":
					return Session(Q("sessionKey"), out err) == null || st.CourseTypes.Count == 0 ? NoData
						: "{\"data\":{\"type\":" + string.Join(",", st.CourseTypes.Select(t => J(new { id = t.Id, name = t.Name }))) + "}}";
				case "courselist":
				{
					var list = Courses();
					return "\"" + E2(Session(Q("sessionKey"), out err) == null || list.Count == 0 ? NoData : J(list.Select(c => Course(c, false)))) + "\"";
				}
				case "courselistacc":
				{
					var list = Courses();
					return PKey() == null || list.Count == 0 ? NoData : S(J(list.Select(c => Course(c, false))));
				}
				case "coursecontent":
				case "coursecontentacc":
				{
					bool ok = name == "coursecontent" ? Session(Q("sessionKey"), out err) != null : PKey() != null;
					var c = st.Courses.Find(x => x.Id.ToString() == Q("id").Trim());
					return S(ok && c != null ? J(Course(c, true)) : NoData);
				}

				case "registrationaccounttype":
					return S(J(new { nextPage = SignUpCountry()?.Next ?? "C" }));
				case "statelist":
				{
					string code = Q("country").Trim().ToUpperInvariant();
					var sc = SignUpCountry();
					var states = sc != null && sc.States.Count > 0 ? sc.States : new List<string> { sc?.Name ?? code };
					return S(J(new { state = states.Select((x, i) => new { ID = code + (i + 1).ToString("00"), state = x }) }));
				}
				case "dealer":
				case "sales":
				{
					string email = Q(name == "dealer" ? "contactEmail" : "salesEmail").Trim();
					if (SignUpCountry() == null)
						return S("Unknown country");
					if (email == "")
						return S("An e-mail address is required");
					if (st.SignUps.Any(x => x.Email.Equals(email, StringComparison.OrdinalIgnoreCase)))
						return S("Email already registered");
					st.SignUps.Add(new SignUp { Kind = name == "dealer" ? "Dealer" : "Sales", Country = SignUpCountry().Code, Email = email,
						Fields = query.ToDictionary(kv => kv.Key, kv => kv.Value.ToString()), At = DateTime.Now });
					return S("Success");
				}
			}
			return A("-99", "Unknown method " + name);
		}

		SignUpCountry SignUpCountry() => st.SignUpCountries.Find(c => c.Code.Equals(Q("country").Trim(), StringComparison.OrdinalIgnoreCase));
		Account PKey() => Q("pkey").Trim() == "" ? null : st.Accounts.Find(a => a.PKey == Q("pkey").Trim());
		List<Course> Courses() => st.Courses.Where(c => Q("category").Trim() == "" || c.Type.ToString() == Q("category").Trim()).ToList();

		/// <summary>A course as the course lists (detail false) or the course pages (detail true: viedo.link always an object, attached.file always an array) give it.</summary>
		static Dictionary<string, object> Course(Course c, bool detail) => new Dictionary<string, object>
		{
			["id"] = c.Id, ["title"] = c.Title, ["description"] = c.Description, ["status"] = "1", ["uploaded"] = c.Date,
			["credits"] = c.Credits, ["point"] = c.Point, ["effectivedate"] = c.Date, ["level"] = c.Level,
			["url"] = "https://university.example/course.aspx?id=" + c.Id, ["image"] = "http://api.example/img/course/" + c.Id + ".png",
			["test"] = c.Test,
			["viedo"] = c.Video != null || detail ? new { link = new { url = c.Video } } : null,
			["product_type"] = c.Type,
			["attached"] = c.Files.Count == 0 ? null : c.Files.Count == 1 && !detail ? new { file = (object)new { url = c.Files[0] } }
				: new { file = (object)c.Files.Select(f => new { url = f }).ToArray() }
		};

		/// <summary>
		/// SnCheck, in this order: session (-8 unknown, -14 superseded); length (-5: not 12 or 15 characters, or a check
		/// number that is not 4 characters unless the serial is 15 digits); characters (-11: outside 0-9A-Z); registry
		/// (-10 not listed); check number (-4, not asked of 15-digit serials); country (-12: sold in another country than
		/// the one asked); registry status (-13 proof, -99 hold, -199 locked); claims (-2 by this account, -6 by another);
		/// else the claim is stored and the answer is 0.
		/// </summary>
		string SnCheck()
		{
			var s = Session(Q("sessionKey"), out string err);
			if (s == null)
				return err;
			string sn = Q("serialNo").Trim().ToUpperInvariant(), cn = Q("checkNo").Trim();
			bool digits = sn.Length == 15 && sn.All(char.IsAsciiDigit);
			if (sn.Length != 12 && sn.Length != 15 || !digits && cn.Length != 4)
				return A("-5", "Serial number or check number has the wrong length");
			if (!sn.All(ch => char.IsAsciiDigit(ch) || ch >= 'A' && ch <= 'Z'))
				return A("-11", "Invalid serial number");
			var r = st.Serials.Find(x => x.Sn == sn);
			if (r == null)
				return A("-10", "Serial number not found");
			if (!digits && !r.Cn.Equals(cn, StringComparison.OrdinalIgnoreCase))
				return A("-4", "Wrong check number");
			string cc = st.Code(Q("country")) ?? s.Account.Country;
			if (r.Cc != cc)
				return A("-12", "No reseller ID for this serial number in " + st.CountryName(cc));
			switch (r.Status)
			{
				case "proof": return A("-13", "A proof of purchase was already submitted for this serial number");
				case "hold": return A("-99", "Unknown error");
				case "locked": return A("-199", "System error");
			}
			var claim = st.Claims.Find(x => x.Serial == sn);
			if (claim != null)
				return claim.Account == s.Account.Id ? A("-2", "Already registered by you") : A("-6", "Already registered by another partner");
			st.Claims.Add(new Claim { Serial = sn, CheckNo = cn, Account = s.Account.Id, Country = cc, At = DateTime.Now });
			return A("0", "Serial number registered");
		}
	}
}
