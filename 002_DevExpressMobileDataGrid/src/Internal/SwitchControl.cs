/*
 * A switch with bindable TextOn and TextOff properties, readable through plain properties but set
 * only through the bindable properties, plus an Android size adjustment.
 */
using Xamarin.Forms;
using System.Linq.Expressions;
using DevExpress.Mobile.Core;
namespace DevExpress.Mobile.DataGrid.Internal {
	public class SwitchControl : Switch {
		public static readonly BindableProperty TextOnProperty = BindingUtils.CreateProperty<SwitchControl, string>(p => p.TextOn, null);
		public static readonly BindableProperty TextOffProperty = BindingUtils.CreateProperty<SwitchControl, string>(p => p.TextOff, null);
		public string TextOn { get { return (string)GetValue(TextOnProperty); } }
		public string TextOff { get { return (string)GetValue(TextOffProperty); } }
		protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint) {
			SizeRequest sizeRequest = base.OnSizeRequest(widthConstraint, heightConstraint);
			if(Device.OS == TargetPlatform.Android) {
				// Only on Android and only when the base request has width -0.5 are the minimum
				// and requested size both set to 104 by 38; in every other case the base result is
				// returned unchanged.
				if(sizeRequest.Request.Width == -0.5) {
					sizeRequest.Minimum = new Size(104, 38);
					sizeRequest.Request = sizeRequest.Minimum;
				}
			}
			return sizeRequest;
		}
	}
}
