/* Stand-in for the WS_MailGeneral web service: sends the mail of each SOAP Execute request over SMTP. */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
public static class WS_MailGeneral
{
   public static void Main( string[] args )
   {
      XNamespace soapNs = "http://schemas.xmlsoap.org/soap/envelope/";
      XNamespace gxNs = "GeneXus";
      HttpListener listener = new HttpListener();
      listener.Prefixes.Add( args.Length > 0 ? args[0] : "http://localhost:8085/");
      listener.Start();
      while ( true )
      {
         HttpListenerContext http = listener.GetContext();
         XElement request = XElement.Load( http.Request.InputStream).Descendants( gxNs+"WS_MailGeneral.Execute").First();
         Func<string, string> Get = name => (string)request.Element( gxNs+name);
         short errcodigo = 0 ;
         string errdescription = "" ;
         try
         {
            using ( MailMessage mail = new MailMessage() )
            {
               mail.From = new MailAddress( Get( "Address"), Get( "Name"));
               foreach ( string address in List( Get( "Tojson")) )
               {
                  mail.To.Add( address);
               }
               foreach ( string address in List( Get( "Bccjson")) )
               {
                  mail.Bcc.Add( address);
               }
               foreach ( string file in List( Get( "Attachmentsjson")) )
               {
                  mail.Attachments.Add( new Attachment( Path.Combine( Get( "Attachdir"), file)));
               }
               mail.Subject = Get( "Subject");
               mail.Body = Get( "Htmltext");
               mail.IsBodyHtml = true;
               using ( SmtpClient smtp = new SmtpClient( Get( "Host"), int.Parse( Get( "Port"))) )
               {
                  smtp.EnableSsl = ( Get( "Secure") == "1" );
                  if ( Get( "Authentication") == "1" )
                  {
                     smtp.Credentials = new NetworkCredential( Get( "Usunom"), Get( "Usucla"));
                  }
                  smtp.Send( mail);
               }
            }
         }
         catch ( Exception e )
         {
            errcodigo = 1;
            errdescription = e.Message;
         }
         Console.WriteLine( "Servicio " + Get( "Servicio") + ", Usuario " + Get( "Usuario") + ", To " + Get( "Tojson") + ", Bcc " + Get( "Bccjson") + ": " + errcodigo + " " + errdescription);
         byte[] answer = Encoding.UTF8.GetBytes( new XElement( soapNs+"Envelope", new XElement( soapNs+"Body", new XElement( gxNs+"WS_MailGeneral.ExecuteResponse", new XElement( gxNs+"Errcodigo", errcodigo), new XElement( gxNs+"Errdescription", errdescription)))).ToString());
         http.Response.ContentType = "text/xml; charset=utf-8";
         http.Response.Close( answer, true);
      }
   }

   private static string[] List( string json )
   {
      return ( json == "" ) ? new string[0] : JsonSerializer.Deserialize<string[]>( json) ;
   }

}
