/*
 * Error report for a failed impersonation that adds the user principal name and the exception
 * message to the URL and error code kept by the base report; both values are set only in the
 * constructor.
 */
using System;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Models
{
	//---------------------------------------------------------------------
	internal class ImpersonationErrorReport : ErrorMessageReport
	{
		//---
		public string	UPN { get; private set; }
		public string	ExceptionMessage { get; private set; }

		//---------------------------------------------------------------------
		public ImpersonationErrorReport(string strUrl, string strErrorCode, string strUPN, string strExceptionMessage) : 
			base(strUrl, strErrorCode)
		{
			UPN = strUPN;
			ExceptionMessage = strExceptionMessage;
		}
	}
}
