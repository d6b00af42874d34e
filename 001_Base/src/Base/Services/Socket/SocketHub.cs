/*
 * Keeps one process-wide login socket service and exposes static calls to start, pause, resume,
 * stop and refresh it. StartLogin creates the service that Sleep, Resume, Stop and UpdateStock
 * then act on, and each of those does nothing to it while none exists. Sleep pauses the historic
 * manager on DatamodelsManager, while Resume resumes the current SocketHistoricProductor when one
 * exists.
 */
using Base;
using Base.Context;
using Base.Service.Socket;
using Base.Services.Socket.Historic;
using Base.Services.Socket.Login;
using Base.Services.Web.Login;
using ZalmeLin.Models;
using System;

namespace Base.Services.Socket
{
#pragma warning disable 162

    public static class SocketHub
    {
        /// <summary>
        /// Must be assigned before any SocketService is constructed, because every SocketService
        /// field initializer calls Create on it.
        /// </summary>
        public static ITransPortFactory _socketFactory;
        internal static SocketLoginService ls;
        private static DateTime startedTime;
        public static void Sleep()
        {
            if (ls != null)
                ls.Pause();
            DatamodelsManager.Current.HstManager.Pause();
        }

        public static void Resume()
        {
            if (ls != null)
                ls.Resume();
            if (SocketHistoricProductor.Current != null)
                SocketHistoricProductor.Current.Resume();
        }

        public static void Stop()
        {
            if (ls != null)
            {
                ls.Destroy();
                ls = null;
            }
        }

        private static DateTime StartedTime { set { startedTime = value; } }

        static SocketHub()
        {
            StartedTime = DateTime.Now;
        }
       
        /* 开始系统登录，获得帐号密码等信息后，便调用这个函数开始登录系统。
  * 对，很简单的一个接口： */


        public static void StartLogin(string userName, string password,Action<LoginInfo> finished)
        {
            // An earlier login service is shut down before the new one replaces it.
            if (ls!=null)
            {
                ls.Destroy();
            }
            ls = new SocketLoginService();
            // A null exception means success, and finished then receives the service's Info; on
            // any error finished receives null.
            ls.BeginLogin(userName, password, (Exception e) =>
                {
                    LoginInfo li = null;
                    if (e == null)
                        li = ls.Info;
                    finished(li);
                });
        }
        public static void UpdateStock()
        {
            if (ls != null)
            {
                ls.UpdateStock();
                // The historic connection is only checked while a login service exists.
                if (SocketHistoricProductor.Current != null)
                    SocketHistoricProductor.Current.IdleTestConnection();
            }
        }

    }
}
#pragma warning restore 162
