/* Stand-in for the GeneXus .NET runtime: only what the generated code calls. */
using GeneXus.Application;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
namespace GeneXus.Application {
   public interface IGxSession
   {
      string Get( string key );
      void Set( string key ,
                string value );
   }

   public interface IGxContext
   {
      short Gx_err { get; set; }
      IGxSession GetSession( );
      void SetDefaultTheme( string theme );
      void SetSubmitInitialConfig( IGxContext parent );
      void CloseConnections( );
   }

   public class GxWebSession : IGxSession
   {
      public string Get( string key )
      {
         return values.GetValueOrDefault( key, "") ;
      }

      public void Set( string key ,
                       string value )
      {
         values[key] = value;
      }

      private Dictionary<string, string> values = new Dictionary<string, string>();
   }

   public class GxContext : IGxContext
   {
      public short Gx_err { get; set; }
      public IGxSession GetSession( )
      {
         return session ;
      }

      public void SetDefaultTheme( string theme )
      {
      }

      public void SetSubmitInitialConfig( IGxContext parent )
      {
         session = parent.GetSession();
      }

      /// <summary>
      /// Does nothing in this stub, whereas the GeneXus runtime closes the context's open database
      /// connections here.
      /// </summary>
      public void CloseConnections( )
      {
      }

      private IGxSession session = new GxWebSession();
   }

}

namespace GeneXus.Procedure {
   public abstract class GXProcedure
   {
      public abstract void initialize( );

      public abstract void cleanup( );

      protected void exitApplication( )
      {
      }

      protected WaitCallback PropagateCulture( WaitCallback callback )
      {
         CultureInfo culture = CultureInfo.CurrentCulture;
         return stateInfo => {
            CultureInfo.CurrentCulture = culture;
            callback( stateInfo);
         } ;
      }

      protected IGxContext context ;
      protected bool IsMain ;
   }

}

namespace GeneXus.Data.NTier {
   public class DataStoreUtil
   {
      public static void LoadDataStores( IGxContext context )
      {
      }

   }

}

namespace GeneXus.Utils {
   public class NumberUtil
   {
      public static decimal Val( string text ,
                                 string decimalPoint )
      {
         decimal value ;
         decimal.TryParse( text.Replace( decimalPoint, "."), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
         return value ;
      }

   }

   public class GXUtil
   {
      public static void SaveToEventLog( string source ,
                                         Exception e )
      {
         Console.Error.WriteLine( source + ": " + e);
      }

   }

}

namespace GeneXus.Cache {}
namespace GeneXus.Distributed {}
namespace GeneXus.Http {}
namespace GeneXus.Metadata {}
namespace GeneXus.Reorg {}
namespace GeneXus.Search {}
namespace GeneXus.Web {}
namespace GeneXus.WebControls {}
