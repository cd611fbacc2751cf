namespace Dto
{
    /// <summary>
    /// Represents class for VK SignIn
    /// </summary>
    public class VkSignInDto
    {
        public long Id { get; set; }
        public string Token { get; set; }
        public int ExpiresIn { get; set; }
        public bool IsExisted { get; set; }
    }
}
