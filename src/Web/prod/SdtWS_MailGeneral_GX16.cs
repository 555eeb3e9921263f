/*
 * SOAP client for the WS_MailGeneral Execute operation: execute wraps its sixteen inputs as
 * same-named children of a WS_MailGeneral.Execute element inside a SOAP envelope, posts it and
 * blocks for the answer, then copies Errcodigo and Errdescription from the ExecuteResponse into
 * its ref parameters. No state is kept between calls.
 */
using GeneXus.Application;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
namespace GeneXus.Programs {
   public class SdtWS_MailGeneral_GX16
   {
      /// <summary>
      /// The context is not stored, so nothing carries over from one call to the next.
      /// </summary>
      public SdtWS_MailGeneral_GX16( IGxContext context )
      {
      }

      public void execute( long aP0_Servicio ,
                           string aP1_Usuario ,
                           string aP2_Host ,
                           short aP3_Port ,
                           string aP4_Address ,
                           string aP5_Name ,
                           short aP6_Authentication ,
                           short aP7_Secure ,
                           string aP8_Usunom ,
                           string aP9_Usucla ,
                           string aP10_Tojson ,
                           string aP11_Bccjson ,
                           string aP12_Subject ,
                           string aP13_Attachdir ,
                           string aP14_Attachmentsjson ,
                           string aP15_Htmltext ,
                           ref short aP16_Errcodigo ,
                           ref string aP17_Errdescription )
      {
         XNamespace soapNs = "http://schemas.xmlsoap.org/soap/envelope/";
         XNamespace gxNs = "GeneXus";
         // Paired with values by index, so both arrays must keep the same order and length; these
         // are the element names the service reads.
         string[] names = {"Servicio", "Usuario", "Host", "Port", "Address", "Name", "Authentication", "Secure", "Usunom", "Usucla", "Tojson", "Bccjson", "Subject", "Attachdir", "Attachmentsjson", "Htmltext"};
         object[] values = {aP0_Servicio, aP1_Usuario, aP2_Host, aP3_Port, aP4_Address, aP5_Name, aP6_Authentication, aP7_Secure, aP8_Usunom, aP9_Usucla, aP10_Tojson, aP11_Bccjson, aP12_Subject, aP13_Attachdir, aP14_Attachmentsjson, aP15_Htmltext};
         XElement request = new XElement( gxNs+"WS_MailGeneral.Execute");
         for ( int i = 0 ; i < names.Length ; i++ )
         {
            // Numbers are written as invariant text, so a Secure of 1 is sent as "1", the text the
            // service compares against.
            request.Add( new XElement( gxNs+names[i], values[i]));
         }
         XElement envelope = new XElement( soapNs+"Envelope", new XElement( soapNs+"Body", request));
         // The environment variable overrides the local default; the tests point it at the port of
         // their in-process service.
         string location = Environment.GetEnvironmentVariable( "WS_MAILGENERAL_LOCATION") ?? "http://localhost:8085/WS_MailGeneral" ;
         using ( HttpClient client = new HttpClient() )
         {
            // The body is parsed whatever the HTTP status, and First throws if no ExecuteResponse
            // element is in it.
            string answer = client.PostAsync( location, new StringContent( envelope.ToString(), Encoding.UTF8, "text/xml")).Result.Content.ReadAsStringAsync().Result;
            XElement response = XElement.Parse( answer).Descendants( gxNs+"WS_MailGeneral.ExecuteResponse").First();
            // Converting the element to int parses its text and throws on a missing element,
            // whereas the string cast gives null in that case.
            aP16_Errcodigo = (short)(int)response.Element( gxNs+"Errcodigo");
            aP17_Errdescription = (string)response.Element( gxNs+"Errdescription");
         }
      }
   }

}
