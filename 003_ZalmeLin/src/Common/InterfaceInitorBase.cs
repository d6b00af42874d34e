/*
 * Installs the app's implementations for progress, settings storage and main-thread dispatch into
 * static slots; it must run before shared code uses them.
 */
using System;
using Base.Context.Storage;
using ZalmeLin.Chart.Main;
using ZalmeLin.Chart.Pages.Stocks;

namespace ZalmeLin.Common
{
    public class InterfaceInitorBase
    {
        public static void InitInterface()
        {
            StocksProgress.Progress = new SkyProgress();
            Base.Context.Settings.storage = new WindowsStoreStorage();
            GlobalRelayer.Relayer = new SkyCoreDispatcher();
        }
    }
}
