/*
 * Holds process-wide quote state: securities by ID, exchanges, field definitions, blocks, menu and
 * prompt lists, host addresses and layout sizes. The favourites logic checks and saves
 * BlockList[0], while SwitchFavorite and InitSelf edit selfStock, so it expects BlockList[0] to be
 * that same block. InitSelf must run after VarIDDict is filled, since it resolves saved codes
 * through it. ClearAll empties the server-supplied tables and menu lists.
 */
using Base.Context;
using OxyPlot;
using ZalmeLin.Chart.Pages.Models;
using Base.Xml;
using System.Collections.Generic;
using System;

namespace ZalmeLin.Chart.Main {
    public static class Globals {
        /// <summary>
        /// Runs once, before any member is first used, and sets the page margin and the default
        /// frame version.
        /// </summary>
        static Globals() {
            Margin = new OxyThickness(10d, 20d, 10d, 10d);
            WrapFrame.DefaultVersion = "1.9.5.0";
        }
        /// <summary>
        /// 证券代码对象表（用于查找“证券代码字符串/证券名称”）
        /// </summary>
        public static Dictionary<int, StockItem> VarIDDict = new Dictionary<int, StockItem>();
        /// <summary>
        /// 交易所代码对象表
        /// </summary>
        internal static Dictionary<byte, ExchangeInfo> ExchDict = new Dictionary<byte, ExchangeInfo>();
        /// <summary>
        /// 行情字段定义
        /// </summary>
        public static Dictionary<byte, FieldInfo> FieldList = new Dictionary<byte, FieldInfo>();
        /// <summary>
        /// 自定义版块
        /// </summary>
        public static CBlock selfStock = new CBlock { Code = StockItemBase.Favorites, vStock = new List<int>() };
        /// <summary>
        /// 交易中心和专家中心版块
        /// </summary>
        public static IList<CBlock> BlockList = new List<CBlock>();
        /// <summary>
        /// 命令文件表
        /// </summary>
        public static IList<UrlPages>[] CommandList = new IList<UrlPages>[]{ 
            new List<UrlPages>(),                           //系统菜单
            new List<UrlPages>(),                           //系统快捷功能菜单
            new List<UrlPages>(),                           //自定义菜单
            new List<UrlPages>(),                           //自定义快捷菜单
            new List<UrlPages>()                            //欢迎提示
        };
        /// <summary>
        /// 开平主机IP地址
        /// </summary>
        internal static IList<CIPInfo> IPList = new List<CIPInfo>();
        /// <summary>
        /// 用户版本属性
        /// </summary>
        public static uint[] UserInfo = new uint[4];
        /// <summary>
        /// 行情主页地址
        /// </summary>
        public static UrlPages HomePage = new UrlPages { Name=StockItemBase.HomePage, URL=Settings.HomePage };
        /// <summary>
        /// 资讯中心地址
        /// </summary>
        public static UrlPages NewsPage = new UrlPages { Name=StockItemBase.News, URL=Settings.NewsPage };
        /// <summary>
        /// 右侧坐标宽度
        /// </summary>
        internal static int ScaleWidth = 70;
        /// <summary>
        /// 底部指标栏高度
        /// </summary>
        internal static double FootHeight = 50.0;
        /// <summary>
        /// 与页内容的间隔
        /// </summary>
        public static OxyThickness Margin { get; private set; }

        /// <summary>
        /// 添加一条提示信息
        /// </summary>
        /// <param name="message">提示信息内容</param>
        /// <returns>false:没有添加成功</returns>
        public static bool AddPrompt(UrlPages message) {
            // A message of three characters or fewer, such as "abc", clears every prompt and
            // returns false; a longer message is appended.
            if (message.URL.Length > 3) {//欢迎文本至少4个字
                CommandList[4].Add(message);
                return true;
            }
            CommandList[4].Clear();
            return false;
        }
        /// <summary>
        /// 保存自定义版块
        /// 写入配置文件
        /// </summary>
        public static void SaveFavoriteBlock() {
            // Requires at least one block. Codes are joined with a trailing separator, so stocks
            // with codes A and B save "A;B;". Every ID must be in VarIDDict or the lookup throws,
            // and an empty block saves an empty string.
            var block = BlockList[0];
            if (block.vStock.Count > 0) {
                string blockCodes = "";
                for (int inx = 0; inx < block.vStock.Count; inx++) {
                    var item = VarIDDict[block.vStock[inx]];
                    blockCodes += item.CodeAll + ";";
                }
                Settings.Favorite = blockCodes;
            }
            else {
                Settings.Favorite = "";
            }
            Settings.Save();
        }
        /// <summary>
        /// 切换自选状态
        /// 证券状态保存到ID列表中
        /// </summary>
        /// <param name="item">证券对象</param>
        /// <returns>true:添加入自选股</returns>
        public static bool SwitchFavorite(StockItem item) {
            // Toggles membership and saves at once; returns true only when the stock was added.
            bool isFavorite = false;
            if (isSelfStock(item)) {
                selfStock.vStock.Remove(item.ID);
            }
            else {
                selfStock.vStock.Add(item.ID);
                isFavorite = true;
            }
            SaveFavoriteBlock();
            return isFavorite;
        }
        /// <summary>
        /// 判断是否为自选股证券
        /// </summary>
        /// <param name="item">证券正常对象</param>
        /// <returns>true:自选股证券</returns>
        public static bool isSelfStock(StockItem item) {
            // With no blocks loaded, no stock counts as a favourite.
            if (BlockList.Count > 0) {
                if (BlockList[0].vStock.IndexOf(item.ID) < 0)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 读取自选证券
        /// </summary>
        public static void InitSelf() {
            // Rebuilds the ID list from the saved codes. For each code it scans VarIDDict and
            // keeps the first match, and it skips codes that have no match.
            selfStock.vStock.Clear();
            if (string.IsNullOrEmpty(Settings.Favorite))
                return;
            string[] vfavorite = Settings.Favorite.Split(';');
            foreach (var vitem in vfavorite)
                foreach (var item in VarIDDict.Values)
                    if (item.CodeAll == vitem) {
                        selfStock.vStock.Add(item.ID);
                        break;
                    }
        }
        /// <summary>
        /// 清空全部数据
        /// </summary>
        public static void ClearAll() {
            // Item views are cleared before VarIDDict is emptied. The CommandList array keeps its
            // five lists, now empty, while selfStock, IPList, UserInfo and Margin stay as they
            // are.
            StockItemBase.ClearList();//清空行情服务器上传的行情列表
            foreach (var item in VarIDDict.Values)//清空行情服务器上传的行情信息
                item.ClearView();
            foreach (var item in CommandList)
                item.Clear();
            VarIDDict.Clear();
            FieldList.Clear();
            ExchDict.Clear();
            BlockList.Clear();
        }
    }
}
