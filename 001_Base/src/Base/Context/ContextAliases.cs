// The files of the ZalmeLin.* namespaces name the settings and state as Context.Settings and
// Context.AppContext, and AppContext next to `using System;`: both mean Base.Context.
global using Context = Base.Context;
global using AppContext = Base.Context.AppContext;
