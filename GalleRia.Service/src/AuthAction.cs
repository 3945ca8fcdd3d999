/*
 * Enumerations of authentication operations and login identity providers, carried by AuthRequest
 * and by profile records.
 */
namespace GalleRia.Service
{
    public enum AuthAction
    {
        Login = 0,
        Logout = 1,
        ChangePassword = 2,
        ConfirmEmail = 3,
        AnonRequestPasswordReset = 4,
        AnonVerifyPasswordReset = 5
    }

    public enum AuthProvider
    {
        GalleRia = 0,
        Facebook = 1
    }
}
