/*
 * Sends a general email by passing host, port, sender, credentials, recipient, attachment and body
 * values to a WS_MailGeneral_GX16 object, together with a service number and user name read from
 * the web session. Every entry point copies its arguments into private fields, and initialize must
 * run before executePrivate, because it fetches the session and creates that object. execute runs
 * the send on the calling thread and hands back the error code and description it returns.
 * executeSubmit runs it on a thread-pool thread in a fresh instance instead, and executeUdp wraps
 * execute to return the description as its value.
 */
using GeneXus.Application;
using GeneXus.Cache;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Distributed;
using GeneXus.Http;
using GeneXus.Metadata;
using GeneXus.Procedure;
using GeneXus.Reorg;
using GeneXus.Search;
using GeneXus.Utils;
using GeneXus.Web;
using GeneXus.WebControls;
using System;
using System.Data.SqlClient;
using System.Threading;
namespace GeneXus.Programs {
   public class aprc_ws_mailgeneral : GXProcedure {
      /// <summary>
      /// A standalone instance builds its own context, loads the data stores and sets IsMain, so
      /// cleanup closes the connections this instance opened.
      /// </summary>
      public aprc_ws_mailgeneral( )
      {
         context = new GxContext( ) ;
         DataStoreUtil.LoadDataStores( context);
         IsMain = true ;
         context.SetDefaultTheme("TemaAdminLTE");
      }

      /// <summary>
      /// When called from inside another program, the caller's context is shared, and IsMain stays
      /// false so cleanup leaves that context's connections open.
      /// </summary>
      public aprc_ws_mailgeneral( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void release( )
      {
      }

      public void execute( string aP0_Host ,
                           long aP1_Port ,
                           string aP2_Address ,
                           string aP3_Name ,
                           short aP4_Authentication ,
                           short aP5_Secure ,
                           string aP6_UsuNom ,
                           string aP7_UsuCla ,
                           string aP8_Tojson ,
                           string aP9_Bccjson ,
                           string aP10_Subject ,
                           string aP11_Attachdir ,
                           string aP12_Attachmentsjson ,
                           string aP13_Htmltext ,
                           out short aP14_Errcodigo ,
                           out string aP15_Errdescription )
      {
         // executePrivate takes no arguments and reads everything from these fields, so they have
         // to be set before it runs.
         this.AV15Host = aP0_Host;
         this.AV18Port = aP1_Port;
         this.AV8Address = aP2_Address;
         this.AV17Name = aP3_Name;
         this.AV11Authentication = aP4_Authentication;
         this.AV19Secure = aP5_Secure;
         this.AV25UsuNom = aP6_UsuNom;
         this.AV24UsuCla = aP7_UsuCla;
         this.AV22Tojson = aP8_Tojson;
         this.AV12Bccjson = aP9_Bccjson;
         this.AV21Subject = aP10_Subject;
         this.AV9Attachdir = aP11_Attachdir;
         this.AV10Attachmentsjson = aP12_Attachmentsjson;
         this.AV16Htmltext = aP13_Htmltext;
         // The outputs start at 0 and empty, so these are the values returned if the mail object
         // does not change them.
         this.AV13Errcodigo = 0 ;
         this.AV14Errdescription = "" ;
         // initialize has to come before executePrivate, which uses the session and the mail
         // object that it creates.
         initialize();
         executePrivate();
         aP14_Errcodigo=this.AV13Errcodigo;
         aP15_Errdescription=this.AV14Errdescription;
      }

      public string executeUdp( string aP0_Host ,
                                long aP1_Port ,
                                string aP2_Address ,
                                string aP3_Name ,
                                short aP4_Authentication ,
                                short aP5_Secure ,
                                string aP6_UsuNom ,
                                string aP7_UsuCla ,
                                string aP8_Tojson ,
                                string aP9_Bccjson ,
                                string aP10_Subject ,
                                string aP11_Attachdir ,
                                string aP12_Attachmentsjson ,
                                string aP13_Htmltext ,
                                out short aP14_Errcodigo )
      {
         // The description is returned as the method's value, while the error code still comes
         // back through the out parameter.
         execute(aP0_Host, aP1_Port, aP2_Address, aP3_Name, aP4_Authentication, aP5_Secure, aP6_UsuNom, aP7_UsuCla, aP8_Tojson, aP9_Bccjson, aP10_Subject, aP11_Attachdir, aP12_Attachmentsjson, aP13_Htmltext, out aP14_Errcodigo, out aP15_Errdescription);
         return AV14Errdescription ;
      }

      public void executeSubmit( string aP0_Host ,
                                 long aP1_Port ,
                                 string aP2_Address ,
                                 string aP3_Name ,
                                 short aP4_Authentication ,
                                 short aP5_Secure ,
                                 string aP6_UsuNom ,
                                 string aP7_UsuCla ,
                                 string aP8_Tojson ,
                                 string aP9_Bccjson ,
                                 string aP10_Subject ,
                                 string aP11_Attachdir ,
                                 string aP12_Attachmentsjson ,
                                 string aP13_Htmltext ,
                                 out short aP14_Errcodigo ,
                                 out string aP15_Errdescription )
      {
         aprc_ws_mailgeneral objaprc_ws_mailgeneral;
         // The parameterless constructor gives the queued instance its own context, so the
         // background run does not share the caller's context object.
         objaprc_ws_mailgeneral = new aprc_ws_mailgeneral();
         objaprc_ws_mailgeneral.AV15Host = aP0_Host;
         objaprc_ws_mailgeneral.AV18Port = aP1_Port;
         objaprc_ws_mailgeneral.AV8Address = aP2_Address;
         objaprc_ws_mailgeneral.AV17Name = aP3_Name;
         objaprc_ws_mailgeneral.AV11Authentication = aP4_Authentication;
         objaprc_ws_mailgeneral.AV19Secure = aP5_Secure;
         objaprc_ws_mailgeneral.AV25UsuNom = aP6_UsuNom;
         objaprc_ws_mailgeneral.AV24UsuCla = aP7_UsuCla;
         objaprc_ws_mailgeneral.AV22Tojson = aP8_Tojson;
         objaprc_ws_mailgeneral.AV12Bccjson = aP9_Bccjson;
         objaprc_ws_mailgeneral.AV21Subject = aP10_Subject;
         objaprc_ws_mailgeneral.AV9Attachdir = aP11_Attachdir;
         objaprc_ws_mailgeneral.AV10Attachmentsjson = aP12_Attachmentsjson;
         objaprc_ws_mailgeneral.AV16Htmltext = aP13_Htmltext;
         objaprc_ws_mailgeneral.AV13Errcodigo = 0 ;
         objaprc_ws_mailgeneral.AV14Errdescription = "" ;
         // The new context is primed from the caller's context before initialize reads the session
         // from it.
         objaprc_ws_mailgeneral.context.SetSubmitInitialConfig(context);
         objaprc_ws_mailgeneral.initialize();
         // The work is queued and this method returns without waiting, and PropagateCulture wraps
         // the callback so the queued run uses the caller's culture.
         ThreadPool.QueueUserWorkItem( PropagateCulture(new WaitCallback( executePrivateCatch )),objaprc_ws_mailgeneral);
         aP14_Errcodigo=this.AV13Errcodigo;
         aP15_Errdescription=this.AV14Errdescription;
      }

      /// <summary>
      /// Receives the queued instance as stateInfo and runs its send, logging any exception to the
      /// event log under "Design" before throwing it again.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((aprc_ws_mailgeneral)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw e;
         }
      }

      void executePrivate( )
      {
         // The selected service comes from the session key "SXServicioSel", parsed with "." as the
         // decimal separator and truncated to a long.
         AV20servicio = (long)(NumberUtil.Val( AV26webSession.Get("SXServicioSel"), "."));
         AV23usuario = AV26webSession.Get("Usuario");
         // The port is narrowed to short here, so 587 passes unchanged but a value above 32767
         // wraps: 70000 becomes 4464. The error code and description come back by ref straight
         // into the output fields.
         AV27WS_MailGeneral_Gx16.execute(AV20servicio, AV23usuario, AV15Host, (short)AV18Port, AV8Address, AV17Name, AV11Authentication, AV19Secure, AV25UsuNom, AV24UsuCla, AV22Tojson, AV12Bccjson, AV21Subject, AV9Attachdir, AV10Attachmentsjson, AV16Htmltext, ref AV13Errcodigo, ref AV14Errdescription);
         // Cleanup runs only when the send returns, so an exception thrown by the mail call skips
         // it.
         cleanup();
      }

      public override void cleanup( )
      {
         CloseOpenCursors();
         // Connections are closed only for an instance that created its own context, never for one
         // that shares a caller's context.
         if ( IsMain )
         {
            context.CloseConnections() ;
         }
         exitApplication();
      }

      protected void CloseOpenCursors( )
      {
      }

      public override void initialize( )
      {
         // The session comes from the context, so it is the caller's session when the context is
         // shared and the new context's session in the submit path.
         AV26webSession = context.GetSession();
         AV23usuario = "";
         // The mail object is bound to this instance's context and created again on every
         // initialize.
         AV27WS_MailGeneral_Gx16 = new SdtWS_MailGeneral_GX16(context);
         /* GeneXus formulas */
         context.Gx_err = 0;
      }

      private short AV11Authentication ;
      private short AV19Secure ;
      private short AV13Errcodigo ;
      private long AV18Port ;
      private long AV20servicio ;
      private string AV22Tojson ;
      private string AV12Bccjson ;
      private string AV10Attachmentsjson ;
      private string AV16Htmltext ;
      private string AV15Host ;
      private string AV8Address ;
      private string AV17Name ;
      private string AV25UsuNom ;
      private string AV24UsuCla ;
      private string AV21Subject ;
      private string AV9Attachdir ;
      private string AV14Errdescription ;
      private string AV23usuario ;
      private IGxSession AV26webSession ;
      private short aP14_Errcodigo ;
      private string aP15_Errdescription ;
      private SdtWS_MailGeneral_GX16 AV27WS_MailGeneral_Gx16 ;
   }

}
