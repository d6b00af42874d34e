/*
 * Keeps segmented buttons in step with a single checked index. The collection forwards each
 * button's property changes to the control. An IsChecked change sets the index, and other changes
 * go to an optional native callback. Setting the index rewrites every button's IsChecked and then
 * raises the control's change event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mobile.Core;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class SegmentedButtonControl : View {
        ISegmentedControlNativeCallback nativeCallback;
        public static readonly BindableProperty CheckedButtonIndexProperty =
            BindingUtils.CreateProperty<SegmentedButtonControl, int>(o => o.CheckedButtonIndex, default(int), OnCheckedButtonIndexChanged);
        readonly SegmentedButtonCollection buttons;
        public IList<SegmentedButton> Buttons { get { return buttons; } }
        public int CheckedButtonIndex {
            get { return (int)GetValue(CheckedButtonIndexProperty); }
            set { SetValue(CheckedButtonIndexProperty, value); }
        }
        static void OnCheckedButtonIndexChanged(BindableObject obj, int oldValue, int newValue) {
            var control = (SegmentedButtonControl)obj;
            control.OnCheckedButtonIndexChanged(oldValue, newValue);
        }
        EventHandler CheckedIndexChanged;
        void RaiseCheckedIndexChanged() {
            if(CheckedIndexChanged != null)
                CheckedIndexChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Any IsChecked change, whether checking or unchecking, makes that button's position the
        /// checked index; other properties are passed on together with the button's position.
        /// </summary>
        void OnButtonPropertyChanged(object sender, PropertyChangedEventArgs e) {
            var button = (SegmentedButton)sender;
            if(e.PropertyName == "IsChecked")
                CheckedButtonIndex = Buttons.IndexOf(button);
            else {
                // Until SetNativeCallback is called, property changes other than IsChecked are
                // dropped.
                if(nativeCallback != null)
                    nativeCallback.NotifyButtonPropertyChanged(button, Buttons.IndexOf(button));
            }
        }
        /// <summary>
        /// The forwarding handler is unhooked while IsChecked is written; otherwise each write
        /// would re-enter OnButtonPropertyChanged and move CheckedButtonIndex to the button just
        /// written.
        /// </summary>
        void UpdateButtonsCheckedState() {
            buttons.ItemPropertyChanged -= OnButtonPropertyChanged;
            int count = Buttons.Count;
            // With three buttons and index 2 the result is false, false, true; an index outside
            // 0..Count-1 leaves every button unchecked.
            for(int i = 0; i < count; i++)
                Buttons[i].IsChecked = (i == CheckedButtonIndex);
            buttons.ItemPropertyChanged += OnButtonPropertyChanged;
        }
        public void SetNativeCallback(ISegmentedControlNativeCallback value) {
            this.nativeCallback = value;
        }
        /// <summary>
        /// Buttons are updated before the event fires, so handlers see IsChecked values that
        /// already match the index.
        /// </summary>
        void OnCheckedButtonIndexChanged(int oldValue, int newValue) {
            UpdateButtonsCheckedState();
            RaiseCheckedIndexChanged();
        }
    }
    /// <summary>
    /// Text has no public setter and can only be set through TextProperty; IsChecked raises a
    /// private notification when it changes.
    /// </summary>
    public class SegmentedButton : BindableObject {
        public static readonly BindableProperty TextProperty =
            BindingUtils.CreateProperty<SegmentedButton, string>(p => p.Text, null);
        public static readonly BindableProperty IsCheckedProperty =
            BindingUtils.CreateProperty<SegmentedButton, bool>(p => p.IsChecked, default(bool), OnIsCheckedChanged);
        EventHandler IsCheckedChanged;
        public string Text { get { return (string)GetValue(TextProperty); } }
        public bool IsChecked {
            get { return (bool)GetValue(IsCheckedProperty); }
            set {
                SetValue(IsCheckedProperty, value);
            }
        }
        /// <summary>
        /// Returns early when the value did not change, so IsCheckedChanged fires only on a real
        /// flip.
        /// </summary>
        static void OnIsCheckedChanged(BindableObject obj, bool oldValue, bool newValue) {
            if(oldValue == newValue)
                return;
            var button = (SegmentedButton)obj;
            button.OnIsCheckedChanged(oldValue, newValue);
        }
        void RaiseIsCheckedChanged() {
            if(IsCheckedChanged != null)
                IsCheckedChanged(this, EventArgs.Empty);
        }
        void OnIsCheckedChanged(bool oldValue, bool newValue) {
            RaiseIsCheckedChanged();
        }
    }
    /// <summary>
    /// Hooks the PropertyChanged event of each button as it is added and re-raises it as
    /// ItemPropertyChanged, with the button as sender, so the owner subscribes only once.
    /// </summary>
    class SegmentedButtonCollection : ObservableCollection<SegmentedButton> {
        public event PropertyChangedEventHandler ItemPropertyChanged;
        protected override void InsertItem(int index, SegmentedButton item) {
            SubscribeItemEvents(item);
            base.InsertItem(index, item);
        }
        /// <summary>
        /// The old item is unhooked before the swap and the new one is hooked after it, so a
        /// replaced button stops forwarding.
        /// </summary>
        protected override void SetItem(int index, SegmentedButton item) {
            UnsubscribeItemEvents(this[index]);
            base.SetItem(index, item);
            SubscribeItemEvents(item);
        }
        protected override void RemoveItem(int index) {
            UnsubscribeItemEvents(this[index]);
            base.RemoveItem(index);
        }
        protected override void ClearItems() {
            for(int i = 0; i < Count; i++)
                UnsubscribeItemEvents(this[i]);
            base.ClearItems();
        }
        void SubscribeItemEvents(SegmentedButton item) {
            if(item != null) 
                item.PropertyChanged += OnItemPropertyChanged;
        }
        void UnsubscribeItemEvents(SegmentedButton item) {
            if(item != null)
                item.PropertyChanged -= OnItemPropertyChanged;
        }
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if(this.ItemPropertyChanged != null)
                this.ItemPropertyChanged(sender, e);
        }
    }
}
