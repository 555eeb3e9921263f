/*
 * Runs one mail request from the command line: args[0] and args[1] go into the session as
 * SXServicioSel and Usuario, and the returned error code and description are printed.
 */
using GeneXus.Application;
using System;
namespace GeneXus.Programs {
   public class Program
   {
      public static void Main( string[] args )
      {
         short errcodigo ;
         string errdescription ;
         IGxContext context = new GxContext( ) ;
         context.GetSession().Set("SXServicioSel", args[0]);
         context.GetSession().Set("Usuario", args[1]);
         // Needs at least sixteen arguments; args[3], args[6] and args[7] go through long.Parse
         // and short.Parse, which throw on non-numeric text.
         new aprc_ws_mailgeneral(context).execute(args[2], long.Parse(args[3]), args[4], args[5], short.Parse(args[6]), short.Parse(args[7]), args[8], args[9], args[10], args[11], args[12], args[13], args[14], args[15], out errcodigo, out errdescription);
         Console.WriteLine("Errcodigo: " + errcodigo + ", Errdescription: " + errdescription);
      }

   }

}
