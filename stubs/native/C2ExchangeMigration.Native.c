/* Stand-in for the maker's native licence checker C2ExchangeMigration.Native, called by
   003's LicensingApi. It always refuses: there is no licence, every call that takes an
   ErrorInfo gets an error message, the others answer false or 0. It holds no key. */
#include <stdint.h>
#include "ErrorInfo.h"

typedef struct
{
    char *LicenseKey;
    int32_t LicenseKeyLength;
    uint32_t SeatsCount;
    int32_t IsTimeLimited;
    int32_t ExpirationRelativePeriod;
} LicenseInfo;

static const char *const RefusalMessage = "No licence: the licence checker refuses every request.";

void QueryLicenseInfo(const uint16_t *strSettingsFilePath, LicenseInfo *info, ErrorInfo *result)
{
    (void)strSettingsFilePath;
    (void)info;
    ErrorInfoSet(result, "%s", RefusalMessage);
}

void ValidateLicenseInfo(const uint16_t *strSettingsFilePath, LicenseInfo *info, ErrorInfo *result)
{
    (void)strSettingsFilePath;
    (void)info;
    ErrorInfoSet(result, "%s", RefusalMessage);
}

int32_t VerifyLicensedUser(const uint16_t *strUserID, ErrorInfo *result)
{
    (void)strUserID;
    ErrorInfoSet(result, "%s", RefusalMessage);
    return 0;
}

int32_t DisplayLicensingWindow(const uint16_t *strLicensingHelpUrl, const uint16_t *strManualActivationHelpUrl, ErrorInfo *result)
{
    (void)strLicensingHelpUrl;
    (void)strManualActivationHelpUrl;
    ErrorInfoSet(result, "%s", RefusalMessage);
    return 0;
}

int32_t WasRecentlyActivated(void)
{
    return 0;
}

void ResetRecentlyActivatedFlag(void)
{
}

int32_t LicensedUserCount(void)
{
    return 0;
}
