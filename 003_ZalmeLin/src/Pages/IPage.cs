namespace ZalmeLin.Pages
{
    interface IPage
    {
        void Startup();
        void End();
    }

    /// <summary>
    /// Marks the page that shows the quote list (BaseContentPage.GetMainPage).
    /// </summary>
    interface IMainPage
    {
    }
    
    /// <summary>
    /// Values are fixed explicitly, so existing numbers must not be reordered or reused.
    /// </summary>
    enum MainCommand
    {
        cmdLogin = 0,
        cmdHomePage = 1,
        cmdPublicNotice = 2,
        cmdFavoriates = 3,
        cmdNews = 4,
        cmdInfoPage = 5,
        cmdUpdate = 6,
        cmdAlert = 7,
    }
}
