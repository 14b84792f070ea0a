/*
 * The host's account that one plug-in works for.
 */
namespace Obsalin
{
    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
    }
}
