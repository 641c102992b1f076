/*
 * Contract for sessions and control: application languages, user tokens and their validation, and
 * getting and releasing licences. It also covers REST password checks and registering the
 * INotificationReceiver for alarm notifications. The rest sets variable values with a mask and
 * lists or runs complex actions. Most calls return a bool and pass failure text through an out
 * string.
 */
namespace DashboardServerDataProvider
{
    public interface IAsixEvo
    {
        AppLanguage[] GetAppLanguages();

        bool GetUserToken(
            int aLcid,
            string aUserName,
            string aPassword,
            string aClientIp,
            string aClientId,
            out string aToken,
            out string aErrorString
            );

        /// <summary>
        /// Same shape as GetUserToken, but takes aMd5Hash where GetUserToken takes aPassword.
        /// </summary>
        bool GetUserToken2(
            int aLcid,
            string aUserName,
            string aMd5Hash,
            string aClientIp,
            string aClientId,
            out string aToken,
            out string aErrorString
            );

        bool IsUserTokenValid(
            int aLcid,
            string aUserName,
            string aClientId,
            string aToken,
            out string aErrorString
            );

        bool GetLicense(
            int aLcid,
            string aUserName,
            string aClientId,
            string aClientIp,
            out string aErrorString
            );

        /// <summary>
        /// Unlike most calls here, it takes no locale id and returns no error text.
        /// </summary>
        bool ReleaseLicense(
            string aUserName,
            string aClientId,
            string aClientIp
            );

        bool ValidateRestUserPassword(
            int aLcid,
            string aUserName,
            string aPassword,
            string aClientIp,
            out string aErrorString
            );

        bool GetA4iLicense(
            int aLcid,
            string aClientIp,
            string aClientComputerIp,
            string aClientSession,
            string aClientComputerName,
            string aClientUserName,
            out string aErrorString
            );

        /// <summary>
        /// Takes the same client details as GetA4iLicense, without the locale id or error text.
        /// </summary>
        bool ReleaseA4iLicense(
             string aClientIp,
             string aClientComputerIp,
             string aClientSession,
             string aClientComputerName,
             string aClientUserName);

        void SetNotificationReceiver(INotificationReceiver aNotificationReceiver);

        /// <summary>
        /// Takes a ulong value together with a ulong mask, rather than the object value that
        /// IVariables.Write takes.
        /// </summary>
        bool ActionSetVariable(
            int aLcid,
            string aUserName,
            string aDeviceName,
            string aItemID,
            ulong aItemValue,
            ulong aItemValueMask,
            out string aErrorString);

        /// <summary>
        /// The action names come back in aComplexActionList, selected by the ZeroOrOneParam or
        /// OneParam setting.
        /// </summary>
        bool GetComplexActionNames(
            int aLcid,
            string aUserName,
            ComplexActionParamInfo aComplexActionParamInfo,
            out string[] aComplexActionList,
            out string aErrorString);

        bool ExecuteComplexAction(
            int aLcid,
            string aUserName,
            string aActionName,
            string aActionParam,
            out string aErrorString);
   }
}
