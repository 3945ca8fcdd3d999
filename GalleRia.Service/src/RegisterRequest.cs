/*
 * Registration fields, the same four an app fills on vwProfileFull for Register.
 */
namespace GalleRia.Service
{
    public class RegisterRequest
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public ProfileType ProfileType { get; set; }
    }
}
