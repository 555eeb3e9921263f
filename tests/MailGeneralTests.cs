/*
 * Integration tests that run the WS_MailGeneral service and a minimal SMTP server on background
 * threads in this process, then send mail through aprc_ws_mailgeneral's execute, executeSubmit and
 * executeUdp. Console output is captured, so the service's log line shows which Servicio and
 * Usuario reached it. Every SMTP line received is appended to one shared transcript. The tests
 * share that transcript and log, so they check with Contains and unique subjects rather than exact
 * text.
 */
using GeneXus.Application;
using GeneXus.Programs;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
public class MailGeneralTests
{
   static StringWriter printed = new StringWriter();
   static string smtpTranscript = "";
   /// <summary>
   /// Static field initializers run in textual order before the static constructor, so smtp is
   /// already listening when smtpPort reads its port.
   /// </summary>
   static TcpListener smtp = Listen();
   static int smtpPort = ((IPEndPoint)smtp.LocalEndpoint).Port;
   static string attachdir = Directory.CreateTempSubdirectory().FullName;

   static MailGeneralTests( )
   {
      // Binding and releasing a listener yields an unused port for the service's HttpListener
      // prefix, which must end in "/"; the client URL adds WS_MailGeneral under that prefix.
      TcpListener free = Listen();
      free.Stop();
      string location = "http://localhost:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
      Environment.SetEnvironmentVariable("WS_MAILGENERAL_LOCATION", location + "WS_MailGeneral");
      // Redirected before the service thread starts, so its log lines land in printed.
      Console.SetOut(printed);
      new Thread(() => WS_MailGeneral.Main(new[] {location})) {IsBackground = true}.Start();
      new Thread(ServeSmtp) {IsBackground = true}.Start();
      File.WriteAllText(Path.Combine(attachdir, "factura.txt"), "hola");
      // Gives the service thread time to start its HttpListener before any test posts to it.
      Thread.Sleep(1000);
   }

   /* A free port below 32768: the service's Port is a short. */
   static TcpListener Listen( int port = 2525 )
   {
      // Starts at 2525 and moves up by one on each SocketException, so with 2525 and 2526 taken it
      // returns a started listener on 2527.
      TcpListener listener = new TcpListener(IPAddress.Loopback, port);
      try
      {
         listener.Start();
         return listener;
      }
      catch ( SocketException )
      {
         return Listen(port + 1);
      }
   }

   static void ServeSmtp( )
   {
      while ( true )
      {
         using TcpClient client = smtp.AcceptTcpClient();
         // Serves one connection at a time: it greets with 220 and answers each command with 250,
         // or 354 for DATA.
         StreamReader reader = new StreamReader(client.GetStream());
         StreamWriter writer = new StreamWriter(client.GetStream()) {AutoFlush = true, NewLine = "\r\n"};
         writer.WriteLine("220 test");
         string line ;
         bool data = false ;
         while ( ( line = reader.ReadLine()) != null )
         {
            smtpTranscript += line + "\n";
            // The flag still holds its previous value here, so the DATA line itself gets 354,
            // message lines get no reply, and the lone "." gets 250.
            if ( !data || line == "." )
            {
               writer.WriteLine(line == "DATA" ? "354 go" : "250 ok");
            }
            // Example: "DATA" sets data; "Subject: x" keeps it set; "." clears it.
            data = ( data && line != "." ) || line == "DATA";
         }
      }
   }

   static aprc_ws_mailgeneral SignIn( string usuario )
   {
      // Fills the session the same way Program does from args[0] and args[1].
      IGxContext context = new GxContext();
      context.GetSession().Set("SXServicioSel", "7");
      context.GetSession().Set("Usuario", usuario);
      return new aprc_ws_mailgeneral(context);
   }

   [Fact]
   public void ExecuteSendsTheMail( )
   {
      short errcodigo ;
      string errdescription ;
      // Authentication and Secure are 0, so the fake server sees neither SSL nor credentials;
      // recipients show up as <address> in the SMTP commands.
      SignIn("jperez").execute("localhost", smtpPort, "ventas@x.uy", "Ventas", 0, 0, "", "", "[\"ana@x.uy\",\"luis@x.uy\"]", "[\"auditoria@x.uy\"]", "Factura 1001", attachdir, "[\"factura.txt\"]", "<p>F</p>", out errcodigo, out errdescription);
      Assert.Equal(0, errcodigo);
      Assert.Equal("", errdescription);
      foreach ( string expected in new[] {"<ana@x.uy>", "<luis@x.uy>", "<auditoria@x.uy>", "Subject: Factura 1001", "name=factura.txt"} )
      {
         Assert.Contains(expected, smtpTranscript);
      }
      Assert.Contains("Servicio 7, Usuario jperez,", printed.ToString());
   }

   [Fact]
   public void ExecuteSubmitSendsTheMailInTheBackground( )
   {
      short errcodigo ;
      string errdescription ;
      // An empty Bccjson gives the service no Bcc addresses, and "[]" gives no attachments.
      SignIn("mgomez").executeSubmit("localhost", smtpPort, "ventas@x.uy", "Ventas", 0, 0, "", "", "[\"ana@x.uy\"]", "", "Recibo 2002", attachdir, "[]", "<p>R</p>", out errcodigo, out errdescription);
      // executeSubmit can return before the mail is sent, so this waits up to 5000 ms for the
      // service's log line; the timeout result is ignored, and the asserts that follow fail if the
      // line never appeared.
      SpinWait.SpinUntil(() => printed.ToString().Contains("Usuario mgomez"), 5000);
      Assert.Contains("Subject: Recibo 2002", smtpTranscript);
      Assert.Contains("Usuario mgomez", printed.ToString());
   }

   [Fact]
   public void ExecuteUdpGivesBackWhyAMailWithNoRecipientFails( )
   {
      short errcodigo ;
      // With "[]" as To, the mail has no recipient, so SmtpClient.Send throws; the service catches
      // the exception and replies with errcodigo 1 and its message, which this test expects to
      // mention "recipient".
      Assert.Contains("recipient", SignIn("jperez").executeUdp("localhost", smtpPort, "ventas@x.uy", "Ventas", 0, 0, "", "", "[]", "", "Nada", attachdir, "[]", "<p>x</p>", out errcodigo));
      Assert.Equal(1, errcodigo);
   }

}
