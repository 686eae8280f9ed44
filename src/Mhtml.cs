using System;
using System.IO;
using System.Net.Mail;
using System.Text;

namespace IdleMonitor
{
    /// <summary>
    /// Serialises a MailMessage whose first attachment is an HTML page and whose other attachments
    /// are the files it refers to by name, as one MHTML (multipart/related) text.
    /// </summary>
    internal static class Mhtml
    {
        public static string ToMhtml(MailMessage mail)
        {
            string boundary = "----=_NextPart_" + Guid.NewGuid().ToString("N");
            StringBuilder mhtml = new StringBuilder();
            mhtml.Append("From: ").Append(mail.From).Append("\r\n");
            mhtml.Append("To: ").Append(mail.To).Append("\r\n");
            mhtml.Append("Subject: ").Append(mail.Subject).Append("\r\n");
            mhtml.Append("MIME-Version: 1.0\r\n");
            mhtml.Append("Content-Type: multipart/related; type=\"text/html\"; boundary=\"").Append(boundary).Append("\"\r\n");
            mhtml.Append("\r\n");

            foreach (Attachment attachment in mail.Attachments)
            {
                byte[] content;
                using (MemoryStream buffer = new MemoryStream())
                {
                    attachment.ContentStream.CopyTo(buffer);
                    content = buffer.ToArray();
                }

                mhtml.Append("--").Append(boundary).Append("\r\n");
                mhtml.Append("Content-Type: ").Append(attachment.ContentType).Append("\r\n");
                mhtml.Append("Content-Transfer-Encoding: base64\r\n");
                // The page refers to its pictures by file name, resolved against the page's own
                // location, so every part lives in one folder. Browsers resolve parts only under
                // an http location, and .invalid names no real host.
                mhtml.Append("Content-Location: http://report.invalid/").Append(attachment.Name).Append("\r\n");
                mhtml.Append("\r\n");
                mhtml.Append(Convert.ToBase64String(content, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
                mhtml.Append("\r\n");
            }
            mhtml.Append("--").Append(boundary).Append("--\r\n");

            return mhtml.ToString();
        }
    }
}
