/*
 * Builds a school's contact panel inside a given StackLayout. It adds an address row, which opens
 * a map when coordinates exist, then a wrapping row of fixed-width tappable boxes for the website,
 * phone, SMS and email. Each box comes from ContactBox, and each tap calls a Xamarin.Essentials or
 * device API. Nothing is added unless the target layout starts empty.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

using pridelia.Models;
using pridelia.Models.Frontpage;
using pridelia.Models.Users;

using pridelia.Exception;

namespace pridelia.Helper
{
	public static class ContactHelper
	{
		/// <summary>
		/// Width request shared by every box in the wrapping row, so the flex layout wraps them
		/// into even columns.
		/// </summary>
		private static readonly int CONTACT_BOX_WIDTH = 140;
		public static void ShowContacts(Page page, SchoolUser suser, FrontPage frontpage, StackLayout contactLayout)
		{
			// A layout that already has children is left untouched, so calling this twice on the
			// same layout does not duplicate the boxes.
			if (contactLayout.Children.Count == 0)
			{
				Contact contact = frontpage.Pinfo.Pagedata.Contact;
				if (!String.IsNullOrWhiteSpace(contact.Faddress))
				{   //If an address exists
					// The address is the only box given an explicit font size; the others keep the
					// size from the ContactLabel style.
					StackLayout AddressBox = ContactBox("AddressBox", StaticData.ADDRESS_ICON, contact.Faddress, 15);
					AddressBox.HorizontalOptions = LayoutOptions.Center;
					AddressBox.Orientation = StackOrientation.Horizontal;
					// A coordinate equal to the empty string suppresses the map tap; the address
					// is then shown as plain text.
					if (contact.Longitude != "" && contact.Latitude != "")//If it is possible
					{   //The address box is clickable and opens the map
						AddressBox.GestureRecognizers.Add(new TapGestureRecognizer
						{
							Command = new Command( () => NavigateToBuilding(suser, contact))
						});
					}

					contactLayout.Children.Add(AddressBox);
				}
				// Added after the address box, so every remaining box appears below it, centred
				// and wrapped.
				FlexLayout fLayout = new FlexLayout()
				{
					Wrap = FlexWrap.Wrap,
					JustifyContent = FlexJustify.Center
				};
				contactLayout.Children.Add(fLayout);

				{   //School website
					string webUrlBase = suser.School.Url;//The url of school in base form
					StackLayout WebsiteBox = ContactBox("WebsiteBox", StaticData.WEB_ICON, webUrlBase.Replace("http://", "").Replace("www.", ""));
					WebsiteBox.WidthRequest = CONTACT_BOX_WIDTH;
					WebsiteBox.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = new Command(async () =>
						{
							try
							{
								// Any exception from the connectivity check or the browser launch
								// goes to ErrorHandling.HandleException with this page.
								ErrorHandling.CheckConnectivity(true);
								await Browser.OpenAsync(new Uri(webUrlBase), BrowserLaunchMode.SystemPreferred);//Open default browser
							}
							catch(System.Exception ex)
							{
								await ErrorHandling.HandleException(page, ex);
							}
						})
					});
					fLayout.Children.Add(WebsiteBox);
				}
				if (!String.IsNullOrWhiteSpace(contact.Phone))
				{   //School Phone
					StackLayout PhoneBox = ContactBox("PhoneBox", StaticData.PHONE_ICON, contact.Phone);
					PhoneBox.WidthRequest = CONTACT_BOX_WIDTH;
					PhoneBox.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = new Command(() =>
					   { PhoneDialer.Open(contact.MainPhone); })
					});
					fLayout.Children.Add(PhoneBox);
				}
				if (!String.IsNullOrWhiteSpace(contact.Sms))
				{   //School SMS
					StackLayout SmsBox = ContactBox("SmsBox", StaticData.SMS_ICON, contact.Sms);
					SmsBox.WidthRequest = CONTACT_BOX_WIDTH;
					SmsBox.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = new Command(async () =>
					   {
						   List<string> recipients = new List<string>();
						   recipients.Add(contact.Sms);
						   // One recipient and an empty message body.
						   await Sms.ComposeAsync(new SmsMessage("", recipients));
					   })
					});
					fLayout.Children.Add(SmsBox);
				}
				if (!String.IsNullOrWhiteSpace(contact.Email))
				{   //School email
					StackLayout EmailBox = ContactBox("EmailBox", StaticData.EMAIL_ICON, contact.Email);
					EmailBox.WidthRequest = CONTACT_BOX_WIDTH;
					EmailBox.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = new Command(async () =>
					   {
						   // Empty subject and body, with the school address as the only
						   // recipient.
						   await Email.ComposeAsync("", "", contact.Email);
					   })
					});
					fLayout.Children.Add(EmailBox);
				}
			}

		}
		
		/// <summary>
		/// Stacks the icon above a label styled by the "ContactLabel" application resource; the
		/// style argument becomes the stack's style class, and a textsize of 0 keeps the label
		/// style's font size.
		/// </summary>
		private static StackLayout ContactBox(string style, string icon, string text, int textsize = 0)
		{
			StackLayout st = new StackLayout
			{
				StyleClass = new List<string> { style }
			};
			Image img = new Image
			{
				Source = icon
			};
			st.Children.Add(img);
			Label lbl = new Label
			{
				Style = Application.Current.Resources["ContactLabel"] as Style,
				Text = text
			};
			if (textsize != 0)
				lbl.FontSize = textsize;
			
			st.Children.Add(lbl);
			return st;
		}

		private static void NavigateToBuilding(SchoolUser suser, Contact contact)
		{
			// The map URI comes from DeviceHelper.MapUri, built from the contact and the school
			// name.
			Device.OpenUri(new Uri(DeviceHelper.MapUri(contact, suser.School.Name)));
		}
	}
}
