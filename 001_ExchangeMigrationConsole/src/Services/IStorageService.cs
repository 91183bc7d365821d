using System;
using C2ExchangeMigration.Native.Interop;

namespace ExchangeMigration.Console.Services
{
	//-------------------------------------------------------------------------
	internal interface IStorageService
	{
		//-------------------------------------------------------------------------
		LicenseInfo GetLicenseInfo();
	}
}
