/*
 * Loads an embedded image resource chosen for screen density by inserting a suffix before the file
 * extension. The suffix is computed on first use and cached in a static field.
 */
using Xamarin.Forms;

namespace DevExpress.Mobile.Core {
	public static class ResourceFileImageSource {
		static string dpiSuffix;
		public static ImageSource Create(string resourceFileName) {
			if(string.IsNullOrEmpty(dpiSuffix))
				dpiSuffix = CalculateDpiSuffix();
			return  ImageSource.FromResource(CalculateResourceName(resourceFileName, dpiSuffix));
		}

		static string CalculateResourceName(string resourceFileName, string dpiSuffix) {
			int index = resourceFileName.LastIndexOf('.');
			if(index < 0)
				return resourceFileName + dpiSuffix;
			return resourceFileName.Insert(index, dpiSuffix);
		}

        public static string CalculateDpiSuffix() {
			IEnvironmentService service = GlobalServices.Instance.GetService<IEnvironmentService>();
			if(service == null)
                return "@1x"; 
			int dpi = service.ScreenDpi;
			if(dpi >= 400)
				return "@3x";
			if(dpi < 240)
				return "@1x"; 
            return "@2x";
		}
	}
}
