using System;

namespace Base.App
{
    /// <summary>
    /// Told when the application exits.
    /// </summary>
    public interface IAppControl
    {
        void AppNotifyExit(object sender, EventArgs e);
    }
}
