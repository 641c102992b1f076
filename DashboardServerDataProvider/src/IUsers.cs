/*
 * Contract for listing users and roles, checking role membership and reading a user's UserRigths
 * flags.
 */
namespace DashboardServerDataProvider
{
    public interface IUsers
    {
        string[] ReadUserNames();

        string[] ReadUserNamesForRole(string aRoleName);

        string[] ReadRoleNames();

        bool IsUserInRole(
            string aUserName,
            string aRoleName
            );

        UserRigths GetUserRigths(string aUserName);
    }
}
