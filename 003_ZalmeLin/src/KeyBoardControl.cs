/*
 * Builds an on-screen keyboard as a grid of equal-sized buttons. The constructor flag chooses
 * either a 3-column digit pad or a 10-column alphanumeric layout. Each button click is forwarded
 * through KeyPressed with the button as sender, so subscribers read the key from its text.
 */
using System;
using Xamarin.Forms;
namespace ZalmeLin
{
    class KeyBoardControl : Grid
    {
        bool bNumricOnly;
        string[] t_NumricOnly = new string[] { 
            "123",
            "456",
            "789",
            " 0<"
        };

        /// <summary>
        /// Each string is one row and each character is one column. A space leaves its cell empty,
        /// so in "*ZXCVBNM &lt;" column 8 has no button and "&lt;" sits in column 9.
        /// </summary>
        string[] t = new string[] { 
            "1234567890", 
            "QWERTYUIOP", 
            "?ASDFGHJKL", 
            "*ZXCVBNM <"};

        public event EventHandler KeyPressed;

        public KeyBoardControl(bool bNumric=false)
        {
            this.bNumricOnly = bNumric; 
            RowSpacing = 0;
            ColumnSpacing = 0;

            var cRow = 4;
            for (var i = 0; i < cRow; i++)
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }


        {
            var cColumn = bNumric ? 3 : 10;
            for (var i = 0; i < cColumn; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }
            var names = bNumric ? t_NumricOnly : t;
            for (var i = 0; i < cRow; i++)
            {
                for (var k = 0; k < names[i].Length; k++)
                {
                    // Spaces are skipped rather than added as blank buttons, which keeps the other
                    // keys at their character index.
                    if (names[i][k] != ' ')
                    {
                        var b = new Button { Text = names[i][k].ToString() };
                        if (!bNumric)
                            b.FontSize = 13;
                        b.Clicked += Button_Clicked;
                        Children.Add(b, k, i);
                    }
                }
            }
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            if (KeyPressed != null)
            {
                KeyPressed(sender, e);
            }
        }
    }
}
