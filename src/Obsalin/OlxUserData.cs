/*
 * The seller of a listing.
 */
namespace Obsalin
{
    public class OlxUserData
    {
        public string Name { get; set; }
        public string Phone { get; set; }
    }
}
