// Stand-in for Aspose.Email (a paid library, not to be used here): only the members that MsgViewer
// calls, the work done by MimeKit. See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
	// The licence check stays in force: this stand-in refuses every licence.
	public class License
	{
		public void SetLicense (Stream stream)
		{
			throw new InvalidOperationException ("The licence is not valid.");
		}
	}

	public class SaveOptions
	{
		public static SaveOptions DefaultEml { get; } = new SaveOptions ();
	}

	public class MailAddress
	{
		internal MailAddress (MailboxAddress mailbox)
		{
			Address = mailbox.Address;
			DisplayName = mailbox.Name ?? "";
			OriginalAddressString = mailbox.ToString ();
		}

		public string Address { get; }
		public string DisplayName { get; }
		public string OriginalAddressString { get; }

		public override string ToString () => OriginalAddressString;
	}

	public class MailAddressCollection : List<MailAddress>
	{
		internal MailAddressCollection (InternetAddressList list)
		{
			AddRange (list.Mailboxes.Select (m => new MailAddress (m)));
		}

		public override string ToString () => string.Join (", ", this);
	}

	public class MailMessage : IDisposable
	{
		internal readonly MimeMessage Message;

		MailMessage (MimeMessage message) { Message = message; }

		public static MailMessage Load (string path) => new MailMessage (MimeMessage.Load (path));

		public MailAddress From => Message.From.Mailboxes.Select (m => new MailAddress (m)).FirstOrDefault ();
		public MailAddressCollection To => new MailAddressCollection (Message.To);
		public MailAddressCollection CC => new MailAddressCollection (Message.Cc);
		public MailAddressCollection Bcc => new MailAddressCollection (Message.Bcc);
		public string Subject => Message.Subject ?? "";
		public DateTime Date => Message.Date.DateTime;

		public void Save (Stream stream, SaveOptions options) => Message.WriteTo (stream);

		public void Dispose () => Message.Dispose ();
	}
}

namespace Aspose.Email.Mapi
{
	public enum MapiConversionOptions { UnicodeFormat }

	public class MapiAttachment
	{
		public string LongFileName { get; internal set; }
		public string DisplayName { get; internal set; }
		public string FileName { get; internal set; }
	}

	public class MapiMessage : IDisposable
	{
		public static MapiMessage FromMailMessage (MailMessage message, MapiConversionOptions options)
		{
			MimeMessage m = message.Message;
			return new MapiMessage {
				Attachments = m.Attachments.Select (a => new MapiAttachment {
					LongFileName = (a as MimePart)?.FileName,
					DisplayName = a.ContentType.Name ?? (a as MessagePart)?.Message?.Subject,
					FileName = a.ContentDisposition?.FileName
				}).ToList (),
				DeliveryTime = m.Date.DateTime,
				DisplayCc = Display (m.Cc),
				DisplayBcc = Display (m.Bcc),
				Body = m.TextBody ?? ""
			};
		}

		static string Display (InternetAddressList list) =>
			string.Join ("; ", list.Mailboxes.Select (b => string.IsNullOrEmpty (b.Name) ? b.Address : b.Name));

		public List<MapiAttachment> Attachments { get; private set; }
		public DateTime DeliveryTime { get; private set; }
		public string DisplayCc { get; private set; }
		public string DisplayBcc { get; private set; }
		public string Body { get; private set; }

		public void Dispose ()
		{
		}
	}
}
