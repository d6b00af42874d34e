namespace OxyPlot
{
	/// <summary>
	/// The colours every chart, quote cell and button draws with. Prices that rose are red and
	/// prices that fell are green. The app picks the light or the dark set at start-up.
	/// </summary>
	public static class OxyTheme
	{
		public static OxyColor ForeColor;
		public static OxyColor BackColor;
		public static OxyColor UpColor;
		public static OxyColor DownColor;

		/// <summary>
		/// Text of the buttons that are not active (an active one shows UpColor).
		/// </summary>
		public static OxyColor ButtonColor;

		/// <summary>
		/// Colours of the price and formula lines, taken in turn. The array is filled in place, so a
		/// copy of the reference follows a theme change.
		/// </summary>
		public static readonly OxyColor[] LineColors = new OxyColor[8];

		static OxyTheme()
		{
			InitDark();
		}

		public static void InitLight()
		{
			ForeColor = OxyColors.Black;
			BackColor = OxyColors.White;
			UpColor = OxyColors.Red;
			DownColor = OxyColors.Green;
			ButtonColor = OxyColors.DimGray;
			SetLineColors(OxyColors.Black, OxyColors.DarkOrange, OxyColors.DarkMagenta, OxyColors.Blue,
				OxyColors.Brown, OxyColors.Teal, OxyColors.Olive, OxyColors.Purple);
		}

		public static void InitDark()
		{
			ForeColor = OxyColors.White;
			BackColor = OxyColors.Black;
			UpColor = OxyColors.Red;
			DownColor = OxyColors.Green;
			ButtonColor = OxyColors.LightGray;
			SetLineColors(OxyColors.White, OxyColors.Yellow, OxyColors.Magenta, OxyColors.DeepSkyBlue,
				OxyColors.Orange, OxyColors.Turquoise, OxyColors.Khaki, OxyColors.Violet);
		}

		static void SetLineColors(params OxyColor[] colors)
		{
			colors.CopyTo(LineColors, 0);
		}
	}
}
