// Stand-in of the company's web API: its data, seeded from seed.json (embedded), and what earlier calls
// stored (sessions, serial claims, support requests, sign-ups). Tests read and change it through ServerOptions.Store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace StandIn.Server
{
	public class Country { public string Name, Code; }
	public class Account
	{
		public string Id, Password, Country, Name, Agp, Ecash, Type, Products, PKey;
		public Dictionary<string, int> Targets = new Dictionary<string, int>();
		public int Rebate;
	}
	public class SignUpCountry { public string Name, Code, Next = "C"; public List<string> States = new List<string>(); }
	public class ProductLine { public string L1, L2, Name, Img; public List<Product> Products; }
	public class Product { public string Id, Name, Img; public bool Hot; public List<string[]> Specs; }
	public class NewsItem { public string Guid, Title, Created, Modified, Body; public List<string> Cc; }
	public class CourseType { public string Id, Name; }
	public class Course
	{
		public int Id, Type;
		public string Title, Description, Credits, Point, Date, Level, Test, Video;
		public List<string> Files = new List<string>();
	}
	public class SupportType { public string Guid, Type; }
	public class Serial { public string Sn, Cn, P, Cc, Dist, Status, By, At, Gives; }
	public class Session { public string Key, Imei; public Account Account; public bool Superseded; public DateTime At; }
	public class Claim { public string Serial, CheckNo, Account, Country; public DateTime At; }
	public class SupportRequest { public string Account, TypeGuid, Type, Subject, Content; public DateTime At; }
	public class SignUp { public string Kind, Country, Email; public Dictionary<string, string> Fields; public DateTime At; }

	public class Store
	{
		public string AppVersion;
		public List<Country> Countries;
		public List<Account> Accounts;
		public List<SignUpCountry> SignUpCountries;
		public Dictionary<string, List<ProductLine>> Catalogue;
		public List<NewsItem> News;
		public List<CourseType> CourseTypes;
		public List<Course> Courses;
		public List<SupportType> SupportTypes;
		public List<Serial> Serials;
		public Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
		public List<Claim> Claims = new List<Claim>();
		public List<SupportRequest> SupportRequests = new List<SupportRequest>();
		public List<SignUp> SignUps = new List<SignUp>();

		public static Store Load()
		{
			using var reader = new StreamReader(typeof(Store).Assembly.GetManifestResourceStream("seed.json"));
			var st = JsonConvert.DeserializeObject<Store>(reader.ReadToEnd());
			foreach (var s in st.Serials.Where(s => s.By != null))
				st.Claims.Add(new Claim { Serial = s.Sn, CheckNo = s.Cn, Account = s.By, Country = s.Cc, At = DateTime.Parse(s.At) });
			return st;
		}

		/// <summary>The code of a login country given by name or code (any case), or null.</summary>
		public string Code(string country)
		{
			country = (country ?? "").Trim();
			return Countries.Find(c => c.Name.Equals(country, StringComparison.OrdinalIgnoreCase) || c.Code.Equals(country, StringComparison.OrdinalIgnoreCase))?.Code;
		}

		public string CountryName(string code) =>
			Countries.Find(c => c.Code == code)?.Name ?? SignUpCountries.Find(c => c.Code == code)?.Name ?? code;

		public Account FindAccount(string country, string id) =>
			Accounts.Find(a => a.Country == Code(country) && a.Id.Equals((id ?? "").Trim(), StringComparison.OrdinalIgnoreCase));

		/// <summary>The open session of this account on this IMEI, or a new one that supersedes the account's others.</summary>
		public Session Login(Account a, string imei)
		{
			var s = Sessions.Values.FirstOrDefault(x => x.Account == a && x.Imei == imei && !x.Superseded);
			if (s != null)
				return s;
			foreach (var old in Sessions.Values.Where(x => x.Account == a))
				old.Superseded = true;
			s = new Session { Key = Guid.NewGuid().ToString("N"), Imei = imei, Account = a, At = DateTime.Now };
			Sessions[s.Key] = s;
			return s;
		}
	}
}
