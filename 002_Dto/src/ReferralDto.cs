/*
 * Pairs a Name string with an integer Income value.
 */
namespace Dto
{
    public class ReferralDto
    {
        public string Name { get; set; }
        public int Income { get; set; }
    }
}
