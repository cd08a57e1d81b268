/*
 * Walks the sign-up flows from the launch screen and checks what the server stored in
 * Server.Store.SignUps. The company path collects state, company and contact details over two
 * screens; the individual path fetches the states, then sends a sales-member sign-up. Slow holds
 * back chosen endpoints, so Millis can show that the screen answers before the reply arrives. News
 * picks the newsletter choice by the suffix of its field name.
 */
using System.Linq;
using Xunit;

namespace CydaTec.Tests
{
	public class SignUpTests : AppTest
	{
		/// <summary>The sign-up's news-letter choice (the parameter whose name ends in "News").</summary>
		static string News(StandIn.Server.SignUp s) => s.Fields.First(f => f.Key.EndsWith("News")).Value;

		[Fact]
		public void SignUpAsACompanyStoresTheDealerAndReturnsToSignIn()
		{
			// Region 2, country 0 leads to the account-type choice.
			Run("launch", "tap buttonSignUp", "item spinnerSignUpRegion 2", "item spinnerSignUpCountry 0");
			Assert.Contains("activity: SignUpSelectAccountTypeActivity", Run("tap buttonSignUpSelectCountryOk"));
			// The address is left out, so Next reports missing fields.
			string screen = Run("tap layoutAdvantageCompany", "item StateSpinner 1", "type CompanyName Acme & Sons Trading", "type TaxRegisteredNo 12345678", "tap buttonNext");
			Assert.Contains("subtitle: As a company", screen);
			Assert.Contains("ErrorMessage \"Please fill in every field.\"", screen);
			// ReceiveFlag opts in to the newsletter, stored as Y below.
			Run("type Address 1 Main Rd", "tap buttonNext", "type FirstName Mei", "type LastName Lin", "type PhoneMobile 0912345678", "tap ReceiveFlag");
			Assert.Contains("ErrorMessage \"Please fill in every field.\"", Run("tap buttonDone"));
			// An address without an @ part is refused.
			Assert.Contains("ErrorMessage \"Please enter a valid e-mail address.\"", Run("type Email mei.lin", "tap buttonDone"));
			// The sign-up is sent beside the UI thread: the screen answers while a slow one goes.
			Slow("/Dealer/", 1500);
			// Must return within 1300 ms while /Dealer/ is held back 1500 ms.
			Assert.InRange(Millis("type Email mei@acme.example", "tap buttonDone", "wait 0.5"), 0, 1300);
			// After the reply a dialog with a Leave button appears.
			Assert.Contains("[Leave]", Run("wait 1.5"));
			Assert.Contains("activity: MainActivity", Run("dialog Leave"));
			// No sign-up data stays in the preferences.
			Assert.DoesNotContain("SignUp", Prefs());
			// Back from sign-in finds no screen behind it.
			Assert.Contains("no activity on screen", Run("back"));
			var s = Assert.Single(Server.Store.SignUps);
			Assert.Equal("Dealer", s.Kind);
			// State row 1 was stored as TW02.
			Assert.Equal("TW02|Acme & Sons Trading|12345678|1 Main Rd|Mei|Lin|0912345678|Y", string.Join("|", s.Fields["companyState"], s.Fields["companyName"],
				s.Fields["VAT"], s.Fields["companyAddress"], s.Fields["contactFirstName"], s.Fields["contactLastName"], s.Fields["contactPhone"], News(s)));
		}

		[Fact]
		public void SignUpAsAnIndividualStoresTheSalesMemberAndReturnsToSignIn()
		{
			// Region 3 goes to the individual step 1 screen without an account-type choice.
			Run("launch", "tap buttonSignUp", "item spinnerSignUpRegion 3");
			Assert.Contains("activity: SignUpIndividualStep1Activity", Run("tap buttonSignUpSelectCountryOk"));
			// The e-mail is left empty, so Next reports missing fields.
			Assert.Contains("ErrorMessage \"Please fill in every field.\"", Run("type FirstName Ravi", "type LastName Kumar", "type PhoneMobile 9876543210", "tap buttonNext"));
			Assert.Contains("ErrorMessage \"Please enter a valid e-mail address.\"", Run("type Email ravi", "tap buttonNext"));
			// The states and the sign-up are fetched and sent beside the UI thread: the screen answers while slow ones go.
			Slow("/StateList/", 1500);
			// Next fetches /StateList/, held back 1500 ms; the screen must answer within 1300 ms.
			Assert.InRange(Millis("type Email ravi@example.in", "tap buttonNext", "wait 0.5"), 0, 1300);
			// Once the states have arrived, state row 1 is picked.
			Run("wait 1.5", "item spinnerSignUpState 1");
			// The address is missing, so the required-fields message is shown.
			Assert.Contains("textViewFieldsRequired \"Please fill in the required fields.\"", Run("type editTextSignUpCompanyName Kumar & Sons Systems", "tap buttonSignUpStep2Done"));
			Slow("/Sales/", 1500);
			Assert.InRange(Millis("type editTextSignUpAddress 12 MG Road", "tap buttonSignUpStep2Done", "wait 0.5"), 0, 1300);
			Assert.Contains("Your account has been created", Run("wait 1.5"));
			Assert.Contains("activity: MainActivity", Run("dialog OK"));
			// The typed details are not kept in the preferences.
			Assert.DoesNotContain("Ravi", Prefs());
			Assert.Contains("no activity on screen", Run("back"));
			var s = Assert.Single(Server.Store.SignUps);
			Assert.Equal("Sales|IN|ravi@example.in", s.Kind + "|" + s.Country + "|" + s.Email);
			// ReceiveFlag was never tapped, so the newsletter choice is N; state row 1 became
			// IN02.
			Assert.Equal("IN02|Kumar & Sons Systems|12 MG Road|Ravi|Kumar|9876543210|N", string.Join("|", s.Fields["companyState"], s.Fields["companyName"],
				s.Fields["companyAddress"], s.Fields["salesFirstName"], s.Fields["salesLastName"], s.Fields["salesPhone"], News(s)));
		}

		[Fact]
		public void ContinueGoesWhereTheServerSaysOrTellsTheNetworkIsOff()
		{
			Run("launch", "tap buttonSignUp", "item spinnerSignUpRegion 1");
			// Offline, Continue shows a toast and stays on the screen.
			Assert.Contains("toast: The network is unavailable", Run("network off", "tap buttonSignUpSelectCountryOk"));
			// Online, region 1 opens the company step 1 screen directly.
			Assert.Contains("activity: SignUpCompanyStep1Activity", Run("network on", "tap buttonSignUpSelectCountryOk"));
			Run("back", "item spinnerSignUpRegion 2", "item spinnerSignUpCountry 1", "tap buttonSignUpSelectCountryOk");
			// Region 2, country 1 shows the account-type choice, and the individual option opens
			// its step 1.
			Assert.Contains("activity: SignUpIndividualStep1Activity", Run("tap layoutAdvantageIndividual"));
			// The chosen country is saved in the preferences.
			Assert.Contains("Hong Kong", Prefs());
		}
	}
}
