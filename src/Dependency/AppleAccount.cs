namespace ApplicantApp.Dependency
{
    /// <summary>
    /// The Apple account that a sign-in returns; it is also cached as "AppleIDSingIn".
    /// </summary>
    public class AppleAccount
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string SurName { get; set; }
    }
}
