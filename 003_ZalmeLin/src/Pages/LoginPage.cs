/*
 * Login screen, kept as one shared instance created by the static constructor. Construction loads
 * settings, extracts an embedded formula file and defaults if needed, builds the controls, and
 * fills them from the stored settings. A login runs LoginClicked (validation), then SaveCredential
 * (persisting the switches and credentials), then startLogin, which disables the Login button,
 * starts the spinner and hands a callback to the socket hub. processResponse handles the reply; on
 * success navigateOnConnected stores the session values, tells the quote page, and moves on to the
 * main page or back. The Login button's enabled state serves as the "no login in progress" flag
 * that the tap, appearing and back-button handlers all check.
 */
using System;
using Xamarin.Forms;
using ZalmeLin.Chart.Main;
using System.Reflection;
using ZalmeLin.Common;
using System.IO;
using ZalmeLin.Chart.Pages.Models;
using ZalmeLin.Models;
using Base;
using Base.Services.Web.Login;
using OxyPlot;
using OxyPlot.Xamarin.Forms;

namespace ZalmeLin.Pages
{
	class LoginPage : BaseContentPage
	{
		#region Define Members

        private ActivityIndicator activityIndicator;
        private Label header;
        private Switch saveCredential;
        private Switch autoLogin;
        private Switch screenSwitch;
        private Entry nameEntry;
        private Entry passwordEntry;
        private Button Login;
        private Button Update;
        private Label MessageLabel;
        private Label CompanyInfo;
        /// <summary>
        /// Stays true until the first successful login, so auto-login fires at most until then, not
        /// every time the page reappears.
        /// </summary>
        private bool canAutologin = true;

        public static LoginPage current;
        /// <summary>
        /// Runs once before LoginPage is first used. It records a device string built from the
        /// integer values of the idiom and OS enums, then creates the shared instance, so the full
        /// constructor runs here.
        /// </summary>
        static LoginPage()
        {
            StockItem.deviceString = "Idiom:" + (int)Device.Idiom + ";OS:" + (int)Device.OS + ";";
            current = new LoginPage();
        }
		#endregion

		#region Constructors

        public LoginPage() {
            // Must come first: the title and the later UpdateUI call read values that LoadSettings
            // fills into Context.Settings.
            LoadSettings();

            // Gives e.g. "Title 1.2", but UpdateUI later in this constructor sets Title again from
            // Context.Settings.Title alone.
            Title = Context.Settings.Title + GetVersion();
            header = new Label()
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center
            };
           
            var color = Device.OS == TargetPlatform.iOS?Color.FromRgba(0, 192, 0, 255):Color.Green;
            int w;
 
            // Starts disabled; OnAppearing enables it when the page is shown.
            Login =  new Button()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = StockItemBase.loginString,
                BackgroundColor = color,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)) + 2,
                WidthRequest = StockItemBase.isPhone?120:240,
                IsEnabled = false
            };

            Login.Clicked += LoginClicked;

            w = StockItemBase.isPhone ? 72 : 100;
 
            // Hidden here; UpdateUI shows it only when updates are enabled and an update URL is
            // set.
            Update = new Button()
            {
                Text = StockItemBase.Update,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) - 2,
                IsVisible = false
            };
            Update.Clicked += Update_Clicked;

            activityIndicator = new ActivityIndicator()
            {
                IsRunning = false,
                WidthRequest = 100
            };

            nameEntry = new Entry()
            {
                Keyboard = Keyboard.Url,
                Placeholder = StockItemBase.UserName
            };
            passwordEntry = new Entry()
            {
                Keyboard = Keyboard.Default,
                IsPassword = true,
                Placeholder = StockItemBase.Password
            };
            autoLogin = new Switch()
            {
                HorizontalOptions = LayoutOptions.Center
            };
            saveCredential = new Switch()
            {
                HorizontalOptions = LayoutOptions.Center
            };

            CompanyInfo = new Label()
                {
                    VerticalOptions = LayoutOptions.End,
                    TextColor = OxyTheme.ButtonColor.ToXamarinForms()
                };

                MessageLabel = new Label()
                {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.Red
                };
 
                screenSwitch = new Switch()
                    {
                        IsToggled = Context.Settings.ScreenOn
                    };

            #region layout

                Content = new StackLayout
                {
                    Children = {
                    header,
                        new StackLayout {
                            Orientation = StackOrientation.Horizontal,
                            Children = 
                            {
                                new StackLayout()
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children = {
                                        nameEntry,
                                        passwordEntry
                                    }
                                },
                                new StackLayout(){Children = {new Label{Text = StockItemBase.ScreenOn},screenSwitch}}
                            },
                            Padding = new Thickness(5,0,5,0) 
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = {
                                new Label{Text = StockItemBase.autoLoginString,HorizontalOptions = LayoutOptions.Center},
                                autoLogin,
                                new Label{Text = StockItemBase.savePassword,HorizontalOptions = LayoutOptions.Center},
                                saveCredential
                            }
                        },
                        new StackLayout 
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = {
                                Update,
                                Login,
                                activityIndicator
                            }
                        },
                        MessageLabel,
                    CompanyInfo
                    }
                };
             
            #endregion
            // Tapping the company/phone label opens the home page in the web page, but only while
            // no login is in progress.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += tapGestureRecognizer_Tapped;
            CompanyInfo.GestureRecognizers.Add(tapGestureRecognizer);

            // Copies the stored settings into the controls before loading formulas. The formula
            // file was extracted by LoadSettings at the start of the constructor.
            UpdateUI();
            Context.Settings.LoadFormula();
		}

        private void tapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Login.IsEnabled)
            {
                Navigate(Globals.HomePage, 0);
            }
        }
        string GetVersion()
        {
            return string.Format(" {0}.{1}", 1, 2);
        }
        /// <summary>
        /// Refreshes the title and company/phone text and clears any message. It is also called
        /// after a successful login.
        /// </summary>
        void UpdateUI2()
        {
            Title = Context.Settings.Title;
            CompanyInfo.Text = Context.Settings.Company +"\r\n" + Context.Settings.Tel;
            MessageLabel.Text = string.Empty;
        }
        /// <summary>
        /// The credential switches and fields reflect whatever SaveCredential last stored. When
        /// saving was off, the password is empty and the user name keeps its last saved value.
        /// </summary>
        void UpdateUI()
        {
            UpdateUI2();
            Update.IsVisible = Context.Settings.ShowUpdate && !string.IsNullOrEmpty(Context.Settings.UpdateURL);
            saveCredential.IsToggled = Context.Settings.IsSaveCredentials;
            autoLogin.IsToggled = Context.Settings.IsAutoLogin;
            passwordEntry.Text = Context.Settings.Password;
            nameEntry.Text = Context.Settings.UserName;
        }
        /// <summary>
        /// Copies an embedded resource to a file only when that file does not exist yet, so an
        /// existing file is never replaced. Any exception is swallowed; if extraction fails no file
        /// is written and a later call tries again.
        /// </summary>
        void releaseResource(Assembly assemble, string resource, string fileName)
        {
            if (!FileUtils.file.FileExists(fileName))
            {
                try
                {
                    // Embedded resources are looked up under the "ZalmeLin.Files." prefix.
                    Stream s = assemble.GetManifestResourceStream("ZalmeLin.Files." + resource);
                    if (s != null)
                    {
                        // The buffer is sized to the whole stream length, and the bytes read are
                        // written out in one save.
                        byte[] b = new byte[s.Length];
                        int n = s.Read(b, 0, b.Length);
                        FileUtils.file.SaveToFile(fileName, b);
                    }
                }
                catch 
                {
                }
            }


        }
        void LoadSettings()
        {
            // The embedded files live in the assembly that defines App, under the
            // "ZalmeLin.Files." prefix.
            var assembly = typeof(App).GetTypeInfo().Assembly;
            releaseResource(assembly, "formula.dat", "formula.dat");
            
            Context.Settings.Load();
            // Defaults are reloaded when the language changed or when IPS or Title is empty, as on
            // a first run. If the resource is missing, the defaults are skipped but the language
            // flag is still cleared.
            if (Context.Settings.LanguageChanged || string.IsNullOrEmpty(Context.Settings.IPS) || string.IsNullOrEmpty(Context.Settings.Title))
            {
                var st = assembly.GetManifestResourceStream("ZalmeLin.Files." + Context.Settings.GetSettingFile());
                if (st != null)
                {
                    Context.Settings.LoadDefaultSettings(st); // default
                }
                Context.Settings.LanguageChanged = false;
            }

        }

        public void SetMessage(string message)
        {
            MessageLabel.Text = message;
        }

        void Update_Clicked(object sender, System.EventArgs e)
        {
            // Reachable only when the Update button is visible, which requires a non-empty
            // UpdateURL.
            Device.OpenUri(new Uri(Context.Settings.UpdateURL));
        }

        /// <summary>
        /// With the save switch on, it stores auto-login, user name and password. With it off, it
        /// clears auto-login and the password but keeps the stored user name. Save errors are
        /// swallowed so the login still proceeds.
        /// </summary>
        void SaveCredential()
        {
            try
            {
                if (saveCredential.IsToggled)
                {
                    Context.Settings.IsSaveCredentials = true;
                    Context.Settings.IsAutoLogin = autoLogin.IsToggled;
                    Context.Settings.UserName = nameEntry.Text;
                    Context.Settings.Password = passwordEntry.Text;
                }
                else
                {
                    Context.Settings.IsAutoLogin = false;
                    Context.Settings.IsSaveCredentials = false;
                    Context.Settings.Password = "";
                }

                Context.Settings.Save();
            }
            catch (Exception)
            { }
        }

        void LoginClicked(object sender, EventArgs e)
        {
            // Blank or whitespace-only input stops here, before anything is saved or sent.
            if (string.IsNullOrWhiteSpace(nameEntry.Text) || string.IsNullOrWhiteSpace(passwordEntry.Text))
            {
                SetMessage(StockItemBase.UserPassEmpty);
                return;
            }

            // Credentials are saved before the request, so they persist even if the login then
            // fails.
            SaveCredential();
            startLogin();
        }

        void startLogin()
        {
            // A disabled Login button marks a login in progress; processResponse or the back
            // button re-enables it.
            Login.IsEnabled = false;
            activityIndicator.IsRunning = true;
            SetMessage(string.Empty);
            // The reply, or null on a network failure, arrives in processResponse through this
            // callback.
            Base.Services.Socket.SocketHub.StartLogin(nameEntry.Text, passwordEntry.Text, (x) => processResponse(x));
        }

        /// <summary>
        /// Stores the ticket and extra parameters with the name and password from the entry fields,
        /// then notifies the quote page before any navigation.
        /// </summary>
        void navigateOnConnected(string ticket, string paramsToAdd, string username, string password)
        {
            Context.AppContext.SessionTicket = ticket;
            Context.AppContext.ParamsToAdd = paramsToAdd;
            Context.AppContext.UserName = nameEntry.Text;
            Context.AppContext.Password = passwordEntry.Text; 

           

            UpdateUI2();
            GetQuotePage().OnLoginOK();

            // When the login page is the root of the stack (it was the start page), the main page
            // is pushed on top. Otherwise it was pushed over other pages and is popped to return
            // to them.
            if (Navigation.NavigationStack[0].Equals(this))
            {
                OpenPage(GetMainPage());
            }
            else
            {
                ClosePage();
            }


            // Applies the screen-on switch both to the setting and, when a screen service is
            // present, to the device.
            Context.Settings.ScreenOn = screenSwitch.IsToggled;
            if (FileUtils.screen != null)
            {
                FileUtils.screen.KeepScreenOn(screenSwitch.IsToggled);
            }

            Login.IsEnabled = true;
            // Blocks later auto-logins when this page appears again.
            canAutologin = false;
        }

        /// <summary>
        /// Three outcomes: null means a network error; IsOk continues to navigation; any other
        /// reply shows the first non-null of the friendly message, error message or error code. In
        /// the two failure cases the Login button is re-enabled.
        /// </summary>
        void processResponse(LoginInfo info)
        {
            activityIndicator.IsRunning = false;

            if (info == null)
            {
                Login.IsEnabled = true;
                SetMessage(StockItemBase.NetworkError);
            }
            else if (info.IsOk())
            {
                navigateOnConnected(info.Ticket, info.ParamsToAdd, info.UserName, info.Password);
            }
            else
            {
                SetMessage(info.FriendlyErrorMessage ?? info.ErrorMessage ?? info.ErrorCode);
                Login.IsEnabled = true;
            }
        }

		#endregion
        /// <summary>
        /// Each appearance re-enables Login, clearing any earlier in-progress state. It then starts
        /// an auto-login only if no login has succeeded yet and the auto-login switch is on.
        /// </summary>
        protected override void OnAppearing()
        {
            DatamodelsManager.Current.AppNotifyExit(this, EventArgs.Empty);
            base.OnAppearing();
            Login.IsEnabled = true;
            if (canAutologin && autoLogin.IsToggled)
            {
                startLogin();
            }
        }

        /// <summary>
        /// During a login, Back cancels it: it stops the socket hub, restores the button and
        /// spinner, and consumes the press. Otherwise Back gets default handling only when this
        /// page is the stack root; elsewhere it is consumed, so Back cannot pop the login page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (!Login.IsEnabled)
            {
                Login.IsEnabled = true;
                activityIndicator.IsRunning = false;
                Base.Services.Socket.SocketHub.Stop();
                return true;
            }

            if (Navigation.NavigationStack[0].Equals(this))
            {
                return base.OnBackButtonPressed();
            }
            return true;
        }
	}
}
