/*
 * Exposes the errorCode, errorMessage and friendlyErrorMessage entries as read-only properties,
 * each null when its key is absent.
 */
namespace Base.Services
{
	public class ErrorInfo : StringDictionary
	{
		public string ErrorCode
		{
			get { return GetValue("errorCode"); }
		}

		public string ErrorMessage
		{
			get { return GetValue("errorMessage"); }
		}

		public string FriendlyErrorMessage
		{
			get { return GetValue("friendlyErrorMessage"); }
		}
	}
}
