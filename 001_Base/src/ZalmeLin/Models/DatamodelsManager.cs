/*
 * A process-wide singleton, built by the static constructor, that owns the historic data proxy and
 * the stock view model and relays socket feed exceptions to OnException. End stops SocketHub
 * before pausing the historic proxy, and AppNotifyExit is passed straight to that proxy.
 */
using Base.App;
using Base.DataSet;
using Base.DataSet.Historic;
using Base.Services.Socket;
using ZalmeLin.Chart.Historic;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Common;
using ZalmeLin.Models;
using System;

namespace ZalmeLin.Models
{
    public class DatamodelsManager: IAppControl
    {
        /// <summary>
        /// Set only by the static constructor, so it is non-null from the first access to the
        /// class.
        /// </summary>
        public static DatamodelsManager Current { get; private set; }
         
        public EventHandler<Exception> OnException;

        // historical datar manager
        internal HistoricDataProxy HstManager { get; private set; }
       
        // interface componentes
        public StocksViewModelEx StockModel;
  
        // ctos
        static DatamodelsManager()
        {
            Current = new DatamodelsManager();
        }

        private DatamodelsManager()
        {
         
            this.HstManager = new HistoricDataProxy();
            this.StockModel = new StocksViewModelEx();
            this.initialize();

        }
        private void initialize()
        {
            this.initializeProductorException();
        }
        private void initializeProductorException()
        {
            // The static FeedException event is subscribed once, while the single instance is
            // built.
            SocketService.FeedException += this.productorException;
        }

        private void productorException(object sender, Exception e)
        {
            // With no handler attached, the exception is dropped.
            if (this.OnException != null)
            {
                this.OnException(sender, e);
            }
        }

      
     

        #region Public Functions

        /// <summary>
        /// Works through Current, so no instance is needed.
        /// </summary>
        public static void PauseAll()
        {
          Current.HstManager.Pause();
        }
      
        public static void Startup()
        {

        }
      
        public static void End()
        {
            SocketHub.Stop();
            PauseAll();
        }

        public void AppNotifyExit(object sender, EventArgs e)
        {
            this.HstManager.AppNotifyExit(sender, e);
        }

       

        #endregion

       
      
    }
}
