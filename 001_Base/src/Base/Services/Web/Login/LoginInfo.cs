/*
 * Reads login-response entries by key, on top of the error entries it inherits from ErrorInfo.
 */
namespace Base.Services.Web.Login
{
	public class LoginInfo : ErrorInfo
	{
		public string Ticket
		{
			get { return GetValue("ticket"); }
		}

		public string UserName
		{
			get { return GetValue("userName"); }
		}

		public string Password
		{
			get { return GetValue("password"); }
		}

		public string ParamsToAdd
		{
			get { return GetValue("ParamsToAdd"); }
		}

		public string Status
		{
			get { return GetValue("status"); }
		}

		public bool IsOk()
		{
			// The check is case-sensitive, so a Status of "Success" or "failure" counts as ok,
			// while "Failure", an empty string or a missing status does not.
			return Status != "Failure" && !string.IsNullOrEmpty(Status);
		}
	}
}
