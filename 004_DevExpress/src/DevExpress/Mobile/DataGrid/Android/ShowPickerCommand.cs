/*
 * Command that opens an Android date picker on the editor's date and writes the picked date back
 * to the editor.
 */
using System;
using System.Windows.Input;
using Android.App;
using Android.Content;

namespace DevExpress.Mobile.DataGrid.Android
{
    class ShowPickerCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        DXDateEditor editor;
        DatePickerDialog dialog;
        Context context;

        public ShowPickerCommand(DXDateEditor editor, Context context)
        {
            this.editor = editor;
            this.context = context;

            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, null);
            }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A null date falls back to today with the time cleared.
            DateTime dateTime = editor.Date == null ? DateTime.Now.Date : editor.Date.Value;

            // Android months are zero-based, so March is passed as 2. The callback drops the
            // dialog reference once the date is stored.
            dialog = new DatePickerDialog(context, (o, e) =>
            {
                editor.Date = e.Date;
                dialog = null;
            }, dateTime.Year, dateTime.Month - 1, dateTime.Day);
            dialog.Show();
        }
    }
}
